/*
 * Incoming set_dealer message: params name the dealer's user id along with bank and startBank
 * values; MySocket passes it to GameSetDealer subscribers.
 */
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;

namespace NORROREL
{
    public class SetDealerParams
    {
        public ulong dealerId;
        public uint bank;
        public uint startBank;
    }


    public class WSRPCSetDealer : BaseWSRpcRequest
    {
        [JsonProperty(PropertyName = "params")]
        public SetDealerParams Params { get; set; }
    }
}
