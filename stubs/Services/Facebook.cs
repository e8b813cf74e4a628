// Stand-in for the maker's Facebook wrapper: log-in succeeds on the next frame (the login dialog
// answers later), log-out at once; every call is logged.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace SelbeRix.Facebook
{
    public static class FacebookService
    {
        private static bool loggedIn;

        /// <summary>A new session starts logged out.</summary>
        public static void Init(Action onInitComplete, bool logging)
        {
            loggedIn = false;
            Log("init");
            onInitComplete?.Invoke();
        }

        public static void LogIn(FacebookDelegate<ILoginResult> callback, IEnumerable<string> permissions)
        {
            Log("log in");
            new GameObject("FacebookLogin").AddComponent<Answer>().Callback = () =>
            {
                loggedIn = true;
                callback?.Invoke(new LoginResult());
            };
        }

        public static void LogOut(Action callback)
        {
            loggedIn = false;
            Log("log out");
            callback?.Invoke();
        }

        public static bool IsLoggedIn()
        {
            return loggedIn;
        }

        public static bool IsBusying()
        {
            return false;
        }

        private static void Log(string message)
        {
            Debug.Log("facebook: " + message);
        }

        /// <summary>Runs its callback on its first frame, then goes.</summary>
        private sealed class Answer : MonoBehaviour
        {
            public Action Callback;

            private void Update()
            {
                Destroy(gameObject);
                Callback();
            }
        }

        private class LoginResult : ILoginResult
        {
            public override string ToString()
            {
                return "login result {\"status\":\"logged in\"}";
            }
        }
    }
}
