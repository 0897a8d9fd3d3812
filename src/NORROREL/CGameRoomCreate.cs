/*
 * Creates a game room through the JSON-RPC method "game_room_create" and describes the reply.
 * CreateRoom builds a RoomCreateConfirmRequest whose callbacks are the inherited RequestSuccess
 * and RequestError, while the caller's handlers go to BaseRecuestInit. Sending and the coroutine
 * start happen only after that check passes. The reply is read into JsonRpcResponseRoomCreate,
 * whose typed Result holds the new room's settings and its nine player slots.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace NORROREL {
    public class RoomCreateConfirmRequest : BaseNORROREL<JsonRpcResponseRoomCreate> {

        /// <summary>
        /// Packs the room settings into the Parameters table that the base request serializes,
        /// under the method name the server dispatches on.
        /// </summary>
        public RoomCreateConfirmRequest(string name, byte privacy, eRoomType type, byte unusedCardSuit, byte capacity, string password
            , RequestHandler success, RequestHandler error) : base(success, error) {

            Method = "game_room_create";
            // The room type enum is cast to int so the table holds its numeric value rather than
            // the enum object, and privacy travels as a byte here.
            this.Parameters = new Hashtable() {
                    { "name", name },
                    { "privacy", privacy },
                    { "type", (int)type },
                    { "unusedСardSuit", unusedCardSuit },
                    { "capacity", capacity },
                    { "password", password }
                };
        }
    }
    /// <summary>
    /// Every member declared as System.Object accepts whatever JSON token Newtonsoft.Json finds,
    /// including null or a number of any size, without a conversion error; readers must cast or
    /// convert them. privacy comes back as bool although the request sent a byte.
    /// </summary>
    public class ResultRoomCreate{
        public ulong id { get;  set; }
        public string name { get;  set; }
        public string password { get;  set; }
        public bool privacy { get;  set; }
        public eRoomType type { get;  set; }
        public byte unusedСardSuit { get;  set; }
        public byte capacity { get;  set; }
        public System.Object playersCount { get; set; }
        public ulong userOwnerId { get;  set; }
        public System.Object created { get; set; }
        public System.Object updated { get; set; }
        public System.Object userPlayer1Id { get; set; }
        public System.Object userPlayer2Id { get; set; }
        public System.Object userPlayer3Id { get; set; }
        public System.Object userPlayer4Id { get; set; }
        public System.Object userPlayer5Id { get; set; }
        public System.Object userPlayer6Id { get; set; }
        public System.Object userPlayer7Id { get; set; }
        public System.Object userPlayer8Id { get; set; }
        public System.Object userPlayer9Id { get; set; }
        public System.Object userPlayer1MissedGamesCount { get; set; }
        public System.Object userPlayer2MissedGamesCount { get; set; }
        public System.Object userPlayer3MissedGamesCount { get; set; }
        public System.Object userPlayer4MissedGamesCount { get; set; }
        public System.Object userPlayer5MissedGamesCount { get; set; }
        public System.Object userPlayer6MissedGamesCount { get; set; }
        public System.Object userPlayer7MissedGamesCount { get; set; }
        public System.Object userPlayer8MissedGamesCount { get; set; }
        public System.Object userPlayer9MissedGamesCount { get; set; }
    }

    /// <summary>
    /// The new modifier hides the base Result, so only code holding this exact type sees the typed
    /// room; a BaseJsonRpcResponse reference still reaches the base member.
    /// </summary>
    public class JsonRpcResponseRoomCreate : BaseJsonRpcResponse {
        [JsonProperty(PropertyName = "result")]
        new public ResultRoomCreate Result { get; set; }
    }
    public class CGameRoomCreate : BaseRequestNORROREL<JsonRpcResponseRoomCreate> {
        
        public void CreateRoom(string name, byte privacy, eRoomType type, byte unusedCardSuit, byte capacity, string password
            , BaseNORROREL<JsonRpcResponseRoomCreate>.RequestHandler success, BaseNORROREL<JsonRpcResponseRoomCreate>.RequestHandler error) {

            // The request reports to this component's RequestSuccess and RequestError, not
            // straight to the caller; the caller's handlers are registered separately just below.
            RoomCreateConfirmRequest roomCreateConfirmRequest = new RoomCreateConfirmRequest(name, privacy, type, unusedCardSuit, capacity, password, RequestSuccess,RequestError);

            // When BaseRecuestInit refuses, nothing is sent and no coroutine starts, so
            // currentRequest keeps its previous value.
            if (BaseRecuestInit(roomCreateConfirmRequest, success, error) == false) {
                return;
            }
            currentRequest = roomCreateConfirmRequest.Send();
            StartCoroutine(currentRequest);
        }
    }
}
