/*
 * Sends "user_connection_remove" with a connection id and reads back a single statusCode byte.
 * CUserConnectionRemove builds the request and runs it through the base request flow, with no
 * SaveData override.
 */
using Newtonsoft.Json;
using System.Collections;

namespace NORROREL
{

    public class UserConnectionRemoveRequest : BaseNORROREL<JsonRpcUserConnectionRemove>
    {
        public UserConnectionRemoveRequest(ulong id,
            RequestHandler success, RequestHandler error) : base(success, error)
        {

            Method = "user_connection_remove";
            // The parameter is keyed "id", whereas the add call sends "userFriendId".
            Parameters = new System.Collections.Hashtable()
            {
                { "id", id },
            };
        }
    }

    public class ResultUserConnectionRemove
    {
        public byte statusCode;
    }

    public class JsonRpcUserConnectionRemove : BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "result")]
        public ResultUserConnectionRemove Result;
    }

    public class CUserConnectionRemove : BaseRequestNORROREL<JsonRpcUserConnectionRemove>
    {
        /// <summary>
        /// The caller's handlers receive the JsonRpcUserConnectionRemove as its base type and read
        /// the status from Result.statusCode.
        /// </summary>
        private void UseConnectionAdd(ulong idConnect,
            BaseNORROREL<JsonRpcUserConnectionRemove>.RequestHandler reqsuccess, BaseNORROREL<JsonRpcUserConnectionRemove>.RequestHandler reqerror)
        {
            UserConnectionRemoveRequest request = new UserConnectionRemoveRequest(idConnect, RequestSuccess, RequestError);
            if(!BaseRecuestInit(request, reqsuccess, reqerror))
            {
                return;
            }
            currentRequest = request.Send();
            StartCoroutine(currentRequest);
        }
    }

}
