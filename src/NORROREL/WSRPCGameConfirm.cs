/*
 * Params of the message that arrives on rpc_conf; MySocket uses its timestamp to set deltaTime,
 * and its gameId with the message id to build the game_join answer.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSRPCGameConfirm
    {
        public ulong gameId;
        public int minimumStartBet;
        public byte autoconfirm;
        public ulong timestamp;
        public uint timeout;
        public uint needRecharge;
    }

    public class WSRPCResponseGameConfirm : BaseWSRPCResponse
    {
        [JsonProperty(PropertyName = "params")]
        public WSRPCGameConfirm Params { get; set; }
    }
}
