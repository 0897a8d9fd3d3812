/*
 * Holds a deserialized profile reply: version, typed profile result, raw error table and numeric
 * id. IsSuccess and IsError only test Error for null, so they are always opposite.
 */
using System.Collections;
using Newtonsoft.Json;


// Получения профайла пользователя ( JsonRpcRequestGetProfile.Send() )

public class JsonRpcResponseGetProfile
{
    [JsonProperty(PropertyName = "jsonrpc")]
    public double Version = NORROREL.NORROREL.JSON_RPC_VERSION;
    [JsonProperty(PropertyName = "result")]
    public RootObjectProfile Result;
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
