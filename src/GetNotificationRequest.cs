/*
 * Builds a token-carrying "notification_list" call whose only parameter is the page number; the
 * inherited Send posts it.
 */
using System.Collections;
using UnityEngine;

public class GetNotificationRequest : JsonRpcRequestProtected
{
    public GetNotificationRequest(int page)
    {
        Id = NORROREL.NORROREL.Id.ToString();
        Method = "notification_list";
        Parameters = new Hashtable()
        {
            { "page", page }
        };        
    }
}
