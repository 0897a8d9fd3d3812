/*
 * Fetches help content through "help_get" in the device language. GetHelp builds the request,
 * hands the caller's handlers to BaseRecuestInit, and sends it as a coroutine only if that check
 * passes. The reply's result is a JSON array of chapters, each holding a sorted list of questions
 * with their text.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using RequestHandler = NORROREL.BaseNORROREL<NORROREL.JsonRpcResponseHelpGet>.RequestHandler;

namespace NORROREL {
    public class HelpGetRequest : BaseNORROREL<JsonRpcResponseHelpGet> {

        public HelpGetRequest(RequestHandler success, RequestHandler error) : base(success, error) {

            Method = "help_get";
            // Unity's SystemLanguage enum name is sent as the language, such as "English" rather
            // than an ISO code.
            this.Parameters = new Hashtable() {
                {"lang", Application.systemLanguage.ToString()}
            };
        }
    }
    public class HelpQuestion{
        public ulong id;
        public int sortPlace;
        public string lang;
        public string name;
        public string text;
        public ulong created;
        public ulong updated;
    }
    public class HelpChapter{
        public ulong id;
        public int sortPlace;
        public string name;
        public string lang;
        public ulong created;
        public ulong updated;
        /// <summary>
        /// Maps the JSON key "list" onto Question.
        /// </summary>
        [JsonProperty(PropertyName = "list")]
        public List<HelpQuestion> Question;
    }

    /// <summary>
    /// Here the result is a JSON array, so the hiding Result member is a list rather than a single
    /// object.
    /// </summary>
    public class JsonRpcResponseHelpGet : BaseJsonRpcResponse {
        [JsonProperty(PropertyName = "result")]
        new public List<HelpChapter> Result { get; set; }
    }
    public class CHelpGet : BaseRequestNORROREL<JsonRpcResponseHelpGet> {
        public void GetHelp(RequestHandler reqsuccess, RequestHandler reqerror) {
            HelpGetRequest helpGetRequest = new HelpGetRequest(RequestSuccess, RequestError);

            if (BaseRecuestInit(helpGetRequest, reqsuccess, reqerror) == false) {
                return;
            }

            currentRequest = helpGetRequest.Send();
            StartCoroutine(currentRequest);
        }
    }
}
