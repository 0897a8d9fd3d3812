/*
 * Shape of a chat message whose params hold the sender's user id and the text.
 */
using System;

namespace NORROREL
{
	[Serializable]
	public class DataChatMessage
	{
		public ulong userID;
		public string message;
	}

	public class WSRPCDataChatMessage : BaseWSRpcRequest
	{
		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataChatMessage Params { get; set; }
	}
}
