/*
 * Lazily provides a component of type T. Instance first searches the scene, and only when none is
 * found creates a GameObject named "_" plus the type name, such as "_Player", and keeps it across
 * scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelbeRix.Ads.CP
{
    public abstract class MonoSingleton<T> : MonoBehaviour
                          where T : MonoSingleton<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(T)) as T;
                    if (instance == null)
                    {
                        instance = new GameObject("_" + typeof(T).Name).AddComponent<T>();
                        // Only a created instance is marked DontDestroyOnLoad; one found in the
                        // scene keeps its scene lifetime.
                        DontDestroyOnLoad(instance);
                    }
                }
                return instance;
            }
        }

        private void OnApplicationQuit()
        {
            if (instance != null)
            {
                instance = null;
            }
        }

        /// <summary>
        /// OnCreate runs on every call, so calling CreateInstance twice runs it twice.
        /// </summary>
        public static T CreateInstance()
        {
            if (Instance != null)
            {
                Instance.OnCreate();
            }
            return Instance;
        }

        protected virtual void OnCreate()
        {

        }
    }
}
