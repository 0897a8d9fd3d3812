/// <summary>
/// The success handler of JsonRpcRequestProtected; on error the response may be null.
/// </summary>
public delegate void RequestOnGoSuccessHandler(JsonRpcResponse response);
