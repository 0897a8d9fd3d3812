/*
 * Game round message that carries a game id and a user id in params.
 */
namespace NORROREL
{
	public class DataGameRound
	{
		public ulong gameId;
		public ulong userID;
	}
	public class WSRPCGameRound : BaseWSRpcRequest
	{
		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataGameRound Params;
	}
}
