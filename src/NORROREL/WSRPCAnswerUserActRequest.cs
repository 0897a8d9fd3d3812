/*
 * The client's answer to a user_act_request, placed in result rather than params: the game and
 * user ids plus the chosen card string. MySocket fills these from the stored userActRequest and
 * sends it on rpc_<id>.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class GameAnswerUserActRequest
    {
        public ulong gameId;
        public ulong userId;
        public string card;
    }
    public class WSRPCAnswerUserActRequest : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "result")]
        public GameAnswerUserActRequest Result;

        public WSRPCAnswerUserActRequest(ulong _rpcId, ulong _gameId, ulong _userId, string _card)
         : base()
        {
            // Created first because the lines below write into it.
            Result = new GameAnswerUserActRequest();
            method = "user_act_request";
            rpcId = _rpcId;
            Result.gameId = _gameId;
            Result.userId = _userId;
            Result.card = _card;
        }
    }
}
