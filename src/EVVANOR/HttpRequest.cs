/*
 * Runs HTTP GET and POST requests through Unity's WWW class on coroutines of one component created
 * on a persistent GameObject. Request and Post only start a coroutine and return at once; each
 * coroutine polls its WWW every frame, stops after ten seconds of frame time, and reports success
 * or failure with the WWW object through the optional callback.
 */
using System;
using System.Collections;
using EVVANOR;
using UnityEngine;

namespace EVVANOR
{
    public class HttpRequest : MonoBehaviour
    {
        /// <summary>
        /// Set by the static constructor; stays null if creating the component threw.
        /// </summary>
        public static HttpRequest Instance;

        /// <summary>
        /// Runs once before the type is first used; DontDestroyOnLoad keeps the host object and its
        /// running coroutines alive across scene loads.
        /// </summary>
        static HttpRequest()
        {
            try
            {
                var obj = new GameObject("EvvaNor_HttpRequest");
                Instance = obj.AddComponent< HttpRequest >();

                DontDestroyOnLoad(obj);
            }
            catch (UnityException)
            {
                Debug.LogWarning( "It looks like you have the HttpRequestManager on a GameObject in your scene. Please remove the script from your scene.");
            }
        }

                /// <summary>
        /// get请求
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="FinishCallBack"></param>
        public void Request(string URL, Action<bool, WWW> FinishCallBack = null)
        {
            StartCoroutine(RequestCoroutine(URL, FinishCallBack));
        }

        /// <summary>
        /// Post请求
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="postData"></param>
        /// <param name="FinishCallBack"></param>
        public void Post(string URL, WWWForm postData, Action<bool, WWW> FinishCallBack = null)
        {
            StartCoroutine(PostCoroutine(URL, postData, FinishCallBack));
        }


        private IEnumerator RequestCoroutine(string url, Action<bool, WWW> finishCallBack)
        {
            var timer = 0f;
            var error = string.Empty;

            var request = new WWW(url);

            while (true)
            {
                error = request.error;
                // Summing Time.deltaTime makes the limit count frame time: at 60 frames per second
                // it trips after about 600 polls.
                timer += Time.deltaTime;
                // A non-empty error ends the wait at once instead of waiting for isDone.
                if (request.isDone || !string.IsNullOrEmpty(error))
                    break;
                if (timer > 10f)
                {
                    error = "OverTime!";
                    break;
                }

                yield return 0;
            }

            // Success needs both completion and an empty error; after a timeout the callback still
            // gets the unfinished request.
            if (request.isDone && string.IsNullOrEmpty(error))
            {
                if (finishCallBack != null) finishCallBack(true, request);
            }
            else
            {
                if (finishCallBack != null) finishCallBack(false, request);
            }
        }

        private IEnumerator PostCoroutine(string url, WWWForm postData, Action<bool, WWW> finishCallBack)
        {
            if (postData != null)
            {
                var timer = 0f;
                var error = string.Empty;

                var request = new WWW(url, postData);

                while (true)
                {
                    error = request.error;
                    timer += Time.deltaTime;
                    if (request.isDone || !string.IsNullOrEmpty(error))
                        break;
                    if (timer > 10f)
                    {
                        error = "OverTime!";
                        break;
                    }

                    yield return 0;
                }

                if (request.isDone && string.IsNullOrEmpty(error))
                {
                    if (finishCallBack != null) finishCallBack(true, request);
                }
                else
                {
                    if (finishCallBack != null) finishCallBack(false, request);
                }
            }
            else
            {
                // Without a form the callback still comes one frame later, with false and a null
                // request.
                yield return 0;
                if (finishCallBack != null) finishCallBack(false, null);
            }
        }
    }
}
