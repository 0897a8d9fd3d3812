/*
 * Asks the server, through the generic "is_unique" method, whether a User nickname is free, and
 * keeps the answer on a MonoBehaviour. TestIsUniqueNickName builds the request, marks the
 * component busy through BaseRecuestInit and starts Send. On success, the base RequestSuccess
 * calls SaveData, which stores the result before the caller's own handler runs.
 */
using Newtonsoft.Json;

namespace NORROREL
{

    public class UnicueNicknameRequest : BaseNORROREL<JsonRpcResponseUniqueNickName>
    {
        public UnicueNicknameRequest(string fieldValue, 
            RequestHandler success, RequestHandler error) : base(success, error)
        {

            Method = "is_unique";
            Parameters = new System.Collections.Hashtable()
            {
                { "objectName", "User" },
                { "fieldName", "nickname" },
                { "fieldValue", fieldValue },
            };
        }
    }

    public class ResultIsUniqueNickName
    {
        public IsUnique isUnique { get; set; }
    }

    public class JsonRpcResponseUniqueNickName : BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "result")]
        public ResultIsUniqueNickName Result { get; set; }

    }


    public class CIsUniqueNickName : BaseRequestNORROREL<JsonRpcResponseUniqueNickName>
    {
        private IsUnique isNickNameUnique;

        public void TestIsUniqueNickName(string nickName, BaseNORROREL<JsonRpcResponseUniqueNickName>.RequestHandler reqsuccess, BaseNORROREL<JsonRpcResponseUniqueNickName>.RequestHandler reqerror)
        {
            UnicueNicknameRequest request = new UnicueNicknameRequest(nickName, RequestSuccess, RequestError);
            if(!BaseRecuestInit(request, reqsuccess, reqerror))
            {
                return;
            }
            currentRequest = request.Send();
            StartCoroutine(currentRequest);
        }

        /// <summary>
        /// Any server value other than Unique is folded into NoUnique, so a successful reply leaves
        /// only one of those two values.
        /// </summary>
        protected override void SaveData(BaseJsonRpcResponse response)
        {
            isNickNameUnique = ((JsonRpcResponseUniqueNickName)response).Result.isUnique;
            if(isNickNameUnique != IsUnique.Unique)
            {
                isNickNameUnique = IsUnique.NoUnique;
            }
        }

        /// <summary>
        /// Returns Undefined while a request is running; before the first reply it returns the
        /// field's default enum value.
        /// </summary>
        public IsUnique IsNickNameUnique()
        {
            if (IsIOProcess())
            {
                return IsUnique.Undefined;
            }
            return isNickNameUnique;
        }
    }

}
