/*
 * Incoming trump_declare message with the game id and the trump as a string; MySocket raises
 * GameTrumpDeclare, then acknowledges it with the same id.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
	public class GameTrumpDeclareRequest
	{
		public ulong gameId;
		public string trump;
	}
    public class WSRPCTrumpDeclare : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public GameTrumpDeclareRequest Params;
    }
}
