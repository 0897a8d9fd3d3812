/*
 * Sends the "profile_edit" call with nickname, password, about text, avatar id and country id, and
 * defines the shape of the user record that comes back. CProfilEdit runs the call through the base
 * request flow. Its SaveData is empty, so the reply is kept only in the inherited response field
 * and handed to the caller's success handler.
 */
using Newtonsoft.Json;
using System.Collections;

namespace NORROREL
{

    public class ProfileEditConfirmRequest : BaseNORROREL<JsonRpcResponseProfileEdit>
    {

        public ProfileEditConfirmRequest(string nickName, string password, 
            string about, ulong avatarId, uint countryId,
            RequestHandler success, RequestHandler error) : base(success, error)
        {

            Method = "profile_edit";
            // The Hashtable keys become the JSON "params" member names, and the numeric ids are
            // written as JSON numbers.
            Parameters = new System.Collections.Hashtable()
            {
                { "nickname", nickName },
                { "password", password },
                { "about", about },
                { "avatarId", avatarId },
                { "countryId", countryId },
            };
        }
    }

    /// <summary>
    /// Properties are bound to the reply's JSON keys by name, without JsonProperty attributes.
    /// </summary>
    public class ResultProfileEdit
    {
        public uint id { get; set; }
        public string phone { get; set; }
        public bool phoneValid { get; set; }
        public int countryId { get; set; }
        public string nickname { get; set; }
        public string about { get; set; }
        public bool licenceAccepted { get; set; }
        public string avatarURI { get; set; }
        public string lang { get; set; }
        public long gameTime { get; set; }
        public ulong gameCount { get; set; }
        public byte gameStatusId { get; set; }
        public ulong created { get; set; }
        public ulong updated { get; set; }


    }

    public class JsonRpcResponseProfileEdit : BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "result")]
        public ResultProfileEdit Result { get; set; }

    }

    public class CProfilEdit : BaseRequestNORROREL<JsonRpcResponseProfileEdit>
    {
        /// <summary>
        /// The caller's handlers run after the base wrappers; to read the edited profile they cast
        /// the response to JsonRpcResponseProfileEdit and read Result.
        /// </summary>
        public void ProfileEdit(string nickName, string password, string about,
            ulong avatarId, uint countryId, 
            BaseNORROREL<JsonRpcResponseProfileEdit>.RequestHandler recsuccess, BaseNORROREL<JsonRpcResponseProfileEdit>.RequestHandler recerror)
        {
            ProfileEditConfirmRequest request = new 
                ProfileEditConfirmRequest(nickName, password, about, avatarId, 
                countryId, RequestSuccess, RequestError);
            if(!BaseRecuestInit(request, recsuccess, recerror))
            {
                return;
            }
            currentRequest = request.Send();
            StartCoroutine(currentRequest);
        }

        /// <summary>
        /// Nothing is cached here, so the only copy of the reply is the inherited response field.
        /// </summary>
        protected override void SaveData(BaseJsonRpcResponse response)
        {
        }
    }
}
