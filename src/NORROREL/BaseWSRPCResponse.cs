/*
 * Common JSON-RPC reply envelope: the id a reply answers, plus the protocol version field.
 */
using Newtonsoft.Json;

namespace NORROREL
{
    public class BaseWSRPCResponse
    {
        [JsonProperty(PropertyName = "id")]
        public ulong rpcId { get; set; }

        [JsonProperty(PropertyName = "jsonrpc")]
        public double jsonrpc = NORROREL.JSON_RPC_VERSION;
    }
}
