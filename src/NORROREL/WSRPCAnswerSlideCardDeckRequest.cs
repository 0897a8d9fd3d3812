/*
 * The client's answer to slide_card_deck_request: params hold the game id and a confirmation
 * value, and the id is the one passed in. MySocket sends it on the rpc_<id> channel.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSRPCAnswerSlideCardDeckRequest : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public GameConfirmRequest Params;
        public WSRPCAnswerSlideCardDeckRequest(ulong _rpcId, ulong gameID, byte conf)
         : base()
        {
            method = "slide_card_deck_request";
            rpcId = _rpcId;
            Params = new GameConfirmRequest(gameID, conf);
        }
    }
}
