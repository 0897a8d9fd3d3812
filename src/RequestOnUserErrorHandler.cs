/// <summary>
/// The error handler of NORROREL.JsonRpcRequestUser; on error the response may be null.
/// </summary>
public delegate void RequestOnUserErrorHandler(JsonRpcResponseUser response);
