/*
 * MonoSingleton component that keeps a game controller, a message text and a repeat count set by
 * Init, and reacts to app pause, resume and quit on the App Store channel. Init must run first,
 * because the quit and pause handlers read gameController whenever the channel is appStore.
 */
using UnityEngine;
using BrivaRix.Common.ServiceLocator;
using SelbeRix;
using SelbeRix.App;
using SelbeRix.Ads.CP;

public class AppleNotification : MonoSingleton<AppleNotification>
{
    BrivaRix.Common.Interface.IGameController gameController;
    private string message = string.Empty;
    private int repeatTimes = 1;

    public void Init(BrivaRix.Common.Interface.IGameController gameController, string message, int repeatTimes)
    {
        this.gameController = gameController;
        this.message = message;
        this.repeatTimes = repeatTimes;
        NotificationMessage();
    }

    private void NotificationMessage()
    {
        CleanNotification();
        for (int i = 0; i < repeatTimes; i++)
        {
        }
    }

    /// <summary>
    /// On quit the controller's IsNotificationEnable flag picks the path: true runs
    /// NotificationMessage, false runs CleanNotification.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (AppService.DistChannels == SelbeRix.Common.DistChannels.appStore)
        {
            if (gameController.IsNotificationEnable)
            {
                NotificationMessage();
            }
            else
            {
                CleanNotification();
            }
        }
    }

    /// <summary>
    /// Pausing with notifications enabled runs NotificationMessage; resuming always runs
    /// CleanNotification, whatever the flag says.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (AppService.DistChannels == SelbeRix.Common.DistChannels.appStore)
        {
            if (paused)
            {
                if (gameController.IsNotificationEnable)
                {
                    NotificationMessage();
                }
            }
            else
            {
                CleanNotification();
            }
        }
    }

    public void CleanNotification()
    {
        if (AppService.DistChannels == SelbeRix.Common.DistChannels.appStore)
        {
        }
    }
}
