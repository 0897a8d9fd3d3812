/*
 * Builds a "sign_in" JSON-RPC call that sends the phone and password along with this device's
 * Unity identifier, its platform code and the system language.
 */
using UnityEngine;

namespace NORROREL {
	public class SignInRequest: JsonRpcRequestUser {
		string deviceId;
		byte devicePlatform;
		public SignInRequest(string phone, string password) {
			Id = NORROREL.Id.ToString();
			Method = "sign_in";
			// Application.systemLanguage.ToString() sends the enum member name, such as "English",
			// rather than a language code.
			Parameters = new System.Collections.Hashtable {
				{ "phone", phone },
				{ "password", password },
				{ "deviceId", SystemInfo.deviceUniqueIdentifier},
				{ "devicePushToken", ""},
				{ "devicePushToExpiresAt", null},
				{ "devicePlatform", NORROREL.GetPlatform() },
				{ "lang", Application.systemLanguage.ToString() }
			};
		}
	}
}
