/*
 * Requests "user_connection_list" and keeps the reply. The result carries paging counters, the
 * connection records under the "list" key and user profiles under "userList". CUserConnectionList
 * always asks for page 1. SaveData stores the whole response, and GetResultLoad later returns its
 * Result.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace NORROREL
{

    public class ConnectionListRequest : BaseNORROREL<JsonRpcResponseUserConnectionList>
    {
        public ConnectionListRequest(uint page,
            RequestHandler success, RequestHandler error) : base(success, error)
        {

            Method = "user_connection_list";
            Parameters = new System.Collections.Hashtable()
            {
                { "page", page },
            };
        }
    }

    /// <summary>
    /// The public fields are bound to JSON keys by name, without attributes.
    /// </summary>
    public class ConnectionUserList
    {
        public ulong id;
        public string phone;
        public byte phoneValid;
        public uint countryId;
        public string nickname;
        public string about;
        public byte licenceAccepted;
        public string avatarURI;
        public string lang;
        public ulong gameTime;
        public ulong gameCount;
        public uint gameStatusId;
        public ulong created;
        public ulong updated;

    }

    /// <summary>
    /// Represents one link between an owning user and a friend; it is also the result type of
    /// user_connection_add.
    /// </summary>
    public class ConnectionList
    {
        public ulong id;
        public ulong userOwnerId;
        public ulong userFriendId;
        public ulong created;
        public ulong updated;
    }

    public class ResultIsUserConnectionList
    {
        public uint page;
        public uint countPages;
        public uint perPage;
        public uint count;
        /// <summary>
        /// The JSON key "list" maps to connectionList, while userList is bound by its own field
        /// name.
        /// </summary>
        [JsonProperty(PropertyName = "list")]
        public List<ConnectionList> connectionList;
        public List<ConnectionUserList> userList;
    }

    public class JsonRpcResponseUserConnectionList : BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "result")]
        public ResultIsUserConnectionList Result { get; set; }

    }

    public class CUserConnectionList : BaseRequestNORROREL<JsonRpcResponseUserConnectionList>
    {
        private JsonRpcResponseUserConnectionList userConnectionList;

        public void ReadConnectionList(BaseNORROREL<JsonRpcResponseUserConnectionList>.RequestHandler reqsuccess, BaseNORROREL<JsonRpcResponseUserConnectionList>.RequestHandler reqerror)
        {
            // Only the first page is requested, so entries beyond perPage are not loaded here.
            ConnectionListRequest request = new ConnectionListRequest(1, RequestSuccess, RequestError);
            if(!BaseRecuestInit(request, reqsuccess, reqerror))
            {
                return;
            }
            currentRequest = request.Send();
            StartCoroutine(currentRequest);
        }

        protected override void SaveData(BaseJsonRpcResponse response)
        {
            userConnectionList = (JsonRpcResponseUserConnectionList)response;
        }

        /// <summary>
        /// Call only after a successful load, when IsIOLoadData is true; before that the stored
        /// response is null.
        /// </summary>
        public ResultIsUserConnectionList GetResultLoad()
        {
            return userConnectionList.Result;
        }
    }

}
