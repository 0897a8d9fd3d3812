/// <summary>
/// The error handler of JsonRpcRequestGetProfile; on error the response may be null.
/// </summary>
public delegate void RequestGetProfileErrorHandler(JsonRpcResponseGetProfile response);
