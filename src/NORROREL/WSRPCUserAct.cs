/*
 * Outgoing "user_act" call whose constructor creates empty params, so the game id, user id, card
 * and betFold can be set right after.
 */
namespace NORROREL
{
	public class DataUserAct
	{
		public ulong gameId;
		public ulong userID;
		public string card;
		public byte betFold;
	}
	public class WSRPCUserAct : BaseWSRpcRequest
	{
		public WSRPCUserAct()
		{
			Params = new DataUserAct();
			method = "user_act";
		}

		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataUserAct Params { get; set; }
	}
}
