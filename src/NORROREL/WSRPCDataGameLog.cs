/*
 * Describes a game log message. Its params hold the room, the game, the deck, the trump, the game
 * state and a list of players. Each player entry carries a seat, a bet, a status and timer data.
 */
using System;
using System.Collections.Generic;

namespace NORROREL
{
	[Serializable]
	public class DataPlayersLog
	{
		public ulong UserId;
		public Int32 Seat;
		/// <summary>
		/// Fields typed object take whatever JSON value arrives, such as a number or null, without
		/// fixing a type.
		/// </summary>
		public object TotalBet;
		public UInt32 WonRoundCount;
		public Int32 Status;
		public object HasBlind;
		public Byte IsActive;
		public object TimerValue;
		public object TimerStartedAt;
		public UInt32 betVar;
		public Byte IsDealer;
	}

	public class DataGameLog
	{
		public ulong GameRoomId;
		public ulong GameId;
		public ulong StartedAt;
		public Int32 StartBank;
		public Int32 DeckSlided;
		public String Trump;
		public object Bank;
		public object UserWinnerId;
		public object HasAzi;
		public object EndedAt;
		public ulong timestamp;
		public List<DataPlayersLog> Players;
		public List<String> Deck;
		public Int32 GameState;
		public object round1WinnerId;
		public object round2WinnerId;
		public object round3WinnerId;
	}

	public class WSRPCDataGameLog : BaseWSRpcRequest
	{
		[Newtonsoft.Json.JsonProperty(PropertyName = "params")]
		public DataGameLog Params { get; set; }
	}
}
