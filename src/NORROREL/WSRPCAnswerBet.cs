/*
 * Holds two bet messages. WSRPCAnswerBet is the incoming bet notice that MySocket parses and
 * acknowledges, and WSRPCAnswerBetRequest is the client's answer to a bet_request, sent on the
 * rpc_<id> channel.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
	public class BetParams
	{
		public ulong gameId;
		public ulong userID;
		/// <summary>
		/// Typed as object, so bet and bank keep whatever JSON value the deserializer produced.
		/// </summary>
		public object bet;
		public byte betBlind;
		public int betPass;
		public byte betFold;
		public byte betVar;
		public object bank;
	}
    public class WSRPCAnswerBet : BaseWSRpcRequest
    {
		[JsonProperty(PropertyName = "params")]
		public BetParams Params;
	}
	public class AnswerBetRequest
	{
		public ulong gameId;
		public uint bet;
		public byte betBlind;
		public byte betFold;
	}
	public class WSRPCAnswerBetRequest : BaseWSRpcRequest
    {

        [JsonProperty(PropertyName = "params")]
        public AnswerBetRequest Params;

        public WSRPCAnswerBetRequest(ulong _rpcId, AnswerBetRequest abr)
            : base()
        {
            // Replaces the random id from the base constructor with the caller's id.
            rpcId = _rpcId;
            Params = abr;
            method = "bet_request";
        }
    }
}
