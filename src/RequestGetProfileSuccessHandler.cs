/// <summary>
/// The success handler of JsonRpcRequestGetProfile; on error the response may be null.
/// </summary>
public delegate void RequestGetProfileSuccessHandler(JsonRpcResponseGetProfile response);
