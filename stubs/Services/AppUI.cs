// Stand-in for the maker's store-rating, web-view and support-desk services: they log what they are asked.
using System;
using UnityEngine;

namespace SelbeRix.App
{
    public static class RateReview
    {
        public static void RateApp()
        {
            Debug.Log("rate: store rating asked");
        }
    }

    public static class WebViewUI
    {
        private static string url;

        /// <summary>The page the web-view window opens next.</summary>
        public static string Url
        {
            get { return url; }
            set
            {
                url = value;
                Debug.Log("webview: url " + value);
            }
        }
    }
}

namespace SelbeRix.WebView
{
    public static class SupportService
    {
        public static void ShowSupport(Action callback)
        {
            Debug.Log("support: support desk shown");
            callback?.Invoke();
        }
    }
}
