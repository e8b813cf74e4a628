// Stand-in for the maker's tester back door: it logs the commands it is given.
using UnityEngine;

namespace SelbeRix.Backdoor
{
    public class BackdoorCommand
    {
        public string Command { get; set; }
        public string InputValue { get; set; }
    }

    public static class BackdoorService
    {
        public static void Call(BackdoorCommand command)
        {
            Debug.Log("backdoor: call " + command.Command + " " + command.InputValue);
        }
    }

    public static class Backdoor
    {
        public static void HandleCommand(string command)
        {
            Debug.Log("backdoor: command " + command);
        }
    }
}
