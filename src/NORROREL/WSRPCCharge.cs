/*
 * Defines the "charge" call and the shape of its reply. The call's params carry the game room,
 * user and amount. The reply holds either an error message or a result with a status code and a
 * message.
 */
using System;

namespace NORROREL
{
	[Serializable]
	public class DataChargeParameter
	{
		public ulong gameRoomId;
		public ulong userId;
		public uint amount;

		public DataChargeParameter(ulong _gameRoomId, ulong _userId, uint _amount)
		{
			gameRoomId = _gameRoomId;
			userId = _userId;
			amount = _amount;
		}
	}

	public class WSRPCChargeError
	{
		public string message;
	}

	public class DataCharge : BaseWSRpcRequest
	{
		/// <summary>
		/// The constructor fills in both params and method, so a new instance is ready to
		/// serialize.
		/// </summary>
		public DataCharge(ulong _gameRoomId, ulong _userId, uint _amount)
		{
			Params = new DataChargeParameter(_gameRoomId, _userId, _amount);
			method = "charge";
		}

		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataChargeParameter Params { get; set; }
	}

	public class WSRPCCharge
	{
		public byte statusCode;
		public string message;
	}

	public class WSRPCResponseCharge : BaseWSRPCResponse
	{
		public WSRPCChargeError Error { get; set; }
		public WSRPCCharge result { get; set; }
	}
}
