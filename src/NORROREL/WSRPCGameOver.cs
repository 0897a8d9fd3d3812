/*
 * Describes the game over message. Its params give the finished game's room, times, bank, trump,
 * dealer and round winners. They also hold nine fixed player slots, each with an id and a status.
 */
namespace NORROREL
{
	/// <summary>
	/// Game record that holds nine player id fields next to playersCount, along with the previous
	/// game id and the creation and update times.
	/// </summary>
	public class DataGameOverDetail
	{
		public ulong id;
		public byte playersCount;
		public ulong userPlayer1Id;
		public ulong userPlayer2Id;
		public ulong userPlayer3Id;
		public ulong userPlayer4Id;
		public ulong userPlayer5Id;
		public ulong userPlayer6Id;
		public ulong userPlayer7Id;
		public ulong userPlayer8Id;
		public ulong userPlayer9Id;
		public ulong userWinnerId;
		public ulong previousGameId;
		public uint startBank;
		public uint bank;
		public object hasAZI;
		public ulong gameRoomId;
		public ulong startedAt;
		public object endedAt;
		public ulong created;
		public ulong updated;
	}

	public class DataUserGameOver
	{
		public ulong id;
		public byte status;
	}

	public class DataGameOver
	{
		public ulong id;
		public byte playersCount;
		/// <summary>
		/// Winner, the AZI flag and the round winners are typed object, so either a null or a
		/// numeric JSON value deserializes.
		/// </summary>
		public object userWinnerId;
		public byte restart;
		public uint bank;
		public object hasAZI;
		public ulong gameRoomId;
		public ulong startedAt;
		public ulong endedAt;
		public string trump;
		public ulong dealerId;
		public ulong maxBetUserId;
		public object round1WinnerId;
		public object round2WinnerId;
		public object round3WinnerId;
		public DataUserGameOver userPlayer1;
		public DataUserGameOver userPlayer2;
		public DataUserGameOver userPlayer3;
		public DataUserGameOver userPlayer4;
		public DataUserGameOver userPlayer5;
		public DataUserGameOver userPlayer6;
		public DataUserGameOver userPlayer7;
		public DataUserGameOver userPlayer8;
		public DataUserGameOver userPlayer9;
	}

	public class WSRPCGameOver : BaseWSRpcRequest
	{
		/// <summary>
		/// Params is a public field, not a property, and Newtonsoft still maps it from "params"
		/// through this attribute.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataGameOver Params;
	}
}
