/*
 * Builds local file paths under the app's persistent data folder in "hicp", download URLs on the
 * resource server, and prefab paths for loading ad prefabs. GetFilePath with an empty name yields
 * the folder itself, which AdUnitHandler uses as its base.
 */
using UnityEngine;
using UnityEngine.Networking;


namespace SelbeRix.Ads.CP
{
    public class CPUtil
    {

        private const string RES_SERVER_PATH = "http://cp-res.example";
        public CPUtil()
        {
        }

        public static string GetFilePath(string fileName)
        {
            return string.Format("{0}/hicp/{1}", Application.persistentDataPath, fileName);
        }

        /// <summary>
        /// 获取文件下载url地址
        /// </summary>
        public static string GetFileUrl(string fileName)
        {
            return string.Format("{0}/{1}", RES_SERVER_PATH, fileName);
        }

        /// <summary>
        /// 获取HiCP Prefab路径
        /// </summary>
        public static string GetHiCPPrefabPath(string prefabName)
        {
            return string.Format("Prefabs/Ad/{0}", prefabName);
        }

    }
}
