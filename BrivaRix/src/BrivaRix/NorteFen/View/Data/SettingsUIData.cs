/*
 * Settings window state. ShowMusicSetting defaults to true; every other member is false or null
 * until assigned.
 */
namespace BrivaRix.NorteFen.View.Data
{
    public class SettingsUIData : IUIData
    {
        public string FaceBookUrl;
        public bool IsMusicEnable;
        public bool IsSoundEnable;
        public bool IsNotificationEnable;
        public string Version;

        public bool ShowMusicSetting = true;

        public bool IsFacebookLoggedIn;
    }
}
