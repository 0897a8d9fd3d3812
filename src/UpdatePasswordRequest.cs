/*
 * Builds a password_update JSON-RPC request whose id is NORROREL.NORROREL.Id as text and whose
 * parameters are the phone, the code and the new password.
 */
using System.Collections;
using UnityEngine;

public class UpdatePasswordRequest : JsonRpcRequest
{

    // Смена пароля по коду из SMS

    public UpdatePasswordRequest(string phone, string code, string password)
    {
        Id = NORROREL.NORROREL.Id.ToString();
        Method = "password_update";
        Parameters = new Hashtable()
        {
                { "phone", phone },
                { "code", code },
                { "password", password },
            };
    }
}
