using Newtonsoft.Json;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace NORROREL
{
    /// <summary>
    /// JSON-RPC call body. The handlers are excluded from serialization.
    /// </summary>
    public class JsonRpcRequestUser
    {
        private const double VERSION = NORROREL.JSON_RPC_VERSION;
        [JsonProperty(PropertyName = "jsonrpc")]
        public double Version { get { return VERSION; } }
        [JsonProperty(PropertyName = "method")]
        public string Method;
        [JsonProperty(PropertyName = "params")]
        public Hashtable Parameters = new Hashtable();
        [JsonProperty(PropertyName = "id")]
        public string Id;
        [JsonIgnore]
        public RequestOnUserSuccessHandler SuccessHandler;
        [JsonIgnore]
        public RequestOnUserErrorHandler ErrorHandler;

        /// <summary>
        /// Coroutine; run it with StartCoroutine. Transport status is not checked, so the outcome
        /// depends only on the response body. An empty body deserializes to null and goes to
        /// ErrorHandler.
        /// </summary>
        public IEnumerator Send()
        {
            var jsonString = JsonConvert.SerializeObject(this);

            Debug.Log(jsonString);

            UTF8Encoding encoding = new UTF8Encoding();

            byte[] bytesToSend = encoding.GetBytes(jsonString);

            UnityWebRequest request = new UnityWebRequest(NORROREL.Url_HTTPS_Server, "POST");

            request.timeout = 10;

            request.uploadHandler = new UploadHandlerRaw(bytesToSend);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/json");

            yield return request.SendWebRequest();

            string response = request.downloadHandler.text;
            request.Dispose();

            Debug.Log("Get user: " + response);

            JsonRpcResponseUser res = null;

            try
            {
                res = JsonConvert.DeserializeObject<JsonRpcResponseUser>(response);
                Debug.Log("Deserialize " + GetType().Name + " response: " + JsonConvert.SerializeObject(res));
            }
            catch (Exception ex)
            {
                // Needs a UserReportingScript in the scene, or this throws from the catch.
                GameObject.FindObjectOfType<UserReportingScript>().CreateUserReport("Error Send function", "Request method: " + Method + ". Error response deserialize.");
                Debug.Log("<<<--->>> Exception(GetType().Name): " + ex.Message);
                res = null;
            }

            if (res != null)
            {
                if (!res.IsError)
                {
                    if (SuccessHandler != null)
                    {
                        SuccessHandler.Invoke(res);
                    }
                }
                else
                {
                    // Server-reported errors are filed as a user report before ErrorHandler runs.
                    GameObject.FindObjectOfType<UserReportingScript>().CreateUserReport("Error Send function", "Request method: " + Method + ". Response error text: " + res.Error.ToString());
                    if (ErrorHandler != null)
                    {
                        ErrorHandler.Invoke(res);
                    }
                }
            }
            else
            {
                // ErrorHandler receives null here, so it must handle a missing response.
                if (ErrorHandler != null)
                {
                    ErrorHandler.Invoke(res);
                }
            }
        }

    }
}
