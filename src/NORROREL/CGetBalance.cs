/*
 * Requests the user's balance through "balance_get", which takes no parameters, and reads the
 * reply as a single unsigned balance. GetBalance follows the common pattern: the request reports
 * to the inherited callbacks, BaseRecuestInit takes the caller's handlers, and the coroutine
 * starts only if that check passes.
 */
using Newtonsoft.Json;
using RequestHandler = NORROREL.BaseNORROREL<NORROREL.JsonRpcResponseGetBalance>.RequestHandler;

namespace NORROREL {
    public class GetBalanceRequest : BaseNORROREL<JsonRpcResponseGetBalance> {

        public GetBalanceRequest(RequestHandler success, RequestHandler error) : base(success, error) {
            Method = "balance_get";
        }
    }
    public class ResultGetBalance {
        /// <summary>
        /// The balance is unsigned, so a negative value in the reply would fail to deserialize.
        /// </summary>
        public uint balance;
    }
    public class JsonRpcResponseGetBalance : BaseJsonRpcResponse {
        [JsonProperty(PropertyName = "result")]
        new public ResultGetBalance Result { get; set; }
    }
    public class CGetBalance : BaseRequestNORROREL<JsonRpcResponseGetBalance> {
        public void GetBalance(RequestHandler reqsuccess, RequestHandler reqerror) {
            GetBalanceRequest getBalanceRequest = new GetBalanceRequest(RequestSuccess, RequestError);

            if (BaseRecuestInit(getBalanceRequest, reqsuccess, reqerror) == false) {
                return;
            }

            currentRequest = getBalanceRequest.Send();
            StartCoroutine(currentRequest);
        }
    }
}
