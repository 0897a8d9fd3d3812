/*
 * Holds a deserialized JSON-RPC reply with a RootObject result; success and error depend only on
 * whether Error is null, never on Result.
 */
using System.Collections;
using Newtonsoft.Json;


public class JsonRpcResponseUser
{
    [JsonProperty(PropertyName = "jsonrpc")]
    public double Version = NORROREL.NORROREL.JSON_RPC_VERSION;
    [JsonProperty(PropertyName = "result")]
    public RootObject Result;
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
