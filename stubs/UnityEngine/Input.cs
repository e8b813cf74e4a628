// Stand-in for UnityEngine.Input and KeyCode: a key is down for the one frame the driver presses it.
namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        S = 115,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => UnityStandIn.Player.PressedKeys.Contains(key);
    }
}
