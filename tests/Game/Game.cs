using System.Linq;
using System.Reflection;
using BrivaRix.NorteFen;
using UnityStandIn;
using Xunit;

namespace BrivaRix.Tests
{
    /// <summary>Boots the game as the host does, on the game's Resources and a data folder.</summary>
    public static class Game
    {
        /// <summary>Boots on a fresh data folder (a new user) and returns that folder.</summary>
        public static string Boot()
        {
            string data = TestEnv.NewFolder();
            Boot(data);
            return data;
        }

        /// <summary>Boots again on a kept data folder, as a second run of the host.</summary>
        public static void Boot(string data)
        {
            // Each launch is a new process: the game's plain singletons start empty again.
            foreach (System.Type t in typeof(GameLauncher).Assembly.GetTypes())
            {
                if (t.BaseType is { IsGenericType: true } b && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                {
                    b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
            Driver.Boot(new[] { TestEnv.GameResources }, data, typeof(GameLauncher));
        }

        /// <summary>The text shown at the element whose path ends with the given path.</summary>
        public static string Text(string path)
        {
            string line = Driver.Screen().Split('\n').SingleOrDefault(l => l.StartsWith("text ") && l.Contains("/" + path + " = "));
            Assert.True(line != null, "no text at " + path + " on\n" + Driver.Screen());
            return line.Substring(line.IndexOf(" = ") + 3).Trim('"');
        }

        public static bool Shows(string path) => Driver.Screen().Split('\n').Any(l => l.Contains("/" + path + " ") || l.EndsWith("/" + path));

        /// <summary>No exception was thrown by the game since the boot.</summary>
        public static void NoErrors() => Assert.True(Player.Errors.Count == 0, string.Join("\n", Player.Errors));
    }
}
