/*
 * Game balance message that reads room, user, timestamp and balance from the JSON key "result",
 * not "params".
 */
namespace NORROREL {
	public class DataGameBalanceResult {
		public ulong gameRoomId;
		public ulong timestamp;
		public ulong userId;
		public uint balance;
	}

	public class WSRPCDataGameBalance : BaseWSRpcRequest {
		[Newtonsoft.Json.JsonProperty(PropertyName = "result")]
		public DataGameBalanceResult Result { get; set; }
	}
}
