/*
 * Builds the storeClientInfo request, which sends the server the user id and game room id of this
 * connection. MySocket sends it without a callback each time the socket reports "open", so every
 * open repeats it.
 */
using Newtonsoft.Json;


namespace NORROREL
{
    public class DataUserIdParameter
    {
        [JsonProperty(PropertyName = "userId")]
        public ulong userId;

        [JsonProperty(PropertyName = "gameRoomId")]
        public ulong gameRoomId;
		
        public DataUserIdParameter(ulong userid, ulong gameid)
        {
            userId = userid;
            gameRoomId = gameid;
        }
    }
    public class DataStoreClientInfo : BaseWSRpcRequest
    {
        public DataStoreClientInfo(ulong userId, ulong gameid)
        {
            Params = new DataUserIdParameter(userId, gameid);
            method = "storeClientInfo";
        }

        [JsonProperty(PropertyName = "params")]
        public DataUserIdParameter Params { get; set; }
    }
}
