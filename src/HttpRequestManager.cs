/*
 * Fetches a URL with WWW inside a coroutine and expects the body to be Base64-encoded UTF-8 JSON.
 * It decodes the body, parses it with JsonUtility and passes the object to the callback. On an
 * error or after more than 10 seconds, it can pass a default-constructed T and can issue one more
 * request. The lazy Instance attaches the component to GameManager's object, so
 * GameManager.Instance must already exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class HttpRequestManager : MonoBehaviour
{
    static HttpRequestManager m_Instance;
    public static HttpRequestManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Created on first access as a component of GameManager's object.
                m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
            }
            return m_Instance;
        }
    }

    public void Request<T>(string URL, Action<T> FinishCallBack = null, bool FailedDefaultInit = true, bool FailedRequest = true)
    {
        StartCoroutine(RequestCoroutine(URL, FinishCallBack, FailedDefaultInit, FailedRequest));
    }

    IEnumerator RequestCoroutine<T>(string url, Action<T> finishCallBack, bool FailedDefaultInit, bool FailedRequest)
    {
        // Accumulates frame time while polling. Once it exceeds 10 seconds the loop gives up with
        // the error text "OverTime!".
        float timer = 0;
        string error = string.Empty;
        WWW request = new WWW(url);
        while (true)
        {
            error = request.error;
            timer += Time.deltaTime;
            if (request.isDone || !string.IsNullOrEmpty(error))
            {
                break;
            }
            if (timer > 10)
            {
                error = "OverTime!";
                break;
            }
            yield return 0;
        }
        if (request.isDone && string.IsNullOrEmpty(error))
        {
            // FromBase64String throws on a body that is not Base64. In that case the coroutine
            // ends there without invoking the callback.
            var bytes = Convert.FromBase64String(request.text);
            var res = Encoding.UTF8.GetString(bytes);
            Debug.Log(string.Format("Receive:{0}", res));
            T result = JsonUtility.FromJson<T>(res);
            if (finishCallBack != null)
            {
                finishCallBack(result);
            }
            yield break;
        }
        else
        {
            Debug.LogError("Request Server Failled : " + error);
            if (FailedDefaultInit)
            {
                Type t = typeof(T);
                // Builds T by its full name from T's own assembly, so T needs a public
                // parameterless constructor.
                var result = (T)t.Assembly.CreateInstance(t.FullName);
                if (finishCallBack != null)
                {
                    finishCallBack(result);
                }
            }
            // A failed request is retried once, with no delay. A server that stays down is requested
            // only one more time.
            if (FailedRequest)
            {
                Request<T>(url, finishCallBack, FailedDefaultInit, false);
            }
            yield break;
        }

    }
}
