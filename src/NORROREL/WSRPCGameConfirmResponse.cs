/*
 * A request-shaped message whose result carries a GameConfirmRequest of game id and confirmation.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class WSRPCGameConfirmResponse : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "result")]
        public GameConfirmRequest Result;
    }
}
