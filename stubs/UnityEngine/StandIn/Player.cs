// Stand-in for the Unity player loop: boots a fresh world and runs frames on a simulated clock.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityStandIn
{
    public static class Player
    {
        /// <summary>Keys down in the coming frame (Input.GetKeyDown reads them); cleared after each frame.</summary>
        internal static readonly HashSet<KeyCode> PressedKeys = new HashSet<KeyCode>();

        /// <summary>Every exception a message, coroutine or tap threw (also logged to standard error).</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Raised by Boot after the world is reset (stand-ins clear their own state here).</summary>
        public static event Action Booting;

        /// <summary>Extra "still busy" checks (e.g. running tweens) that Driver waits for after a command.</summary>
        internal static readonly List<Func<bool>> Busy = new List<Func<bool>>();

        /// <summary>Resets the world: every object destroyed, clocks at 0, the Resources folders
        /// set, and PlayerPrefs read again from the data folder.</summary>
        internal static void Boot(IEnumerable<string> resourceRoots, string dataFolder)
        {
            var roots = new List<string>(resourceRoots);
            World.Reset();
            Time.frameCount = 0;
            PressedKeys.Clear();
            Errors.Clear();
            Resources.Roots.Clear();
            Resources.Roots.AddRange(roots);
            Resources.Unload();
            Directory.CreateDirectory(dataFolder);
            Application.persistentDataPath = dataFolder;
            System.Net.WebRequest.DefaultWebProxy = new WebHosts.MapProxy();
            PlayerPrefs.Unload();
            Booting?.Invoke();
        }

        /// <summary>One frame of 1/30 s: Start, Update, coroutines, Invoke, LateUpdate,
        /// end-of-frame coroutines, then the objects destroyed during the frame go.</summary>
        internal static void Step()
        {
            Time.frameCount++;
            World.Clock += Time.deltaTime;
            World.RunStarts();
            World.RunMessage("Update");
            World.RunCoroutines(false);
            World.RunInvokes();
            World.RunMessage("LateUpdate");
            World.RunCoroutines(true);
            World.RunDestroys();
            PressedKeys.Clear();
        }

        internal static void RunSeconds(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += Time.FrameLength) Step();
        }

        /// <summary>True while something is still due: timed or custom coroutine waits, Invoke,
        /// delayed Destroy, or a Busy check.</summary>
        internal static bool Pending => World.Pending || Busy.Exists(b => b());

        /// <summary>True while a coroutine waits on a web request (or another custom wait).</summary>
        internal static bool WaitingOnRequest => World.WaitingOnCustom;

        /// <summary>The application gains or loses focus (mobile: comes back or goes to background).</summary>
        internal static void Focus(bool focus)
        {
            World.Broadcast("OnApplicationFocus", focus);
            World.Broadcast("OnApplicationPause", !focus);
        }

        /// <summary>OnApplicationQuit to every behaviour, then PlayerPrefs are written.</summary>
        internal static void Quit()
        {
            World.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
