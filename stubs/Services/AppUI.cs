// Stand-in for the maker's store-rating, web-view, data-consent and support-desk services: they
// log what they are asked; the web-view and data-consent windows show what they are.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SelbeRix.App
{
    public static class RateReview
    {
        public static void RateApp()
        {
            Debug.Log("rate: store rating asked");
        }
    }

    /// <summary>The web-view window (UIPrefabs/GameLoad/UIWebView); the stand-in shows the address
    /// it was given instead of the page.</summary>
    public class WebViewUI : MonoBehaviour
    {
        private static string url;

        [SerializeField] private Text UrlText;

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

        private void OnEnable()
        {
            UrlText.text = url;
        }
    }

    /// <summary>The data-consent window ("Manage my data", UIPrefabs/OprStrpoUI/OprStrpoUI); the
    /// stand-in logs that it was shown.</summary>
    public class OprStrpoUI : MonoBehaviour
    {
        private void OnEnable()
        {
            Debug.Log("consent: manage my data shown");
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
