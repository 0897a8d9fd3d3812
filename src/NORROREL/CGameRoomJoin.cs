/*
 * Joins a game room by id through "game_room_join". The caller's handlers pass through
 * BaseRecuestInit before the request is sent and run as a coroutine. The reply carries a status
 * code and the room's full GameRoomInfo, the same type used by the room list.
 */
using Newtonsoft.Json;
using System.Collections;
using RequestHandler = NORROREL.BaseNORROREL<NORROREL.JsonRpcResponseRoomJoin>.RequestHandler;

namespace NORROREL {
    public class RoomJoinRequest : BaseNORROREL<JsonRpcResponseRoomJoin> {

        public RoomJoinRequest(ulong roomid, string password,
            RequestHandler success, RequestHandler error) : base(success, error) {
            
            Method = "game_room_join";
            this.Parameters = new Hashtable() {
                { "id", roomid }
            };
           
            // A null password leaves the key out of the request entirely; an empty string is still
            // sent as a password.
            if (password != null) {
                Parameters.Add("password", password);
            }
        }
    }
    public class ResultRoomJoin {
        /// <summary>
        /// The status code is read as a byte, so a value outside 0 to 255 in the reply would fail
        /// to deserialize.
        /// </summary>
        public byte statusCode { get; set; }
        public GameRoomInfo gameRoom { get; set; }
    }

    public class JsonRpcResponseRoomJoin : BaseJsonRpcResponse {
        [JsonProperty(PropertyName = "result")]
        new public ResultRoomJoin Result { get; set; }
    }
    public class CGameRoomJoin : BaseRequestNORROREL<JsonRpcResponseRoomJoin> {
        
        public void RoomJoin(ulong roomId, string password, RequestHandler reqsuccess, RequestHandler reqerror) {
            RoomJoinRequest roomJoinRequest = new RoomJoinRequest(roomId,password, RequestSuccess, RequestError);

            if (BaseRecuestInit(roomJoinRequest, reqsuccess, reqerror) == false) {
                return;
            }


            currentRequest = roomJoinRequest.Send();
            StartCoroutine(currentRequest);
        }
    }
}
