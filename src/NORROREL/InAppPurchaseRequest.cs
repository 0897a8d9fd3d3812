/*
 * Builds the "in-app_purchase" request from Android purchase data and describes the server's
 * confirmation reply.
 */
using Newtonsoft.Json;
using System.Collections;

namespace NORROREL {
    public class InAppPurchaseRequest : BaseNORROREL<JsonRpcResponseInAppPurchase> {

        public InAppPurchaseRequest(CPurchaseDataAndroid.PurchaseData purchaseData, RequestHandler success, RequestHandler error) : base(success, error) {
            Method = "in-app_purchase";
            // Reads productId and purchaseToken through Payload, so purchaseData and those nested
            // members must be non-null. The whole purchase object is also sent under "object".
            Parameters = new Hashtable() {
                { "productId", purchaseData.Payload.skuDetails.productId },
                { "transactionToken", purchaseData.Payload.json.purchaseToken},
                { "object", purchaseData }
            };
        }
    }
    public class InAppPurchase {
        public uint balance;        //Текущий баланс пользователя
        public byte сonfirmation;   //Состояние подтверждения покупки. Подтвержден (1)
        public ulong timestamp;     //Дата и время успешной покупки
    }

    public class JsonRpcResponseInAppPurchase : BaseJsonRpcResponse {
        [JsonProperty(PropertyName = "result")]
        new public InAppPurchase Result { get; set; }
    }
}
