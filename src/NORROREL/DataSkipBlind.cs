/*
 * Builds the skip_blind request, whose params carry a game id and a client timestamp. MySocket
 * takes the game id from the last bet_request it received and registers a callback for the reply.
 */
using Newtonsoft.Json;


namespace NORROREL
{
    public class DataSkipBlindParameter
    {
        public ulong gameId;
        public ulong timestamp;

        public DataSkipBlindParameter(ulong id, ulong ts)
        {
            gameId = id;
            timestamp = ts;
        }
    }
    public class DataSkipBlind : BaseWSRpcRequest
    {
        public DataSkipBlind(ulong id, ulong ts)
        {
            Params = new DataSkipBlindParameter(id, ts);
            method = "skip_blind";
        }

        [JsonProperty(PropertyName = "params")]
        public DataSkipBlindParameter Params { get; set; }
    }
}
