/// <summary>
/// The error handler of JsonRpcRequestProtected; on error the response may be null.
/// </summary>
public delegate void RequestOnGoErrorHandler(JsonRpcResponse response);
