/*
 * Sends an Android in-app purchase to the server and retries on empty failures. IsInAppPurchase
 * extracts purchase data from the raw string and builds the request. It registers its own
 * ReadRoomListError with BaseRecuestInit instead of the caller's error handler, then starts the
 * request after a two-second delay. When ReadRoomListError gets a null response it schedules a
 * fresh request five seconds later; any other response goes to the caller's error handler. The
 * method returns true once the request is scheduled, not when the purchase is confirmed.
 */
using System.Collections;
using UnityEngine;

namespace NORROREL
{
    public class CInAppPurchase : BaseRequestNORROREL<JsonRpcResponseInAppPurchase>
    {
        private CPurchaseDataAndroid.PurchaseData purchaseData;
        private BaseNORROREL<JsonRpcResponseInAppPurchase>.RequestHandler success;
        private BaseNORROREL<JsonRpcResponseInAppPurchase>.RequestHandler error;

        public bool IsInAppPurchase(string _obj, 
            BaseNORROREL<JsonRpcResponseInAppPurchase>.RequestHandler reqsuccess, 
            BaseNORROREL<JsonRpcResponseInAppPurchase>.RequestHandler reqerror)
        {
            // A null result means the string could not be turned into purchase data, so nothing is
            // sent and false is returned.
            purchaseData = CPurchaseDataAndroid.GetPurchaseToken(_obj);
            
            if (purchaseData == null)
            {
                Debug.Log("Error. Function CInAppPurchase.IsInAppPurchase. PurchaseData == null");
                return false;
            }
            InAppPurchaseRequest request = new InAppPurchaseRequest(purchaseData, RequestSuccess, RequestError);

            // ReadRoomListError is passed in place of reqerror, so failures pass through the retry
            // logic before they reach the caller.
            if (!BaseRecuestInit(request, reqsuccess, ReadRoomListError))
            {
                Debug.Log("Error. Function CInAppPurchase.IsInAppPurchase. !BaseRecuestInit(request, reqsuccess, ReadRoomListError)");
                return false;
            }

            // Kept in fields because the delayed retry and the forwarding in ReadRoomListError
            // need them after this method has returned.
            success = reqsuccess;
            error = reqerror;
            currentRequest = request.Send();
            // Send() only builds the enumerator; it runs after the two-second wait in
            // startIsInAppPurchase.
            StartCoroutine(startIsInAppPurchase());

            return true;
        }

        IEnumerator startIsInAppPurchase()
        {
            yield return new WaitForSeconds(2);
            StartCoroutine(currentRequest);
        }
        
        private void ReadRoomListError(BaseJsonRpcResponse response)
        {
            // Each null response schedules another retry with the same purchaseData.
            if(response == null)
            {
                StartCoroutine(restartIsInAppPurchase());
                return;
            }
            if (error != null)
            {
                error.Invoke(response);
            }
        }

        IEnumerator restartIsInAppPurchase()
        {
            yield return new WaitForSeconds(5);
            IsIO = true;
            // The retry uses the caller's success handler directly as its success callback instead
            // of RequestSuccess, and it sets IsIO itself rather than going through
            // BaseRecuestInit.
            InAppPurchaseRequest request = new InAppPurchaseRequest(purchaseData, success, RequestError);
            currentRequest=request.Send();
            StartCoroutine(currentRequest);
        }
    }


}
