/*
 * Game start message that carries the game id, a timestamp and a timeout in params.
 */
namespace NORROREL
{
	public class DataGameStart
	{
		public ulong gameId;
		public ulong timestamp;
		public uint timeout;
	}
	public class WSRPCGameStart : BaseWSRpcRequest
	{
		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataGameStart Params;
	}
}
