/*
 * Acknowledgement for a trump_declare message, reusing DataCardDistribution as its result body of
 * game id and confirmation.
 */
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSDataTrumpDeclare : BaseWSRpcRequest
    {
        public WSDataTrumpDeclare()
        {
            Result = new DataCardDistribution();
            method = "trump_declare";
        }

        [JsonProperty(PropertyName = "result")]
        public DataCardDistribution Result { get; set; }
    }
}
