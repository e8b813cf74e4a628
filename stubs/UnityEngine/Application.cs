// Stand-in for UnityEngine.Application. The data folder is a setting: the host keeps one between
// runs, a test uses a fresh one.
namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; set; } = System.AppContext.BaseDirectory;
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.AppContext.BaseDirectory, "data");
        public static string version { get; set; } = "1.0.0";

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }
}
