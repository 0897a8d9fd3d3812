/*
 * Defines the shared JSON-RPC response envelope and the MonoBehaviour base that the request
 * components here derive from, along with the phone-code loader. BaseRequestNORROREL keeps one
 * live instance per closed generic type and tracks a busy flag and a loaded flag. It wraps the
 * caller's handlers: RequestSuccess clears IsIO, sets IsLoadData, calls the subclass SaveData and
 * then the caller's success handler. CPhoneCodes uses this to fetch "get_phone_codes" until a list
 * arrives, retrying three seconds after each error. It then serves entries by position or by
 * country id.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NORROREL
{

    public class PhoneCodesRequest : BaseNORROREL<PhoneCodesData>
    {
        public PhoneCodesRequest(RequestHandler success, RequestHandler error) : base(success, error)
        {

            Method = "get_phone_codes";
            // The language sent is the "userCountryName" preference as it stands when the request
            // is built.
            Parameters = new System.Collections.Hashtable()
            {
                { "lang", PlayerPrefs.GetString("userCountryName") },
            };

        }
    }

    /// <summary>
    /// Success depends only on whether "error" deserialized to a non-null object; the "result"
    /// member lives in each subclass.
    /// </summary>
    public class BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "error")]
        public System.Collections.Hashtable Error;

        [JsonProperty(PropertyName = "jsonrpc")]
        public double Version = NORROREL.JSON_RPC_VERSION;

        [JsonProperty(PropertyName = "id")]
        public string Id;

        public bool IsSuccess
        {
            get
            {
                return Error == null;
            }
        }

        public bool IsError
        {
            get
            {
                return Error != null;
            }
        }

    }

    public class CountryPhoneData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        [JsonProperty(PropertyName = "native_name")]
        public string NameNative { get; set; }
        [JsonProperty(PropertyName = "name_rus")]
        public string NameRus { get; set; }

    }

    public class PhoneCodesData : BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "result")]
        public List<CountryPhoneData> PhoneData { get; set; }

    }

    public abstract class BaseRequestNORROREL<responseType> : MonoBehaviour
        where responseType : BaseJsonRpcResponse
    {
        /// <summary>
        /// A static field in a generic class, so each response type gets its own singleton slot.
        /// </summary>
        private static BaseRequestNORROREL<responseType> instance;

        protected bool IsIO;
        protected bool IsLoadData;

        protected IEnumerator currentRequest;

        protected BaseNORROREL<responseType>.RequestHandler requestSuccess;
        protected BaseNORROREL<responseType>.RequestHandler requestError;

        protected BaseJsonRpcResponse response;

        /// <summary>
        /// The first component of a given type survives scene loads; any later duplicate destroys
        /// its whole GameObject.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public bool IsIOProcess()
        {
            return IsIO;
        }

        public bool IsIOLoadData()
        {
            return IsLoadData;
        }

        /// <summary>
        /// Marks the component busy and not loaded, stores the caller's handlers, and points the
        /// request at this component's wrappers so that SaveData runs before caller code.
        /// </summary>
        protected bool BaseRecuestInit(BaseNORROREL<responseType> request,
            BaseNORROREL<responseType>.RequestHandler reqsuccess,
            BaseNORROREL<responseType>.RequestHandler reqerror)
        {

            IsIO = true;
            IsLoadData = false;

            requestSuccess = reqsuccess;
            requestError = reqerror;

            request.SuccessHandler = RequestSuccess;
            request.ErrorHandler = RequestError;

            return true;
        }
        protected void RequestSuccess(BaseJsonRpcResponse _response)
        {
            IsIO = false;
            IsLoadData = true;
            response = _response;
            SaveData(response);
            if (requestSuccess != null)
            {
                requestSuccess(response);
            }
        }
        /// <summary>
        /// The error path only clears IsIO; IsLoadData stays false from init, and SaveData is not
        /// called.
        /// </summary>
        protected void RequestError(BaseJsonRpcResponse response)
        {
            IsIO = false;
            if (requestError != null)
            {
                requestError(response);
            }
        }

        virtual protected void SaveData(BaseJsonRpcResponse response)
        {
        }

    }

    public class CPhoneCodes : BaseRequestNORROREL<PhoneCodesData>
    {
        private bool isLoadCodes;
        private List<CountryPhoneData> PhoneData;

        /// <summary>
        /// Returns at once once a list has been stored; StopAllCoroutines cancels any pending retry
        /// or earlier send before a fresh one starts.
        /// </summary>
        public void ReadPhoneCodes()
        {
            if (isLoadCodes)
            {
                return;
            }
            StopAllCoroutines();
            PhoneCodesRequest request = new PhoneCodesRequest(RequestSuccess, RequestError);
            // No caller success handler is given, so readiness is observed through IsLoadCodes;
            // errors are routed to ReqError.
            if (!BaseRecuestInit(request, null, ReqError))
            {
                return;
            }
            currentRequest = request.Send();
            isLoadCodes = false;
            StartCoroutine(currentRequest);
        }

        protected override void SaveData(BaseJsonRpcResponse response)
        {
            isLoadCodes = true;
            PhoneData = ((PhoneCodesData)response).PhoneData;
        }

        protected void ReqError(BaseJsonRpcResponse response)
        {
            StartCoroutine(ReLoadPhoneCodes());
        }

        /// <summary>
        /// The repeat request skips BaseRecuestInit, so requestError still points at ReqError and
        /// every further failure schedules another attempt three seconds later.
        /// </summary>
        private IEnumerator ReLoadPhoneCodes()
        {
            yield return new WaitForSeconds(3f);

            PhoneCodesRequest request = new PhoneCodesRequest(RequestSuccess, RequestError);
            currentRequest = request.Send();
            isLoadCodes = false;
            StartCoroutine(currentRequest);
        }

        public bool IsLoadCodes()
        {
            return isLoadCodes;
        }

        /// <summary>
        /// Returns null while busy, before any list is stored, or for an out-of-range index; with 5
        /// entries, index 5 gives null.
        /// </summary>
        public CountryPhoneData GetCountry(int index)
        {
            if (IsIOProcess()) return null;
            if (PhoneData == null) return null;

            if (index < 0 || index >= PhoneData.Count)
            {
                return null;
            }

            return PhoneData[index];
        }

        public int CountCountry()
        {
            return PhoneData.Count;
        }

        public BaseJsonRpcResponse GetResponse()
        {
            return response;
        }

        /// <summary>
        /// Searches linearly by the server's country id; when the id is not found or no list
        /// exists, it logs a warning and returns 0, the first entry's position.
        /// </summary>
        public int GetCountryIndex(int id)
        {
            if (PhoneData != null)
            {
                for (int i = 0; i < PhoneData.Count; i++)
                {
                    if (PhoneData[i].Id == id)
                    {
                        return i;
                    }
                }
            }
            Debug.Log("#####--->>> Warning!!!. CPhoneCodes.GetCountryIndex. Return index = 0. No index for country id: " + id + ".");
            return 0;
        }
    }
}
