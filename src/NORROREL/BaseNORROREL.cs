/*
 * Builds a JSON-RPC request object and sends it from a Unity coroutine. Its method, id, params and
 * jsonrpc members become the POST body. Send serializes the instance and posts it with a bearer
 * token taken from PlayerPrefs. It then deserializes the reply into responseType and passes it to
 * SuccessHandler or ErrorHandler. Subclasses set Method and Parameters in their constructors
 * before Send is started. The handlers are marked JsonIgnore, so they never appear in the body.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace NORROREL
{
    public class BaseNORROREL <responseType>
        where responseType : BaseJsonRpcResponse
    {
        /// <summary>
        /// Both handlers receive the base response type, so a receiver casts to the concrete
        /// response class to reach its result.
        /// </summary>
        public delegate void RequestHandler(BaseJsonRpcResponse response);

        [JsonIgnore]
        public RequestHandler SuccessHandler;
        [JsonIgnore]
        public RequestHandler ErrorHandler;

        [JsonProperty(PropertyName = "method")]
        protected string Method;

        [JsonProperty(PropertyName = "id")]
        private string Id;

        [JsonProperty(PropertyName = "params")]
        protected System.Collections.Hashtable Parameters = new System.Collections.Hashtable();

        protected BaseNORROREL(RequestHandler success, RequestHandler error)
        {
            SuccessHandler = success;
            ErrorHandler = error;
            // The id is fixed when the request is constructed, not when it is sent.
            Id = NORROREL.Id.ToString();
        }

        /// <summary>
        /// This getter-only property is still written to the body because of JsonProperty, and it
        /// is read fresh on each serialization.
        /// </summary>
        [JsonProperty(PropertyName = "jsonrpc")]
        protected double Version
        {
            get
            {
                return NORROREL.JSON_RPC_VERSION;
            }
        }

        /// <summary>
        /// Nothing runs until the returned enumerator is driven by StartCoroutine, and it yields
        /// once while the request is in flight.
        /// </summary>
        virtual public global::System.Collections.IEnumerator Send()
        {

            string serializedObject = JsonConvert.SerializeObject(this);

            Debug.Log(">>>>>> " + GetType().Name + " request: " + Method);

            byte[] bytes = new UTF8Encoding().GetBytes(serializedObject);

            UnityWebRequest request = new UnityWebRequest(NORROREL.Url_HTTPS_Server, "POST");
            request.timeout = 30;
            request.uploadHandler = new UploadHandlerRaw(bytes);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/json");
            // The token is read at send time, so a token stored after the request was built is
            // still used.
            request.SetRequestHeader("Authorization", "Bearer " + PlayerPrefs.GetString("accessToken"));

            yield return request.SendWebRequest();

            // The text is read before Dispose because the download handler goes away with the
            // request; transport failures are not checked separately, and whatever text arrived is
            // parsed.
            string responseText = request.downloadHandler.text;
            request.Dispose();

            Debug.Log("<<<<<< " + GetType().Name + " response: " + responseText);

            responseType response = default(responseType);

            // If parsing throws, the first UserReportingScript in the scene files a report and the
            // flow continues with a null response.
            try
            {
                response = JsonConvert.DeserializeObject<responseType>(responseText);

                Debug.Log("Deserialize " + GetType().Name + " response: " + JsonConvert.SerializeObject(response));

            }
            catch (System.Exception e)
            {
                UnityEngine.Object.FindObjectOfType<UserReportingScript>().CreateUserReport("Error Send function", "Request method: " + Method + ". Error response deserialize.\n Error: " + e.Message);
                Debug.Log("<<<--->>> Exception(GetType().Name): " + e.Message);
                response = (responseType)null;
            }

            // There are three outcomes: a null response goes to ErrorHandler as null, a response
            // whose "error" object is present is reported and goes to ErrorHandler, and anything
            // else goes to SuccessHandler; error handlers therefore have to accept null.
            if(response != null)
            {
                if (response.IsError == false) 
                {
                    if (SuccessHandler != null)
                    {
                        SuccessHandler(response);
                    }
                }
                else
                {
                    UnityEngine.Object.FindObjectOfType<UserReportingScript>().CreateUserReport("Error Send function", "Request method: " + Method+". Response error text: " + response.Error["message"]);
                    if (ErrorHandler != null)
                    {
                        ErrorHandler(response);
                    }
                }
            }
            else
            {
                if (ErrorHandler != null)
                {
                    ErrorHandler(response);
                }
            }

        }

    }

}
