/*
 * Builds a "profile_get" call for the given id; the inherited Send posts it with the stored bearer
 * token.
 */
using System.Collections;
using UnityEngine;

public class GetProfileRequest : JsonRpcRequestGetProfile
{
    public GetProfileRequest(string _id)
    {
        Id = NORROREL.NORROREL.Id.ToString();
        Method = "profile_get";
        Parameters = new Hashtable()
        {
            { "id", _id }
        };

    }
}
