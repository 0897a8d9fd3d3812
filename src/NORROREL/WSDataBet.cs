/*
 * Acknowledgement for an incoming bet message; its result reuses DataCardDistribution for the game
 * id and confirmation byte.
 */
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSDataBet : BaseWSRpcRequest
    {
        public WSDataBet()
        {
            Result = new DataCardDistribution();
            method = "bet";
        }

        [JsonProperty(PropertyName = "result")]
        public DataCardDistribution Result { get; set; }
    }
}
