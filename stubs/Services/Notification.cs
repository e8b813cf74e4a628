// Stand-in for the maker's local-notification SDK: it records and logs the reminders it is given.
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRix.Notification
{
    public enum NotifyRepeatMode
    {
        Custom = 0
    }

    /// <summary>What the notification service asks of the game (NotificationController implements it).</summary>
    public interface ILocalNotifyDelegate
    {
        int LocalNotifyEnabled { get; }
        int[] AllNotifyId { get; }
        void AddAllNotifications();
        void OpenViaNotify(string notifySource, bool isResume);
    }

    public static class LocalNotifyServices
    {
        private static bool registerShown;

        /// <summary>The scheduled reminders by id: "title|message in Dd Hh Mm".</summary>
        public static readonly Dictionary<int, string> Scheduled = new Dictionary<int, string>();

        /// <summary>Clears the game's reminders and, when they are on, asks the game to schedule them again.</summary>
        public static void Init(ILocalNotifyDelegate listener)
        {
            Scheduled.Clear();
            registerShown = false;
            Debug.Log("notify: init, enabled " + listener.LocalNotifyEnabled);
            if (listener.LocalNotifyEnabled > 0)
            {
                listener.AddAllNotifications();
            }
        }

        public static bool IsRegisterLocalRequestShown()
        {
            return registerShown;
        }

        public static void RegisterLocal(System.Action<bool> callback)
        {
            registerShown = true;
            Debug.Log("notify: permission asked");
            callback?.Invoke(true);
        }

        public static void AddNotification(string title, string message, string artimedTitle, string artimedMessage, int id,
            int days, int hours, int minutes, NotifyRepeatMode repeatMode, string source)
        {
            Scheduled[id] = title + "|" + message + " in " + days + "d " + hours + "h " + minutes + "m";
            Debug.Log("notify: add " + id + " " + Scheduled[id]);
        }
    }
}
