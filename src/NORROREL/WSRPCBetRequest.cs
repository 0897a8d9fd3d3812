/*
 * Incoming bet_request message: the game id, bet limits and step, blind and pass flags, a recharge
 * amount, and a timestamp with a timeout. MySocket stores the latest one and later reads its
 * gameId for skip_blind.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class BetRequest
    {
    	public ulong gameId;
	    public uint minimumBet;
	    public uint maximumBet;
	    public uint betStep;
	    public byte betBlind;
	    public byte betPass;
	    public uint needRecharge;
	    public ulong timestamp;
	    public ulong timeout;
    }

    public class WSRPCBetRequest : BaseWSRpcRequest
    {

        [JsonProperty(PropertyName = "params")]
        public BetRequest Params;

        public WSRPCBetRequest(ulong _rpcId, BetRequest br) 
            : base()
        {
            method = "bet_request";
            Params = br;
        }
    }
}
