/*
 * Sends "user_connection_add" with the friend's user id and reads the created connection record, a
 * ConnectionList, from the result. CUserConnectionAdd routes the call through the base request
 * flow. It has no SaveData override, so nothing beyond the inherited response field is stored.
 */
using Newtonsoft.Json;
using System.Collections;

namespace NORROREL
{

    public class UserConnectionAddRequest : BaseNORROREL<JsonRpcUserConnectionAdd>
    {
        public UserConnectionAddRequest(ulong id,
            RequestHandler success, RequestHandler error) : base(success, error) {

            Method = "user_connection_add";
            Parameters = new System.Collections.Hashtable()
            {
                { "userFriendId", id },
            };
        }
    }

    public class JsonRpcUserConnectionAdd : BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "result")]
        public ConnectionList Result { get; set; }
    }

    public class CUserConnectionAdd : BaseRequestNORROREL<JsonRpcUserConnectionAdd>
    {
        /// <summary>
        /// The caller's handlers run after the base wrappers and receive the
        /// JsonRpcUserConnectionAdd as its base type.
        /// </summary>
        private void UseConnectionAdd(ulong idUserForNewConnect,
            BaseNORROREL<JsonRpcUserConnectionAdd>.RequestHandler reqsuccess, BaseNORROREL<JsonRpcUserConnectionAdd>.RequestHandler reqerror)
        {
            UserConnectionAddRequest request=new UserConnectionAddRequest(idUserForNewConnect, 
                RequestSuccess, RequestError);
            if(!BaseRecuestInit(request, reqsuccess, reqerror))
            {
                return;
            }
            currentRequest = request.Send();
            StartCoroutine(currentRequest);
        }
    }

}
