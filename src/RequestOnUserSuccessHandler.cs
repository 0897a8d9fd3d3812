/// <summary>
/// The success handler of NORROREL.JsonRpcRequestUser; on error the response may be null.
/// </summary>
public delegate void RequestOnUserSuccessHandler(JsonRpcResponseUser response);
