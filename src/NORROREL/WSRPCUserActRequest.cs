/*
 * "user_act_request" message that offers a user in a game three possible choice strings, along
 * with a timestamp and a timeout.
 */
namespace NORROREL
{
	public class DataUserActRequest
	{
		public ulong gameId;
		public ulong userId;
		public string possibleChoise1;
		public string possibleChoise2;
		public string possibleChoise3;
		public ulong timestamp;
		public ulong timeout;
	}
	public class WSRPCUserActRequest : BaseWSRpcRequest
	{
		/// <summary>
		/// The constructor sets method and creates empty params, so fields can be assigned at once.
		/// </summary>
		public WSRPCUserActRequest()
		{
			Params = new DataUserActRequest();
			method = "user_act_request";
		}

		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataUserActRequest Params { get; set; }
	}
}
