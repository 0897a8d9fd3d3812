/*
 * Builds an untokened "password_recovery" call carrying the phone number and, as lang, the name of
 * the device's system language, such as "English".
 */
using System.Collections;
using UnityEngine;

public class PasswordRecoveryRequest : JsonRpcRequest
{

    // Восстановление пароля

    public PasswordRecoveryRequest(string phone)
    {
        Id = NORROREL.NORROREL.Id.ToString();
        Method = "password_recovery"; 
        Parameters = new Hashtable()
        {
                { "phone", phone },
                { "lang", Application.systemLanguage.ToString() },
            };
    }
}
