/*
 * Shape of a blind_bet_timeout message whose params class has no members, so any params content is
 * dropped when parsing.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class BlindBetTimeout
    {
    }


    public class WSRPCBlindBetTimeOut : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public BlindBetTimeout Params { get; set; }
    }
}
