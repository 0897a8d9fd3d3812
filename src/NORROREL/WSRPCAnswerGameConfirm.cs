/*
 * Reply-shaped game confirmation: it derives from BaseWSRPCResponse, so it has id and jsonrpc but
 * no method. Its result holds the game id and a confirmation byte.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSRPCAnswerGameConfirmData
    {
        public WSRPCAnswerGameConfirmData(ulong id, byte conf)
        {
            gameId = id;
            confirmation = conf;
        }
        /// <summary>
        /// Without JsonProperty, these serialize under their own names, gameId and confirmation.
        /// </summary>
        public ulong gameId { get; set;}
        public byte confirmation { get; set; }
    }

    public class WSRPCAnswerGameConfirm : BaseWSRPCResponse
    {
        public WSRPCAnswerGameConfirm(ulong rpcid, ulong id, byte conf)
        {
            Result = new WSRPCAnswerGameConfirmData(id, conf);
            rpcId = rpcid;

        }
        
        [JsonProperty(PropertyName = "result")]
        public WSRPCAnswerGameConfirmData Result { get; set; }
    }
}
