/*
 * Builds the game_room_quit request; JsonProperty puts the room under the key "id" inside params,
 * separate from the request's own top-level id.
 */
using Newtonsoft.Json;


namespace NORROREL
{
    public class DataRoomIdParameter
    {
        [JsonProperty(PropertyName = "id")]
        public ulong roomId;

        public DataRoomIdParameter(ulong id)
        {
            roomId = id;
        }
    }
    public class DataExitRoom : BaseWSRpcRequest
    {
        public DataExitRoom(ulong roomId)
        {
            Params = new DataRoomIdParameter(roomId);
            method = "game_room_quit";
        }

        [JsonProperty(PropertyName = "params")]
        public DataRoomIdParameter Params { get; set; }
    }
}
