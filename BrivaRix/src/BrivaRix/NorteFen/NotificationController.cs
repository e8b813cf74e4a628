/*
 * Schedules a run of local reminders that all share one title and message picked at random from a
 * configured list. Init loads the message, builds the notification ids and then registers with the
 * local notification service. On the Amazon Kindle channel it hands the message to the
 * AppleNotification singleton instead. The delegate members expose the ids and the enabled flag,
 * which lives in PlayerPrefs under NotifyEnabled, and switching notifications on reschedules them
 * all through AddAllNotifications.
 */
using System;
using System.Collections.Generic;
using BrivaRix.Analytics;
using SelbeRix.App;
using SelbeRix.Notification;
using SelbeRix.Utils;
using UnityEngine;
using SelbeRix.Ads.CP;

namespace BrivaRix.NorteFen {
    class NotificationController : ILocalNotifyDelegate {
        private int[] m_notifyIds;
        private BrivaRix.Common.Interface.IGameController gameController;
        private int startId = 1000;
        private string notificationTitle = string.Empty;
        private string notificationMessage = string.Empty;
        private int notificationNumbers = 5;
        private string notificationTime = "19:00";


        public bool IsEnable {
            get {
                // A missing key is written as 1, so notifications count as enabled until turned
                // off, and even reading this property can save to PlayerPrefs.
                if (!PlayerPrefs.HasKey("NotifyEnabled")) {
                    PlayerPrefs.SetInt("NotifyEnabled", 1);
                }
                return Convert.ToBoolean(PlayerPrefs.GetInt("NotifyEnabled"));
            }
            set {
                if (value) {
                    AddAllNotifications();
                } else {
                    // Turning off clears scheduled reminders only on the Amazon Kindle channel;
                    // elsewhere only the stored flag changes.
                    if (AppService.DistChannels == SelbeRix.Common.DistChannels.Amazon_Kindle)
                        MonoSingleton<AppleNotification>.Instance.CleanNotification();
                }
                PlayerPrefs.SetInt("NotifyEnabled", Convert.ToInt32(value));
            }
        }

        public void Init(BrivaRix.Common.Interface.IGameController gameController) {
            this.gameController = gameController;
            SetPushMessage();
            // The ids must exist before AddAllNotifications runs, since it indexes m_notifyIds by
            // position.
            InitIDs();
            if (AppService.DistChannels != SelbeRix.Common.DistChannels.Amazon_Kindle) {
                LocalNotifyServices.Init(this);
                if (!LocalNotifyServices.IsRegisterLocalRequestShown())
                {
                    LocalNotifyServices.RegisterLocal(null);
                }
            } else {
                MonoSingleton<AppleNotification>.Instance.Init(gameController, notificationMessage, notificationNumbers);
            }
        }

        private void InitIDs() {
            List<int> idList = new List<int>();
            for (int i = 0; i < notificationNumbers; i++) {
                // With startId 1000 and five notifications the ids are 1001 to 1005.
                idList.Add(startId + i + 1);
            }
            m_notifyIds = idList.ToArray();
        }

        private void SetPushMessage() {
            List<PushMessage> pushMessageList = new List<PushMessage>();
            string pushMessageStr = DataStorage.GetString(AppService.CATEG_APPPARAMS, "BrivaRix_PushWordList", string.Empty);
            if (!string.IsNullOrEmpty(pushMessageStr)) {
                // Entries are separated by '#' and each must read title|message; entries without
                // '|' are dropped, and text after a second '|' is ignored.
                string[] pushMessageStrList = pushMessageStr.Split('#');
                for (int i = 0 ; i < pushMessageStrList.Length ; i++) {
                    if (!string.IsNullOrEmpty(pushMessageStrList[i]) && pushMessageStrList[i].Contains("|")) {
                        pushMessageList.Add(new PushMessage { Title = pushMessageStrList[i].Split('|')[0], Message = pushMessageStrList[i].Split('|')[1], });
                    }
                }
            } else {
                // With no configured messages the list stays empty, and the title and message stay
                // empty.
                Debug.LogError("请配置推送信息！");
            }
            if (pushMessageList.Count == 0) {
                return;
            }
            // The int overload of Random.Range excludes its upper bound, so any index from 0 to
            // Count-1 can be chosen.
            PushMessage pushMessage = pushMessageList[UnityEngine.Random.Range(0, pushMessageList.Count)];
            notificationTitle = pushMessage.Title;
            notificationMessage = pushMessage.Message;
        }

        #region 实现接口回调方法
        public int LocalNotifyEnabled {
            get { return Convert.ToInt32(IsEnable); }
        }

        public int[] AllNotifyId {
            get { return m_notifyIds; }
        }

        public void AddAllNotifications() {
            int notificationNumbers = this.notificationNumbers;
            // notificationTime is read as hour:minute, so "19:00" gives 19 and 0.
            string[] notificationTimes = notificationTime.Trim().Split(':');
            int lastHour = int.Parse(notificationTimes[0]);
            int lastMinute = int.Parse(notificationTimes[1]);

            string title = notificationTitle;
            string message = notificationMessage;

            string artimedTitle = notificationTitle;
            string artimedMessage = notificationMessage;

            int totalDay = 0;
            for (int i = 0; i < notificationNumbers; i++) {
                // The offset grows by i+1 each round, so the five reminders fall 1, 3, 6, 10 and
                // 15 days after today, each at the set time.
                totalDay += i + 1;
                DateTime nowDateTime = System.DateTime.Now;
                DateTime artimeDate = new DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day, lastHour, lastMinute, 0).AddDays(totalDay);
                // Only the days, hours and minutes of the span are passed on, so seconds are
                // dropped; at exactly 20:30 the first reminder is 0 days, 22 hours and 30 minutes
                // away.
                TimeSpan artimeSpan = artimeDate - DateTime.Now;
                LocalNotifyServices.AddNotification(title, message, artimedTitle, artimedMessage, m_notifyIds[i], artimeSpan.Days, artimeSpan.Hours, artimeSpan.Minutes, NotifyRepeatMode.Custom, m_notifyIds[i].ToString());
            }
        }

        public void OpenViaNotify(string notifySource, bool isResume) {
            // Only opens that carry a non-empty source are reported to analytics.
            if (!string.IsNullOrEmpty(notifySource)) {
                GTAController.GTAOpenAppOpenByNotificationEvent(string.Empty, notifySource);
            }
        }
        #endregion
    }

    public class PushMessage {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
