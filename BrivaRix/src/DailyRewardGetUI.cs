/*
 * Shows a claimed daily reward amount. On start it spawns a collect effect at endPosition. OK
 * plays a click, then at 0.75 s destroys the flying coin if one exists, and at 1 s turns on the
 * gold collect effect. Close plays a click and shows SpecialOfferUI. UIInit and UIDataChanged
 * write the reward number into the text.
 */
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

public class DailyRewardGetUI : UIWindowBase
{
    [SerializeField] private Transform endPosition;
    [SerializeField] private GameObject GoldCoinCollectEffect;
    [SerializeField] private Text AwardNumText;
    [SerializeField] private Button OkBtn;
    [SerializeField] private Button CloseBtn;
    [SerializeField] private GameObject FlyCoinController;
    [SerializeField] private GameObject FlyCoinParent;
    private GameObject flyCoin;
    private DailyRewardGetUIData currentUIData;

    private void Start()
    {
        MonoSingleton<GameViewController>.Instance.CreateEffectObject(endPosition,
            "Currency_Collected_01").SetActive(true);
        if (CloseBtn != null)
        {
            CloseBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<GameViewController>.Instance.Show("SpecialOfferUI");
            });
        }

        // With no OK button the method stops here; Close is already wired above.
        if (OkBtn == null)
        {
            return;
        }

        OkBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            // Invoke finds the methods by name string, so renaming DestroyFlyCoin or
            // ShowCollectEffect breaks these calls without a compile error.
            Invoke("DestroyFlyCoin", 0.75f);
            Invoke("ShowCollectEffect", 1f);
        });
    }

    private void ShowCollectEffect()
    {
        GoldCoinCollectEffect.SetActive(true);
    }

    private void DestroyFlyCoin()
    {
        if (flyCoin == null)
        {
            return;
        }
        Destroy(flyCoin.gameObject);
    }

    public override void UIInit(IUIData data)
    {
        // An argument of a different IUIData type throws at this cast, so the check below only
        // catches a null argument.
        DailyRewardGetUIData uiData = (DailyRewardGetUIData) data;
        if (uiData == null)
        {
            Debug.LogError(" DailyRewardGetUIData is Null");
            return;
        }

        // A reward of 0 leaves the text as it was, such as the value set in the prefab.
        if (uiData.RewardNum != 0)
        {
            AwardNumText.text = uiData.RewardNum.ToString();
        }

        currentUIData = uiData;
    }

    public override void UIDataChanged(IUIData data)
    {
        // Updates only the text; currentUIData keeps the value stored by UIInit.
        DailyRewardGetUIData uiData = (DailyRewardGetUIData) data;
        if (uiData.RewardNum != 0)
        {
            AwardNumText.text = uiData.RewardNum.ToString();
        }
    }
}
