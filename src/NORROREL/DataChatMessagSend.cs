/*
 * Builds a "message_send" call whose hashtable params carry the message text and user id, written
 * to JSON under the key "params".
 */
using System;

namespace NORROREL
{
	[Serializable]
	public class DataChatMessagSend: BaseWSRpcRequest
	{
		public DataChatMessagSend(string message, ulong userId)
		{
			method = "message_send";
			System.Collections.Hashtable dataTable = new System.Collections.Hashtable();
			dataTable.Add("message", message);
			dataTable.Add("userId", userId);

			Params = dataTable;
		}

		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public System.Collections.Hashtable Params { get; set; }
	}
}
