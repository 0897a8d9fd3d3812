/*
 * A card_distribution request whose params hold a GameConfirmRequest built from the game id and
 * confirmation; the caller's id replaces the random one from the base constructor.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSRPCAnswerCardDistribution : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public GameConfirmRequest Params;
        [JsonProperty(PropertyName = "result")]
        public GameConfirmRequest Result;
        public WSRPCAnswerCardDistribution(ulong _rpcId, ulong gameID, byte conf)
         : base()
        {
            method = "card_distribution";
            rpcId = _rpcId;
            Params = new GameConfirmRequest(gameID, conf);
        }
    }
}
