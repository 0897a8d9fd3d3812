/*
 * Reply to the skip_blind request: its inherited id ties it to the request, and result carries the
 * game id and a confirmation byte.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSRPCSkipBlind
    {
        public ulong gameId { get; set; }
        public byte сonfirmation { get; set; }
    }

    public class WSRPCResponseSkipBlind : BaseWSRPCResponse	
    {
        public WSRPCSkipBlind result {get; set;}
    }
}
