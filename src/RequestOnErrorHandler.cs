/// <summary>
/// The error handler of JsonRpcRequest; on error the response may be null.
/// </summary>
public delegate void RequestOnErrorHandler(JsonRpcResponse response);
