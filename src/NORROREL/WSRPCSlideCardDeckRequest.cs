/*
 * Request to slide the deck, with params giving the game id, a timestamp and a timeout.
 */
namespace NORROREL
{
	public class DataSlideCardDeckRequest
	{
		public ulong gameId;
		public ulong timestamp;
		public uint timeout;
	}
	public class WSRPCSlideCardDeckRequest : BaseWSRpcRequest
	{
		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataSlideCardDeckRequest Params;
	}
}
