// Stand-in for UnityEngine.Debug: every message goes to standard error.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
        public static void LogError(object message) => System.Console.Error.WriteLine("Error: " + message);
    }
}
