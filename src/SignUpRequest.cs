/*
 * Builds the sign_up JSON-RPC request for registering a user. The constructor takes its id from
 * NORROREL.NORROREL.Id, sets the method name and puts the nine registration values into Parameters
 * under the names the request sends.
 */
using System.Collections;
using UnityEngine;

public class SignUpRequest : JsonRpcRequest
{

    // Регистрация пользователя

    public SignUpRequest(string phone, byte phoneValid, int countryId, string nickname, string password,
        byte licenceAccepted, string about, ulong? avatarId, string lang)
    {
        // No token is sent; a null avatarId or lang is written as JSON null.
        Id = NORROREL.NORROREL.Id.ToString();
        Method = "sign_up";
        Parameters = new Hashtable()
        {
                { "phone", phone },
                { "phoneValid", phoneValid },
                { "countryId", countryId },
                { "nickname", nickname },
                { "password", password },
                { "licenceAccepted", licenceAccepted },
                { "about", about },
                { "avatarId", avatarId },
                { "lang", lang },
            };
    }
}
