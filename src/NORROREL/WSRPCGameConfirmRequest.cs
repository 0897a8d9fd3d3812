/*
 * GameConfirmRequest is the shared params body of game id and confirmation.
 * WSRPCGameConfirmRequest wraps it as a game_join request that keeps the caller's id, which
 * MySocket takes from the stored rpc_conf message.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class GameConfirmRequest
    {
        public GameConfirmRequest(ulong gameID, byte conf) 
        {
            gameId = gameID;
            confirmation = conf;
        }
        public ulong gameId;
        /// <summary>
        /// Stored as uint though the constructor takes a byte, so every byte value fits.
        /// </summary>
        public uint confirmation;

    }
    public class WSRPCGameConfirmRequest : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public GameConfirmRequest Params;

        public WSRPCGameConfirmRequest(ulong _rpcId, ulong gameID, byte conf)
         : base()
        {
            method = "game_join";
            rpcId = _rpcId;
            Params = new GameConfirmRequest(gameID, conf);
        }
    }
}
