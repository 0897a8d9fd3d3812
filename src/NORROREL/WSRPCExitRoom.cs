/*
 * Reply to the game_room_quit request: the inherited id links it to the request, and result holds
 * the room id and confirmation.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSRPCExitRoom
    {
        public ulong gameRoomId { get; set; }
        public byte сonfirmation { get; set; }
    }

    public class WSRPCResponseExitRoom : BaseWSRPCResponse	
    {
        public WSRPCExitRoom result {get; set;}
    }
}
