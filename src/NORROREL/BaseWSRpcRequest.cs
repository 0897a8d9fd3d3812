using System;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "method")]
        public string method;

        [JsonProperty(PropertyName = "id")]
        public ulong rpcId { get; set; }

        [JsonProperty(PropertyName = "jsonrpc")]
        public double jsonrpc = NORROREL.JSON_RPC_VERSION;

        [JsonIgnore]
        private static System.Random rand = new System.Random();

        /// <summary>
        /// Each request gets a non-negative random int as its rpcId. One Random serves every
        /// instance, so requests created close together still get different ids.
        /// </summary>
        public BaseWSRpcRequest()
        {
             rpcId = (ulong)rand.Next();
        }
    }
}
