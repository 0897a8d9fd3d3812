/// <summary>
/// The success handler of JsonRpcRequest; on error the response may be null.
/// </summary>
public delegate void RequestOnSuccessHandler(JsonRpcResponse response);
