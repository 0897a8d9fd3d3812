using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace NORROREL
{
    /// <summary>
    /// Uploads the image at imagePath as multipart form data to the API endpoint. The request is
    /// authorized with the accessToken stored in PlayerPrefs.
    /// </summary>
    public class AvatarUploadRequest : BaseNORROREL<JsonRpcResponseAvatarUpload>
    {
        private string imagePath;

        public AvatarUploadRequest(string path, RequestHandler success, RequestHandler error)
            : base(success, error)
        {
            Method = "avatar_upload";
            imagePath = path;

            SuccessHandler = success;
            ErrorHandler = error;
        }

        /// <summary>
        /// The file is read on the coroutine's first step. If it is missing, File.ReadAllBytes
        /// throws out of the coroutine and neither handler runs.
        /// </summary>
        public override IEnumerator Send()
        {
            byte[] bytesToSend = File.ReadAllBytes(imagePath);
            String fileName = Path.GetFileName(imagePath);

            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            // The form field is named avatar, and the file name is sent unchanged.
            formData.Add(new MultipartFormFileSection("avatar", bytesToSend, fileName, "multipart/form-data"));

            UnityWebRequest request;
            request = UnityWebRequest.Post(NORROREL.Url_HTTPS_Server, formData);

            request.timeout = 10;
            request.downloadHandler = new DownloadHandlerBuffer();
            // Set after Post so it goes with this request. The token is read at send time, not at
            // construction.
            request.SetRequestHeader("Authorization", "Bearer " + PlayerPrefs.GetString("accessToken"));

            yield return request.SendWebRequest();

            string response = request.downloadHandler.text;
            request.Dispose();

            Debug.Log("Get response RoomJoin: " + response);

            JsonRpcResponseAvatarUpload res = null;

            try
            {
                res = JsonConvert.DeserializeObject<JsonRpcResponseAvatarUpload>(response);
                Debug.Log("Deserialize " + GetType().Name + " response: " + JsonConvert.SerializeObject(res));
            }
            catch (Exception ex)
            {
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
                    GameObject.FindObjectOfType<UserReportingScript>().CreateUserReport("Error Send function", "Request method: " + Method + ". Response error text: " + res.Error.ToString());
                    if (ErrorHandler != null)
                    {
                        ErrorHandler.Invoke(res);
                    }
                }
            }
            else
            {
                // ErrorHandler gets null when the body did not parse.
                if (ErrorHandler != null)
                {
                    ErrorHandler.Invoke(res);
                }
            }
        }
    }
}
