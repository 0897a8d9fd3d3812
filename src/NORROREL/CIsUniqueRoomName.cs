/*
 * Runs the same "is_unique" check against the name field of GameRoom objects, but ties each answer
 * to the name it was asked about. TestIsUniqueRoomName records the name and resets the result to
 * Undefined before sending. SaveData keeps only Unique or NoUnique. IsRoomNameUnique reports
 * Undefined unless no request is running and the queried name matches the recorded one.
 */
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace NORROREL
{
    public class RoomNameConfirmRequest : BaseNORROREL<JsonRpcResponseUniqueRoomName>
    {

        public RoomNameConfirmRequest(string fieldValue,
            RequestHandler success, RequestHandler error) : base(success, error)
        {
            Method = "is_unique";
            Parameters = new System.Collections.Hashtable()
            {
                { "objectName", "GameRoom" },
                { "fieldName", "name" },
                { "fieldValue", fieldValue },
            };
        }
    }

    public class ResultIsUniqueRoomName
    {
        public IsUnique isUnique { get; set; }
    }

    public class JsonRpcResponseUniqueRoomName : BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "result")]
        public ResultIsUniqueRoomName Result { get; set; }

    }


    public class CIsUniqueRoomName : BaseRequestNORROREL<JsonRpcResponseUniqueRoomName>
    {
        private IsUnique isRoomNameUnique;
        /// <summary>
        /// Holds the name of the last check that was started, so an answer for older text is never
        /// returned for new text.
        /// </summary>
        private string roomName = "";

        public void TestIsUniqueRoomName(string name, BaseNORROREL<JsonRpcResponseUniqueRoomName>.RequestHandler reqsuccess, BaseNORROREL<JsonRpcResponseUniqueRoomName>.RequestHandler reqerror)
        {
            RoomNameConfirmRequest request = new RoomNameConfirmRequest(name, RequestSuccess, RequestError);
            if (!BaseRecuestInit(request, reqsuccess, reqerror))
            {
                return;
            }
            roomName = name;
            // The reset makes a failed request leave Undefined rather than the previous name's
            // answer.
            isRoomNameUnique = IsUnique.Undefined;
            currentRequest = request.Send();
            StartCoroutine(currentRequest);
        }

        /// <summary>
        /// Unlike the nickname check, an unexpected server value becomes Undefined instead of
        /// NoUnique.
        /// </summary>
        protected override void SaveData(BaseJsonRpcResponse response)
        {
            isRoomNameUnique = ((JsonRpcResponseUniqueRoomName)response).Result.isUnique;
            if (isRoomNameUnique == IsUnique.Unique || isRoomNameUnique == IsUnique.NoUnique)
            {
                return;
            }
            isRoomNameUnique = IsUnique.Undefined;
        }

        /// <summary>
        /// Example: after a check of "Lobby" succeeds with Unique, IsRoomNameUnique("Lobby")
        /// returns Unique, while IsRoomNameUnique("Lobby2") returns Undefined.
        /// </summary>
        public IsUnique IsRoomNameUnique(string name)
        {
            if (IsIOProcess())
            {
                return IsUnique.Undefined;
            }
            if (roomName != name)
            {
                return IsUnique.Undefined;
            }
            return isRoomNameUnique;
        }
    }

}
