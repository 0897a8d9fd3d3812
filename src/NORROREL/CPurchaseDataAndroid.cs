using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORROREL
{
    /// <summary>
    /// Parses the receipt string that Unity IAP returns on Android. Payload, skuDetails, json and
    /// developerPayload each arrive as JSON text inside a string field, so every level is
    /// deserialized on its own.
    /// </summary>
    public static class CPurchaseDataAndroid
    {
        public class CDeveloperPayload
        {
            public string developerPayload;
            public bool is_free_trial = false;
            public bool has_introductory_price_trial = false;
            public bool is_updated = false;

            public CDeveloperPayload()
            {
            }
        }

        public class CJson
        {
            public string orderId;
            public string packageName;
            public string productId;
            public UInt64 purchaseTime;
            public byte purchaseState;
            public CDeveloperPayload developerPayload;
            public string purchaseToken;

            /// <summary>
            /// The nested object is created up front so GetPurchaseToken can assign its fields
            /// without null checks.
            /// </summary>
            public CJson()
            {
                developerPayload = new CDeveloperPayload();
            }
        }

        public class CSkuDetails
        {
            public string productId;
            public string type;
            public string price;
            public string price_amount_micros;
            public string price_currency_code;
            public string title;
            public string description;

            public CSkuDetails()
            {
            }
        }

        public class CPayload
        {
            public CJson json;
            public string signature;
            public CSkuDetails skuDetails;
            public bool isPurchaseHistorySupported;

            public CPayload()
            {
                json = new CJson();
                skuDetails = new CSkuDetails();
            }
        }

        public class PurchaseData
        {
            public string Store;
            public string TransactionID;
            public CPayload Payload;

            public PurchaseData()
            {
                Payload = new CPayload();
            }
        }

        /// <summary>
        /// Returns null, never a partial result, when anything fails. A missing key throws
        /// KeyNotFoundException, a level that is not an object fails the cast, and an out-of-range
        /// number fails its conversion. Every key read below is required.
        /// </summary>
        public static PurchaseData GetPurchaseToken(string data)
        {
            PurchaseData purchase = new PurchaseData();

            try
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(data);

                purchase.TransactionID = Convert.ToString(dict["TransactionID"]);
                purchase.Store = Convert.ToString(dict["Store"]);

                Dictionary<string, object> dictionary = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Convert.ToString(dict["Payload"]));

                purchase.Payload.signature = Convert.ToString(dictionary["signature"]);
                purchase.Payload.isPurchaseHistorySupported = Convert.ToBoolean(dictionary["isPurchaseHistorySupported"]);

                Dictionary<string, object> skuDetailsDict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Convert.ToString(dictionary["skuDetails"]));

                purchase.Payload.skuDetails.productId = Convert.ToString(skuDetailsDict["productId"]);
                purchase.Payload.skuDetails.type = Convert.ToString(skuDetailsDict["type"]);
                purchase.Payload.skuDetails.price = Convert.ToString(skuDetailsDict["price"]);
                purchase.Payload.skuDetails.price_amount_micros = Convert.ToString(skuDetailsDict["price_amount_micros"]);
                purchase.Payload.skuDetails.price_currency_code = Convert.ToString(skuDetailsDict["price_currency_code"]);
                purchase.Payload.skuDetails.title = Convert.ToString(skuDetailsDict["title"]);
                purchase.Payload.skuDetails.description = Convert.ToString(skuDetailsDict["description"]);

                Dictionary<string, object> jsonDict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Convert.ToString(dictionary["json"]));

                purchase.Payload.json.orderId = Convert.ToString(jsonDict["orderId"]);
                purchase.Payload.json.packageName = Convert.ToString(jsonDict["packageName"]);
                purchase.Payload.json.productId = Convert.ToString(jsonDict["productId"]);
                // ToUInt64 throws on a negative time and ToByte on a state above 255; either one
                // makes the whole purchase null.
                purchase.Payload.json.purchaseTime = Convert.ToUInt64(jsonDict["purchaseTime"]);
                purchase.Payload.json.purchaseState = Convert.ToByte(jsonDict["purchaseState"]);
                purchase.Payload.json.purchaseToken = Convert.ToString(jsonDict["purchaseToken"]);

                // developerPayload is a JSON string inside json. A receipt without it, or with a
                // value that is not a JSON object, fails the whole parse.
                Dictionary<string, object> developerPayloadDict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Convert.ToString(jsonDict["developerPayload"]));

                purchase.Payload.json.developerPayload.developerPayload = Convert.ToString(developerPayloadDict["developerPayload"]);
                purchase.Payload.json.developerPayload.is_free_trial = Convert.ToBoolean(developerPayloadDict["is_free_trial"]);
                purchase.Payload.json.developerPayload.has_introductory_price_trial = Convert.ToBoolean(developerPayloadDict["has_introductory_price_trial"]);
                purchase.Payload.json.developerPayload.is_updated = Convert.ToBoolean(developerPayloadDict["is_updated"]);
            }
            catch (Exception ex)
            {
                Debug.Log("Error deserialize purchase objectd: " + ex.Message);
                // A UserReportingScript must exist in the scene. Otherwise FindObjectOfType
                // returns null and this line throws out of the catch.
                GameObject.FindObjectOfType<UserReportingScript>().CreateUserReport("Error GetPurchaseToken() - for android", "Error text:" + ex.Message + ". ===> Input data: " + data);
                return null;
            }

            return purchase;
        }
    }
}
