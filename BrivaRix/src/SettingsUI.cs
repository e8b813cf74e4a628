/*
 * Runs the settings window. Start wires every button listener once. UIInit and UIDataChanged copy
 * the toggle states from SettingsUIData into paired on/off buttons and images, and exactly one of
 * each pair is shown. The panel slides in from startPostion while canvas groups fade in, and
 * reverses on close. ShowBanner resizes BannerMovePanel's offsets around the banner and safe area.
 * Closed restores the hidden start state, so the next open animates from the same place.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using BrivaRix.NorteFen.View;
using Screen = UnityEngine.Screen;
using SelbeRix.App;
using SelbeRix.Framework.Rest;
using BrivaRix.Analytics;
using SelbeRix.Ads.CP;

public class SettingsUI : UIWindowBase
{

    #region
    [SerializeField] private Button MaskBtn;
    [SerializeField] private Button HomeBtn;
    [SerializeField] private Button EmailUSBtn;
    [SerializeField] private Button RateBtn;
    [SerializeField] private Button HelpBtn;
    [SerializeField] private Button FacebookBtn;
    [SerializeField] private Button RestoreBtn;
    [SerializeField] private Button SoundMuteBtn;
    [SerializeField] private Button SoundOpenBtn;
    [SerializeField] private Image SbgOnImg;
    [SerializeField] private Image SbgOffImg;
    [SerializeField] private Button MusicMuteBtn;
    [SerializeField] private Button MusicOpenBtn;
    [SerializeField] private Image MbgOnImg;
    [SerializeField] private Image MbgOffImg;
    [SerializeField] private Button NotificationOpenBtn;
    [SerializeField] private Image NbgOnImg;
    [SerializeField] private Image NbgOffImg;
    [SerializeField] private Button NotificationCloseBtn;
    [SerializeField] private Button PrivacyPolicyBtn;
    [SerializeField] private Button ManageMyDataBtn;

    [SerializeField] private Text VersionText;


    [SerializeField] private Text SetupText;
    [SerializeField] private Text ShopText;
    [SerializeField] private Text ContactUsText;
    [SerializeField] private Text RateText;
    [SerializeField] private Text HelpText;
    [SerializeField] private Text FaceBookLoginText;
    [SerializeField] private Text FaceBookLogOutText;
    [SerializeField] private Text RestoreText;
    [SerializeField] private Text SoundText;
    [SerializeField] private Text MusicText;
    [SerializeField] private Text NotificationText;



    [SerializeField] private GameObject MusicObj;
    [SerializeField] private RectTransform NotificationObj;
    [SerializeField] private Button BackDoorBtn;

    [SerializeField]
    private float ShowUITime = 0.8f;
    private SettingsUIData currentUIData;

    [SerializeField]
    private GameObject bottomObj;
    [SerializeField]
    private GameObject BannerMovePanel;
    [SerializeField]
    private GameObject ControlPosObj;
    /// <summary>
    /// Off-screen start, 700 units to the left. The show animation moves from here to zero and the
    /// close animation moves back here.
    /// </summary>
    private Vector3 startPostion = new Vector3(-700, 0, 0);
    /// <summary>
    /// Ratio of a 1334-unit reference height to the screen's pixel height, read at each use. On a
    /// 2668-pixel screen this is 0.5.
    /// </summary>
    private float screenAdaptValue => 1334f / Screen.height;
    /// <summary>
    /// Taken from ControlPosObj in Start; the show and close fades and Closed all depend on it.
    /// </summary>
    private CanvasGroup canvasGroup;


    /// <summary>
    /// Counts taps on BackDoorBtn. It restarts after reaching 30 and whenever the window closes, so
    /// taps do not carry over between openings.
    /// </summary>
    private int backDoorTapCount = 0;
    #endregion


    private void Start()
    {
        canvasGroup = ControlPosObj.GetComponent<CanvasGroup>();
        // The panel starts invisible until ShowUIAnimation fades it in.
        canvasGroup.alpha = 0;

        BackDoorBtn.onClick.AddListener(() =>
        {
            backDoorTapCount++;
            // The 30th tap opens the panel and the count restarts at zero, so the 60th opens it
            // again.
            if (backDoorTapCount >= 30)
            {
                ShowBackDoor();
                backDoorTapCount = 0;
            }
        });

        // The optional buttons are null-checked, but the music, sound and notification buttons
        // below are not, so those must be assigned in the inspector.
        if (MaskBtn != null)
        MaskBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            StartCoroutine(CloseUIAnimation());
        });

        if (PrivacyPolicyBtn != null)
        PrivacyPolicyBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            // The URL comes from stored app parameters, with an empty string when the key is
            // absent, and is written to the static field before the web view window is shown.
            WebViewUI.Url = SelbeRix.Utils.DataStorage.GetString(AppService.CATEG_APPPARAMS, "gdpr_privacy_url",string.Empty);
            MonoSingleton<GameViewController>.Instance.Show("UIWebView");
        });

        if (ManageMyDataBtn != null)
        ManageMyDataBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            MonoSingleton<GameViewController>.Instance.Show("OprStrpoUI");
        });

        if (HomeBtn != null)
        HomeBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            MonoSingleton<GameViewController>.Instance.Show("StartUI");
            MonoSingleton<GameViewController>.Instance.ExitGamePlay();
        });
        if (RateBtn != null)
        RateBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            MonoSingleton<GameViewController>.Instance.GotoRate();
        });
        if (HelpBtn != null)
        HelpBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
        });

        if (FacebookBtn != null)
        FacebookBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            MonoSingleton<GameViewController>.Instance.Show("FaceBookLoadingUI");
        });

        if (EmailUSBtn != null)
        EmailUSBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            MonoSingleton<GameViewController>.Instance.ContactUs();
        });

        if (RestoreBtn != null)
        RestoreBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            MonoSingleton<GameViewController>.Instance.Show("WaitUI");
        });
        // The mute button is visible only while music is off (see SetMusic), so pressing it turns
        // music on and swaps in the open button. The sound and notification pairs work the same
        // way.
        MusicMuteBtn.onClick.AddListener(() =>
        {
            MonoSingleton<GameViewController>.Instance.SetMusicEnable(true);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            this.SetMusic(true);
        });
        MusicOpenBtn.onClick.AddListener(() =>
        {
            MonoSingleton<GameViewController>.Instance.SetMusicEnable(false);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            this.SetMusic(false);
        });
        SoundMuteBtn.onClick.AddListener(() =>
        {
            MonoSingleton<GameViewController>.Instance.SetSoundEnable(true);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            this.SetSound(true);
        });
        SoundOpenBtn.onClick.AddListener(() =>
        {
            MonoSingleton<GameViewController>.Instance.SetSoundEnable(false);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            this.SetSound(false);
        });

        NotificationCloseBtn.onClick.AddListener(() =>
        {
            MonoSingleton<GameViewController>.Instance.SetNotificationEnable(true);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            this.SetNotification(true);
            GTAController.GTACloseNotificationEvent();
        });

        NotificationOpenBtn.onClick.AddListener(() =>
        {
            MonoSingleton<GameViewController>.Instance.SetNotificationEnable(false);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            this.SetNotification(false);
        });

    }


    public override void UIInit(IUIData UIData)
    {
        // Resetting the panel here clears any banner layout left from a previous opening.
        this.BannerMovePanel.transform.localPosition = Vector3.zero;

        // A direct cast, so data of another type throws InvalidCastException.
        SettingsUIData data = (SettingsUIData)UIData;

        if (data.Version != null)
        {
            VersionText.text = data.Version.ToString();
        }
        currentUIData = data;

        this.SetMusic(currentUIData.IsMusicEnable);
        this.SetSound(currentUIData.IsSoundEnable);
        this.SetNotification(currentUIData.IsNotificationEnable);
        // When the music row is hidden, the notification row takes the music row's x position and
        // keeps its own y, so no gap is left.
        if (data.ShowMusicSetting == true)
            MusicObj.SetActive(true);
        else
        {
            MusicObj.SetActive(false);
            NotificationObj.anchoredPosition = new Vector2((MusicObj.transform as RectTransform).anchoredPosition.x, NotificationObj.anchoredPosition.y);
        }
        this.SetFaceBookBtn(data.IsFacebookLoggedIn);
        // The slide-in runs on every UIInit, starting from startPostion.
        StartCoroutine(ShowUIAnimation());
    }

    public override void UIDataChanged(IUIData UIData)
    {
        // Syncs the same toggles and texts as UIInit, but does not move the panel, rerun the
        // animation or re-evaluate MusicObj visibility.
        SettingsUIData data = (SettingsUIData)UIData;
        this.SetMusic(data.IsMusicEnable);
        this.SetSound(data.IsSoundEnable);
        this.SetNotification(data.IsNotificationEnable);

        if (data.Version != null)
        {
            VersionText.text = data.Version.ToString();
        }
        this.SetFaceBookBtn(data.IsFacebookLoggedIn);

        currentUIData = data;
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        // Screen.safeArea.yMin is the bottom inset in pixels. With a real banner it is used as is;
        // otherwise it is scaled by screenAdaptValue. For example, an inset of 68 on a 2668-pixel
        // screen with no banner gives 68 × 0.5 = 34.
        float yOffset = (bannerHeight > 0.01f ? 1 : this.screenAdaptValue) * Screen.safeArea.yMin;

        RectTransform rect = this.BannerMovePanel.GetComponent<RectTransform>();
        switch (bannerType)
        {
            case BannerType.Bottom:
                // Bottom banner: the rect is anchored at the bottom edge, and its top edge moves
                // down by bannerHeight + yOffset. With a banner of 100 and yOffset 34, offsetMax
                // becomes (0, -134); its x copies offsetMin.x, which was just set to 0.
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = new Vector2(rect.offsetMin.x, -bannerHeight - yOffset);
                break;
            case BannerType.Top:
                // Top banner: the top edge moves down by yOffset and the bottom edge moves up by
                // bannerHeight. Other banner types leave the rect unchanged.
                rect.offsetMax = new Vector2(0, 0 - yOffset);
                rect.offsetMin = new Vector2(rect.offsetMin.x, bannerHeight);
                break;
        }
    }

    public override void Closed()
    {
        // Restores the hidden start state, so the next ShowUIAnimation begins off-screen and
        // transparent.
        ControlPosObj.transform.localPosition = startPostion;
        this.canvasGroup.alpha = 0;
        this.backDoorTapCount = 0;
    }

    /// <summary>
    /// Exactly one of each pair is active: the open button and on image when isOpen is true, the
    /// mute button and off image otherwise. Missing references are skipped.
    /// </summary>
    private void SetMusic(bool isOpen)
    {
        if (MusicMuteBtn != null)
            MusicMuteBtn.gameObject.SetActive(!isOpen);
        if (MusicOpenBtn != null)
            MusicOpenBtn.gameObject.SetActive(isOpen);
        if (MbgOffImg != null)
            MbgOffImg.gameObject.SetActive(!isOpen);
        if (MbgOnImg != null)
            MbgOnImg.gameObject.SetActive(isOpen);
    }

    private void SetSound(bool isOpen)
    {
        if (SoundMuteBtn != null)
            SoundMuteBtn.gameObject.SetActive(!isOpen);

        if (SoundOpenBtn != null)
            SoundOpenBtn.gameObject.SetActive(isOpen);

        if (SbgOffImg != null)
            SbgOffImg.gameObject.SetActive(!isOpen);

        if (SbgOnImg != null)
            SbgOnImg.gameObject.SetActive(isOpen);
    }

    private void SetNotification(bool isOpen)
    {
        if (NotificationCloseBtn != null)
            NotificationCloseBtn.gameObject.SetActive(!isOpen);

        if (NotificationOpenBtn != null)
            NotificationOpenBtn.gameObject.SetActive(isOpen);

        if (NbgOffImg != null)
            NbgOffImg.gameObject.SetActive(!isOpen);

        if (NbgOnImg != null)
            NbgOnImg.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// The login text is shown when not connected and the logout text when connected.
    /// </summary>
    private void SetFaceBookBtn(bool isFBConnected)
    {
        if (FaceBookLoginText != null)
            FaceBookLoginText.gameObject.SetActive(!isFBConnected);
        if (FaceBookLogOutText != null)
            FaceBookLogOutText.gameObject.SetActive(isFBConnected);
    }

    private IEnumerator ShowUIAnimation()
    {
        // Waiting one frame lets Start, which assigns canvasGroup, run first when the window was
        // created in the same frame as UIInit.
        yield return null;
        ControlPosObj.transform.localPosition = this.startPostion;
        canvasGroup.alpha = 0;

        // The three tweens start together and are not awaited: a slide of ShowUITime (0.8 s by
        // default), a mask fade of 0.33 s and a panel fade of 0.8 s. MaskBtn must carry a
        // CanvasGroup.
        ControlPosObj.transform.DOLocalMove(Vector3.zero, ShowUITime);
        MaskBtn.gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.33f);
        canvasGroup.DOFade(1, 0.8f);
    }

    private IEnumerator CloseUIAnimation()
    {
        ControlPosObj.transform.DOLocalMove(this.startPostion, 0.33f);
        canvasGroup.DOFade(0, 0.33f);
        MaskBtn.gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.33f);
        // The window closes after 0.25 s, before the 0.33 s tweens end; Closed then snaps the
        // position and alpha back.
        yield return new WaitForSeconds(0.25f);
        MonoSingleton<HiUIManager>.Instance.Close();
    }

    private void ShowBackDoor()
    {
        // Each call loads and instantiates a new copy of the prefab from Resources. The copy goes
        // under this window's parent with its local transform reset.
        GameObject backDoorUI = Instantiate(Resources.Load<GameObject>("UIPrefabs/BackDoorUI/BackDoorUI"));
        backDoorUI.transform.parent = base.transform.parent.transform;
        backDoorUI.transform.localPosition = Vector3.zero;
        backDoorUI.transform.localRotation = Quaternion.identity;
        backDoorUI.transform.localScale = Vector3.one;
        backDoorUI.GetComponent<Canvas>().overrideSorting = true;
        // Sorting one above MaxSortingOrder draws it over this window; the prefab must have a
        // Canvas component.
        backDoorUI.GetComponent<Canvas>().sortingOrder = MaxSortingOrder + 1;
    }

}
