/*
 * Acknowledgement sent back for a game_room_update message; MySocket copies the incoming rpcId and
 * room id into it and sets the confirmation to 1.
 */
using Newtonsoft.Json;

namespace NORROREL
{
    public class DataGameRoomUpdate
    {
        public ulong gameRoomId;
        public byte сonfirmation;
    }

    public class WSDataGameRoomUpdate : BaseWSRpcRequest
    {
        public WSDataGameRoomUpdate()
        {
            Result = new DataGameRoomUpdate();
            method = "game_room_update";
        }

        [JsonProperty(PropertyName = "result")]
        public DataGameRoomUpdate Result { get; set; }
    }
}
