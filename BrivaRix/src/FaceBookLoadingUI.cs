/*
 * Runs the Facebook connect and logout screen. UIInit either shows the logout confirmation for a
 * logged-in user or starts LoginFacebook at once. The login success callback pays a one-time coin
 * reward, refreshes StartUI, closes SettingsUI and this window, and records a completed
 * registration; the failure callback shows the failed panel. Start wires the buttons and creates
 * the loading effect once.
 */
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

public class FaceBookLoadingUI : UIWindowBase
{
    [SerializeField] private GameObject LoadingObj;
    [SerializeField] private GameObject LoadingStopUIObj;
    [SerializeField] private GameObject LoadingOutUIObj;
    [SerializeField] private GameObject LoadingFailedUIObj;
    [SerializeField] private GameObject LogOutVerifyUIObj;
    [SerializeField] private Button OutButton;
    [SerializeField] private Button YesButton;
    [SerializeField] private Button CloseButton;
    [SerializeField] private RectTransform effectPoint;
    GameObject effect= null;
    private FaceBookLoadingUIData currentUiData;
    /// <summary>
    /// Set true in the success callback just before it is read, so the reward check depends only on
    /// HasGetConnectReward.
    /// </summary>
    private bool FBLogin = false;

    void Start()
    {
        if (OutButton != null)
        {
            OutButton.onClick.AddListener(() =>
            {
                MonoSingleton<HiUIManager>.Instance.Close();
            });
        }

        if (YesButton != null)
        {
            YesButton.onClick.AddListener(() =>
            {
                // Logout runs with a callback that refreshes StartUI and SettingsUI; the window is
                // closed right after the call, without waiting for that callback.
                MonoSingleton<GameViewController>.Instance.LogOutFB(()=> {
                    MonoSingleton<GameViewController>.Instance.Refresh("StartUI");
                    MonoSingleton<GameViewController>.Instance.Refresh("SettingsUI");
                });
                MonoSingleton<HiUIManager>.Instance.Close();
            });
        }

        if (CloseButton != null)
        {
            CloseButton.onClick.AddListener(() =>
            {
                MonoSingleton<HiUIManager>.Instance.Close();
            });
        }
        // The effect is created only once per component, under effectPoint, from the pooled
        // prefab.
        if (effect== null && ResourceManager.EffectPool("CommonTipUI_LoaDing_01") != null)
        {
            GameObject temp = ResourceManager.EffectPool("CommonTipUI_LoaDing_01");
            if (temp != null)
            {
                effect = Instantiate(temp, effectPoint);
            }
        }
    }

    /// <summary>
    /// After 0.1 s, starts the login again only if FacebookIsBusing returns true.
    /// </summary>
    public IEnumerator DelayCall()
    {
        yield return new WaitForSeconds(0.1f);
        if (MonoSingleton<GameViewController>.Instance.FacebookIsBusing())
        {
            LoginFacebook();
        }
    }

    public override void UIInit(IUIData UIData)
    {
        currentUiData = (FaceBookLoadingUIData)UIData;
        LoadingObj.SetActive(false);
        LoadingStopUIObj.SetActive(false);
        LogOutVerifyUIObj.SetActive(false);

        if (currentUiData.IsFacebookLoggedIn)
        {
            LoadingObj.SetActive(false);
            LoadingStopUIObj.SetActive(false);
            LogOutVerifyUIObj.SetActive(true);
        }
        else
        {
            LoginFacebook();
        }
    }

    private void LoginFacebook()
    {
        MonoSingleton<GameViewController>.Instance.ConnectFB(() =>
        {
            FBLogin = true;
            LoadingObj.SetActive(false);
            LoadingStopUIObj.SetActive(true);
            LogOutVerifyUIObj.SetActive(false);
            // The coin reward is paid only when the connect reward has not been claimed; its
            // amount is the Coin entry of GetLoginFacebookReward.
            if (!MonoSingleton<GameViewController>.Instance.HasGetConnectReward()&& FBLogin)
            {
                MonoSingleton<GameViewController>.Instance.AddGlod(
                gameObject.transform,
                TopTipsUI.Instance.GoldTransform,
                GTAGoldGetType.FBLiked_AddCoin,
                MonoSingleton<GameViewController>.Instance.GetLoginFacebookReward()[ItemIDType.Coin]
                ,null);
               
            }
            MonoSingleton<GameViewController>.Instance.Refresh("StartUI");
            MonoSingleton<GameViewController>.Instance.Close("SettingsUI");

            MonoSingleton<HiUIManager>.Instance.Close();
            BrivaRix.Analytics.GTAController.GTACompletedRegistration();
        }
        ,()=>
        {
            // On failure the window stays open and shows the failed panel in place of the loading
            // and logout views.
            LoadingObj.SetActive(false);
            LoadingStopUIObj.SetActive(true);
            LoadingOutUIObj.SetActive(false);
            LoadingFailedUIObj.SetActive(true);
            LogOutVerifyUIObj.SetActive(false);
        });
    }
}
