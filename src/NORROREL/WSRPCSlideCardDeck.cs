/*
 * Deck slide message whose params hold only the game id.
 */
namespace NORROREL
{
	public class DataSlideCardDeck
	{
		public ulong gameId;
	}
	public class WSRPCSlideCardDeck : BaseWSRpcRequest
	{
		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataSlideCardDeck Params;
	}
}
