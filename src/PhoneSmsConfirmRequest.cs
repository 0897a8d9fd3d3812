using System.Collections;
using UnityEngine;

public class PhoneSmsConfirmRequest : JsonRpcRequest
{

    // Запрос SMS-кода для подтверждения номера телефона

    public PhoneSmsConfirmRequest(string phone, int countryId)
    {
        // No token is sent. The answer carries code, timestamp and expirationTimestamp in
        // milliseconds.
        Id = NORROREL.NORROREL.Id.ToString();
        Method = "phone_sms_confirm";
        Parameters = new Hashtable()
        {
                { "phone", phone },
                { "countryId", countryId },
                { "lang", Application.systemLanguage.ToString() },
            };
    }
}
