using System.Collections;
using Newtonsoft.Json;


/// <summary>
/// Answer of JsonRpcRequest and JsonRpcRequestProtected. Result is read by key, for example
/// Result["isUnique"] or Result["code"]. Only the error member decides IsError.
/// </summary>
public class JsonRpcResponse
{
    [JsonProperty(PropertyName = "jsonrpc")]
    public double Version = NORROREL.NORROREL.JSON_RPC_VERSION;
    [JsonProperty(PropertyName = "result")]
    public Hashtable Result;
    [JsonProperty(PropertyName = "error")]
    public Hashtable Error;
    [JsonProperty(PropertyName = "id")]
    public ulong Id;

    public bool IsSuccess
    {
        get
        {
            return (Error == null);
        }
    }

    public bool IsError
    {
        get
        {
            return (Error != null);
        }
    }
}
