/*
 * Incoming game_room_update message: params give the room id and a GameRoomInfo object. MySocket
 * raises GameUpdate, then echoes the id and room id back in an acknowledgement.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSRPCUpdateResponseParams
    {
        public uint gameRoomId { get; set; }
        public GameRoomInfo gameRoom { get; set; }
    }
    public class WSRPCUpdateResponse : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public WSRPCUpdateResponseParams Params { get; set; }

    }
}
