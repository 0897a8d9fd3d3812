using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORROREL
{
    public static class CPurchaseDataIOS
    {
        public class PurchaseData
        {
            public string Store;

            public PurchaseData()
            {
            }
        }

        /// <summary>
        /// Only Store is read, and the rest of the iOS receipt is ignored. Returns null if the text
        /// is not a JSON object or has no Store key.
        /// </summary>
        public static PurchaseData GetPurchaseToken(string data)
        {
            PurchaseData purchase = new PurchaseData();

            try
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(data);

                purchase.Store = Convert.ToString(dict["Store"]);
            }
            catch (Exception ex)
            {
                Debug.Log("Error deserialize purchase objectd: " + ex.Message);
                GameObject.FindObjectOfType<UserReportingScript>().CreateUserReport("Error GetPurchaseToken() - for IOS", "Error text:" + ex.Message + ". ===> Input data: " + data);
                return null;
            }

            return purchase;
        }
    }
}
