/*
 * Acknowledgement for a card_distribution message: a request object whose result holds the game id
 * and a confirmation byte, filled in by MySocket before sending.
 */
using Newtonsoft.Json;
namespace NORROREL
{
    public class DataCardDistribution
    {
        public ulong gameId;
        public byte сonfirmation;               
    }

    public class WSDataCardDistribution : BaseWSRpcRequest
    {
        public WSDataCardDistribution()
        {
            Result = new DataCardDistribution();
            method = "card_distribution";
        }

        [JsonProperty(PropertyName = "result")]
        public DataCardDistribution Result { get; set; }
    }
}
