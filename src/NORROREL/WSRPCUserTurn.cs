/*
 * Incoming user_turn message with a game id, a user id, a requested action type byte, and a
 * timestamp with a timeout; MySocket passes it to GameUserTurn.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class UserTurnParams
    {
        public ulong gameId;
        public ulong userID;
        public byte requestedActionType;
        public ulong timestamp;
        public uint timeout;
    }
    public class WSRPCUserTurn : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public UserTurnParams Params { get; set; }

    }
}
