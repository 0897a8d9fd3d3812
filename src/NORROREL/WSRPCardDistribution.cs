/*
 * Incoming card_distribution message holding the game id, a user id and three card strings;
 * MySocket raises GameCardDistribution, then acknowledges it using this message's id.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class CardDistributionRequest
    {
		public ulong gameId;
		public uint userID;
		public string card1;
		public string card2;
		public string card3;
    }

    public class WSRPCardDistribution : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public CardDistributionRequest Params;
    }
}
