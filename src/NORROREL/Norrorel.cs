using Newtonsoft.Json;
using System;
using UnityEngine;

namespace NORROREL
{
    class NORROREL
    {
        /// <summary>
        /// Host without a scheme; each URL below adds its own.
        /// </summary>
        private const string URL_Server = "//game-server.example";
        public const string Url_HTTPS_Server = "https:" + URL_Server + "/api";
        public const string Url_WSS_Server = "wss:" + URL_Server + ":8048/azi/socket.io/?EIO=4&transport=websocket";
        public const string Url_HTTPS_Icons = "https:" + URL_Server + "/";
        public const uint JSON_RPC_VERSION = 2;

        /// <summary>
        /// A new random value on every read, so ids can repeat. Near 1e10 a float steps by 1024.
        /// </summary>
        public static ulong Id { get { return (ulong)UnityEngine.Random.Range(1f, 10000000000f); } }
        /// <summary>
        /// 2 on Android, 1 everywhere else, including the editor.
        /// </summary>
        public static byte GetPlatform()
        {
            byte p = 1;
            if (Application.platform == RuntimePlatform.Android) p = 2;
            return p;
        }
    }
}
