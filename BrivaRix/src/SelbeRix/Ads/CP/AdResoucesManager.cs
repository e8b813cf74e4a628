using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRix.Ads.CP {

	public class AdResoucesManager 
	{
		static Dictionary<string, object> hiCPAdResoucesPool = new Dictionary<string, object>();

		/// <summary>
		/// Results loaded without error are cached by full file URL for the process lifetime; a
		/// cache hit calls back synchronously without yielding.
		/// </summary>
		public static IEnumerator Load(string path, System.Action<object> callback = null)
		{
			path = "file:///" + path;
			if (hiCPAdResoucesPool.ContainsKey(path))
			{
				callback?.Invoke(hiCPAdResoucesPool[path]);
			}
			else
			{
				using WWW www = new WWW(path);
				yield return www;
				if (www.isDone)
				{
					if (string.IsNullOrEmpty(www.error) && !hiCPAdResoucesPool.ContainsKey(path))
					{
						hiCPAdResoucesPool.Add(path,www.texture);
					}
					callback?.Invoke(hiCPAdResoucesPool.ContainsKey(path) ? hiCPAdResoucesPool[path] : www.texture);
				}
			}
			
		}

		public static IEnumerator LoadText(string path, System.Action<string> callback = null)
		{
			path = "file:///" + path;
			using WWW www = new WWW(path);
			yield return www;
			// On error no callback runs at all.
			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				callback?.Invoke(www.text);
			}
		}

		public static GameObject LoadResource(string path)
		{
			return Resources.Load(path) as GameObject;
		}
	}
}
