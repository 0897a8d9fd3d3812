/*
 * Defines the reply shape for an avatar upload and a component that starts it. AvatarUpload builds
 * an AvatarUploadRequest bound to the inherited RequestSuccess and RequestError callbacks. It then
 * hands that request and the caller's two handlers to BaseRecuestInit. Only when that returns true
 * does it send the request and run the resulting enumerator as a Unity coroutine kept in
 * currentRequest.
 */
using Newtonsoft.Json;
using UnityEngine;
using RequestHandler = NORROREL.BaseNORROREL<NORROREL.JsonRpcResponseAvatarUpload>.RequestHandler;

namespace NORROREL {
    public class ResultAvatarUpload {
        public string url;
        public ulong id;
        public ulong userId;
        public ulong created;
        public ulong updated;
    }
    public class JsonRpcResponseAvatarUpload : BaseJsonRpcResponse {
        [JsonProperty(PropertyName = "result")]
        new public ResultAvatarUpload Result { get; set; }
    }
    public class CAvatarUpload : BaseRequestNORROREL<JsonRpcResponseAvatarUpload> {
        
        public void AvatarUpload(string path, RequestHandler reqsuccess, RequestHandler reqerror) {

            AvatarUploadRequest avatarUploadRequest = new AvatarUploadRequest(path, RequestSuccess, RequestError);

            // On a false result the request is never sent, and this method does not itself call
            // reqerror.
            if (BaseRecuestInit(avatarUploadRequest, reqsuccess, reqerror) == false) {
                return;
            }

            currentRequest = avatarUploadRequest.Send();
            StartCoroutine(currentRequest);
        }
    }
}
