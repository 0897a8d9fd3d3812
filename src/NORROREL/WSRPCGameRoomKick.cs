/*
 * Kick message whose params name a game room and a user id.
 */
namespace NORROREL
{
	public class DataGameRoomKick
	{
		public ulong gameRoomId;		
		public ulong userID;
	}
	public class WSRPCGameRoomKick : BaseWSRpcRequest
	{
		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataGameRoomKick Params;
	}
}
