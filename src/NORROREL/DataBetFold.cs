/*
 * Builds the outgoing bet_fold request: the game id, a fold value and a timestamp ride in params,
 * beside the id and version inherited from BaseWSRpcRequest.
 */
using Newtonsoft.Json;

namespace NORROREL
{
    public class DataBetFold
    {
        public ulong gameId;
        public byte betFold;
        /// <summary>
        /// MySocket fills this from its TimeStamp, in whole milliseconds since the Unix epoch.
        /// </summary>
        public ulong timestamp;

        public DataBetFold(ulong gId, byte bf, ulong ts)
        {
            gameId = gId;
            betFold = bf;
            timestamp = ts;
        }
    }

    public class WSDataBetFold : BaseWSRpcRequest
    {
        public WSDataBetFold(ulong gId, byte bf, ulong ts)
        {
            Params = new DataBetFold(gId, bf, ts);
            method = "bet_fold";
        }

        [JsonProperty(PropertyName = "params")]
        public DataBetFold Params { get; set; }

    }
}
