/*
 * Sends a JSON-RPC call with no Authorization header and routes the reply to callbacks. Subclasses
 * set Method, Parameters and Id in their constructors. Send serializes those fields plus the
 * jsonrpc version, posts them as UTF-8 JSON, waits, and deserializes the reply as a
 * JsonRpcResponse. A reply without an error goes to SuccessHandler. An error reply is first
 * reported through UserReportingScript and then goes to ErrorHandler, and an unreadable reply
 * reaches ErrorHandler as null.
 */
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using System;


// Запрос без токена

public class JsonRpcRequest
{
    private const double VERSION = NORROREL.NORROREL.JSON_RPC_VERSION;
    [JsonProperty(PropertyName = "method")]
    public string Method;
    [JsonProperty(PropertyName = "params")]
    public Hashtable Parameters = new Hashtable();
    [JsonProperty(PropertyName = "id")]
    public string Id;

    /// <summary>
    /// Kept out of the JSON body; Send calls at most one handler per reply, and only if it is set.
    /// </summary>
    [JsonIgnore]
    public RequestOnSuccessHandler SuccessHandler;
    [JsonIgnore]
    public RequestOnErrorHandler ErrorHandler;

    public JsonRpcRequest()
    {

    }

    /// <summary>
    /// Read-only, so every request carries the shared constant under "jsonrpc" and it cannot be
    /// changed per request.
    /// </summary>
    [JsonProperty(PropertyName = "jsonrpc")]
    public double Version
    {
        get
        {
            return VERSION;
        }
    }

    /// <summary>
    /// Nothing is sent until this iterator is driven as a coroutine; the yield suspends until the
    /// reply arrives or the 10-second timeout passes.
    /// </summary>
    public IEnumerator Send()
    {
        string value = JsonConvert.SerializeObject(this);   
        Debug.Log("Request method: " + Method);
        var encoding = new UTF8Encoding();
        byte[] body = encoding.GetBytes(value);
        UnityWebRequest request = new UnityWebRequest(NORROREL.NORROREL.Url_HTTPS_Server, "POST");
        request.timeout = 10;
        request.uploadHandler = new UploadHandlerRaw(body);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.SendWebRequest();

        // The text is read before Dispose releases the handler; transport failures are not checked
        // separately, so whatever text exists goes to deserialization.
        string resultJson = request.downloadHandler.text;
        request.Dispose();
        Debug.Log(resultJson);

        JsonRpcResponse resp = null;


        try
        {
            resp = JsonConvert.DeserializeObject<JsonRpcResponse>(resultJson);
            Debug.Log("Deserialize " + GetType().Name + " response: " + JsonConvert.SerializeObject(resp));
        }
        catch (Exception ex)
        {
            UnityEngine.Object.FindObjectOfType<UserReportingScript>().CreateUserReport("Error Send function", "Request method: " + Method + ". Error response deserialize.");              
            Debug.Log("<<<--->>> Exception(" + GetType().Name + "): " + ex.Message);
            resp = null;
        }


        // A null resp covers both a parse exception and a reply that deserializes to null, so
        // ErrorHandler must accept null.
        if (resp != null)
        {
            if (!resp.IsError)
            {
                if (this.SuccessHandler != null)
                {
                    this.SuccessHandler.Invoke(resp);
                }
            }
            else
            {
                UnityEngine.Object.FindObjectOfType<UserReportingScript>().CreateUserReport("Error Send function", "Request method: " + Method + ". Response error text: " + resp.Error.ToString());
                if (this.ErrorHandler != null)
                {
                    this.ErrorHandler.Invoke(resp);
                }
            }

        }
        else
        {
            if (this.ErrorHandler != null)
            {
                this.ErrorHandler.Invoke(resp);
            }
        }
    }
}
