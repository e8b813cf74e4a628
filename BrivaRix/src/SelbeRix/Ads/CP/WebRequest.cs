/*
 * Coroutine helpers that send HTTP requests with UnityWebRequest. Callers run them as coroutines,
 * and each request is disposed when its coroutine ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace SelbeRix.Ads.CP
{
    public class WebRequest
    {
        public static IEnumerator Post(string url, string paramjson, Action<UnityWebRequest> action = null)
        {
            WWWForm form = new WWWForm();
            form.AddField("input", paramjson);

            using UnityWebRequest request = UnityWebRequest.Post(url, paramjson);
            byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(paramjson);
            // The raw UTF-8 body replaces the default upload handler, so the JSON goes out with
            // content type application/json.
            UploadHandlerRaw upHandler = new UploadHandlerRaw(bodyRaw);
            upHandler.contentType = "application/json";
            request.uploadHandler = upHandler;
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
            }
            else
            {
                // The callback runs only on success and must read the response before returning,
                // since the request is disposed afterwards.
                action?.Invoke(request);
            }
        }

        public static IEnumerator Get(string url, Action action = null)
        {
            using UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();

            // Only network errors are filtered here, so an HTTP error status still invokes the
            // callback, which receives no request.
            if (!request.isNetworkError)
            {
                action?.Invoke();
            }
        }
    }
}
