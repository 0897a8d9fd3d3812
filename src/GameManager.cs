/*
 * Keeps one manager alive across scenes that fronts the balance, connection-list and in-app
 * purchase components found at startup, plus a sprite loader. Balance requests are batched:
 * callbacks queue while a single fetch runs, all are answered with the same balance on success,
 * and an error retries after three seconds. Each connection-list request issues a fresh read,
 * restarts the polling coroutine, retries failed reads every ten seconds and answers each queued
 * callback once the data arrives. Sprites are cached per path, and one coroutine downloads pending
 * paths one at a time from the icon base URL, then hands each sprite to the callbacks waiting for
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORROREL;
using UnityEngine;
using UnityEngine.Networking;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Callers waiting for the balance; on success they are all answered and the list is emptied.
    /// </summary>
    public delegate void delegatGetBalance(uint balance);
    List<delegatGetBalance> callBackGetBalance = new List<delegatGetBalance>();

    public delegate void delegatResultGetConnectionList(ResultIsUserConnectionList resultLoad);
    List<delegatResultGetConnectionList> callBackGetConnectionList = new List<delegatResultGetConnectionList>();

    public static GameManager instance;

    /// <summary>
    /// Seconds between retries of a failed connection-list read.
    /// </summary>
    private const float deltaTimeReLoad = 10f;

    private CUserConnectionList connectList;
    private CGetBalance getBalance;
    private CInAppPurchase inAppPurchase;

    /// <summary>
    /// Stays non-null from the start of a fetch until it succeeds, including retry waits, so a
    /// GetBalance call during that time only queues its callback.
    /// </summary>
    private Coroutine coroutineGetBalance;

    /// <summary>
    /// Handles to the polling coroutine and to the pending retry; a new request stops both.
    /// </summary>
    private Coroutine coroutineWaitGetConnectionList;
    private Coroutine coroutineWaitReReadConnectionList;

    /// <summary>
    /// Groups digits in threes from the right with separator between them, e.g. 1234567 becomes
    /// "1 234 567"; the TrimStart removes the leading separator added when the digit count is a
    /// multiple of three, e.g. 123456.
    /// </summary>
    public static string GetFormatBalance(uint balance, char separator = ' ')
    {
        string st = "";
        string b = balance.ToString();
        int count = 0;
        // выполняем перебор
        for (int index = b.Length - 1; index >= 0; index--)
        {
            st = b[index] + st;
            count++;
            if (count == 3)
            {
                count = 0;
                st = separator + st;
            }
        }

        st = st.TrimStart(separator);
        return st;
    }

	private void Awake()
    {
        // The first instance becomes the shared one, and any later copy, e.g. one in a reloaded
        // scene, destroys itself so only one set of queues exists.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Initialized();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Initialized()
    {
        // These components must already be in the scene when the first instance wakes, because
        // they are looked up only once.
        connectList = FindObjectOfType<CUserConnectionList>();
        getBalance = FindObjectOfType<CGetBalance>();
        inAppPurchase = FindObjectOfType<CInAppPurchase>();
    }

    public bool IsInAppPurchase(string obj, BaseNORROREL<JsonRpcResponseInAppPurchase>.RequestHandler reqsuccess, BaseNORROREL<JsonRpcResponseInAppPurchase>.RequestHandler reqerror)
    {
        // Passes the request and its handlers straight through to the purchase component.
        return inAppPurchase.IsInAppPurchase(obj, reqsuccess, reqerror);
    }

    public void GetBalance(delegatGetBalance callBack)
    {
        callBackGetBalance.Add(callBack);
        if (coroutineGetBalance == null)
        {
            coroutineGetBalance = StartCoroutine(WaitGetBalance());
        }
    }

    public void GetConnectionList(delegatResultGetConnectionList callBack)
    {
        // Stopping the previous wait does not drop its callbacks; they stay queued and the new
        // wait answers them.
        if (coroutineWaitGetConnectionList != null)
        {
            StopCoroutine(coroutineWaitGetConnectionList);
        }
        if (coroutineWaitReReadConnectionList != null)
        {
            StopCoroutine(coroutineWaitReReadConnectionList);
        }
        callBackGetConnectionList.Add(callBack);
        connectList.ReadConnectionList(ReadConnectionListSuccess, ReadConnectionListError);
        // Polling starts after the read is issued and ends when the loaded-data flag is set.
        coroutineWaitGetConnectionList = StartCoroutine(WaitGetConnectionList());
    }

    public void GetSprite(string path, delegatGetTexture callBack)
    {
        // Определение состояния загрузки картинки
        // 1. Если ссылка уже передавалась на загрузку, то при заврешении методом возврата
        //    передаст полученную картинку.
        // 2. Если картинка загружена, то методам возврата будет передана загруженная картинка.
        // 3. Если ссылка еще не встречалась, то добавить ее в список для загрузки.
        // Определить наличие принятой ссылки - состояние 1
        int n = 0;
        // Stops at the first entry for this path, where IsStateRead either calls back at once with
        // the loaded sprite or queues the callback, so n equals Count only when the path is new.
        for (n = 0; n < listTextureReading.Count; n++)
        {
             if (listTextureReading[n].IsStateRead(path, callBack))
             {
                 break;
             }
        }
        if (n == listTextureReading.Count)
        {
            // Состояние 3
            listTextureReading.Add(new textureReading(path, callBack));
        }

        // Started even if the sprite was already delivered; the loop then finds nothing pending
        // and ends at once.
        if (coroutineGetTexture == null)
        {
            coroutineGetTexture = StartCoroutine(GetTexture());
        }
    }

    private IEnumerator WaitGetBalance()
    {
        // Results arrive through the two handlers, and the poll only keeps this coroutine alive
        // while the request runs.
        getBalance.GetBalance(GetBalanceSuccess, GetBalanceError);
        while (getBalance.IsIOProcess())
        {
            yield return null;
        }
    }

    private void GetBalanceSuccess(BaseJsonRpcResponse response)
    {
        // Cleared before answering, so the next GetBalance starts a new fetch.
        coroutineGetBalance = null;
        // The response is cast to the balance type, and every queued caller gets the same value.
        uint _money = (response as JsonRpcResponseGetBalance).Result.balance;
        foreach (delegatGetBalance _callback in callBackGetBalance)
        {
            _callback?.Invoke(_money);
        }
        callBackGetBalance.Clear();
    }

    private void GetBalanceError(BaseJsonRpcResponse response)
    {
        StartCoroutine(RestartGetBalance());
    }

    private IEnumerator RestartGetBalance()
    {
        // Waits three seconds, then replaces the fetch coroutine; callbacks queued in the meantime
        // are kept.
        yield return new WaitForSeconds(3.0f);
        StopCoroutine(coroutineGetBalance);
        coroutineGetBalance = StartCoroutine(WaitGetBalance());
    }

    private IEnumerator WaitGetConnectionList()
    {
        while (!connectList.IsIOLoadData())
        {
            yield return null;
        }
        if (coroutineWaitReReadConnectionList != null)
        {
            StopCoroutine(coroutineWaitReReadConnectionList);
        }
        // Each caller is answered once; a later call to GetConnectionList answers only its own
        // and any still waiting.
        foreach (delegatResultGetConnectionList _callback in callBackGetConnectionList)
        {
            _callback?.Invoke(connectList.GetResultLoad());
        }
        callBackGetConnectionList.Clear();
    }

    private void ReadConnectionListSuccess(BaseJsonRpcResponse response)
    {
        // Ни чего не выполняем
        // Информацию получаем позже асинхронно
    }

    /// <summary>
    /// The retry handle stored here is stopped by GetConnectionList and by WaitGetConnectionList
    /// once data arrives.
    /// </summary>
    private void ReadConnectionListError(BaseJsonRpcResponse response)
    {
        // Запустить цикл чтения до удачного заверения
        coroutineWaitReReadConnectionList = StartCoroutine(WaitReReadConnectionList());
    }

    private IEnumerator WaitReReadConnectionList()
    {
        // Проверять через заданное время успешность выполнения запроса
        yield return new WaitForSeconds(deltaTimeReLoad);
        // A failed read calls ReadConnectionListError again, which schedules the next attempt, so
        // reads repeat every ten seconds until one succeeds.
        connectList.ReadConnectionList(ReadConnectionListSuccess, ReadConnectionListError);
    }

    public delegate void delegatGetTexture(Sprite sprite);
    /// <summary>
    /// One entry per requested path; loaded entries stay as a cache, so later requests for them are
    /// answered immediately.
    /// </summary>
    List<textureReading> listTextureReading = new List<textureReading>();
    /// <summary>
    /// Non-null while the download loop runs, so GetSprite starts at most one loop.
    /// </summary>
    private Coroutine coroutineGetTexture = null;

    /// <summary>
    /// Tracks one path: its sprite once loaded, and the callbacks still waiting for it.
    /// </summary>
    private class textureReading
    {
        public Sprite sprite = null;
        public string path;
        public List<delegatGetTexture> callBack = new List<delegatGetTexture>();
        public textureReading(string _path, delegatGetTexture _callBack)
        {
            path = _path;
            callBack.Add(_callBack);
        }

        /// <summary>
        /// Returns true when the entry belongs to the path, after either delivering the loaded
        /// sprite or queuing the callback; exceptions from the callback are logged, not thrown.
        /// </summary>
        public bool IsStateRead(string _path, delegatGetTexture _callBack)
        {
            if(path == _path)
            {
                // Определить, загружена или нет выбранная картинка
                if (sprite != null)
                {
                    if (_callBack != null)
                    {
                        try
                        {
                            _callBack.Invoke(sprite);
                        }
                        catch (Exception ex)
                        {
                            Debug.Log("Error enter call back function:" + ex.Message);
                            return true;
                        }
                    }
                    return true;
                }
                callBack.Add(_callBack);
                return true;
            }
            return false;
        }

        /// <summary>
        /// For a loaded entry, delivers the sprite to each queued callback, empties the queue and
        /// returns true; returns false while the sprite is still missing.
        /// </summary>
        public bool AllMessageSprite()
        {
            if (sprite != null)
            {
                foreach(delegatGetTexture _callBack in callBack)
                {
                    if (_callBack != null)
                    {
                        try
                        {
                            _callBack.Invoke(sprite);
                        }
                        catch (Exception ex)
                        {
                            Debug.Log("Error enter call back function:" + ex.Message);
                        }
                    }
                }
                callBack.Clear();
                return true;
            }
            return false;
        }
    }

    IEnumerator GetTexture()
    {
        while (true)
        {
            // Each pass flushes loaded entries up to the first unloaded one; e.g. with [A loaded,
            // B pending], A's waiting callbacks fire and B is downloaded next.
            int n = 0;
            for (n = 0; n < listTextureReading.Count; n++)
            {
                if (!listTextureReading[n].AllMessageSprite())
                {
                    break;
                }
            }
            if (n >= listTextureReading.Count)
            {
                // Все отбработано - выход
                coroutineGetTexture = null;
                yield break;
            }
            // The request URL is the entry's path appended to the icon base URL.
            textureReading curTexture = listTextureReading[n];
            // Start request
            string path = NORROREL.NORROREL.Url_HTTPS_Icons + curTexture.path;
            
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(path);
            Debug.Log("Start load texture of: " + path);
            // Waits until the request completes.
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("Get ico error: " + www.error);
            }
            else
            {
                try
                {
                    Texture2D _icoT2d = ((DownloadHandlerTexture)www.downloadHandler).texture;
                    // The sprite covers the whole texture and has its pivot at the center.
                    curTexture.sprite = Sprite.Create(_icoT2d, new Rect(0.0f, 0.0f, _icoT2d.width, _icoT2d.height), new Vector2(0.5f, 0.5f));
                    Debug.Log("End load texture of: " + path);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Create ico error: " + ex);
                }
            }
            // The request is disposed after both success and failure.
            www.Dispose();
            // A failed entry, still without a sprite, is dropped, so the entries behind it load; a
            // later GetSprite of the same path asks again.
            if (curTexture.sprite == null)
            {
                listTextureReading.Remove(curTexture);
            }
        }
    }
}
