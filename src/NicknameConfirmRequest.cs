using System.Collections;
using UnityEngine;

public class NicknameConfirmRequest : JsonRpcRequest
{
    /*
    Проверка выбранного пользователем псевдонима на уникальность (то есть, занят псевдоним или нет)
    */

        public NicknameConfirmRequest(string objectName, string fieldName, string fieldValue)
        {
            // Sent without a bearer token. The three arguments pass straight through as params, so
            // the caller picks the object and field checked.
            Id = NORROREL.NORROREL.Id.ToString();
            Method = "is_unique"; 
            Parameters = new Hashtable()
            {
                { "objectName", objectName },
                { "fieldName", fieldName },
                { "fieldValue", fieldValue },
           };
        }
}
