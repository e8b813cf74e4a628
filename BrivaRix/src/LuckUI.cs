using DG.Tweening;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using SelbeRix.Ads.CP;
#if UNITY_EDITOR
using Object = System.Object;
#endif

public class LuckUI : UIWindowBase
{
    #region UI

    [SerializeField]
    Text AwardNumText;     // 奖励数量
    [SerializeField]
    Text DexcribeText;     // 描述文本

    [SerializeField]
    Button OkBtn;          // 确认按钮
    [SerializeField]
    Button CloseBtn;       // 关闭按钮
    #endregion

    #region private
    private LuckUIData currentUIData;
    #endregion

    private void Start()
    {
        if (CloseBtn != null)
        {
            CloseBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<HiUIManager>.Instance.Close();
            });
        }

        if (OkBtn != null)
        {
            OkBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            });
        }
    }
    #region public
    public override void UIInit(IUIData data)
    {
        LuckUIData luckUIData = (LuckUIData)data;
        if (luckUIData == null)
        {
            Debug.LogError(" LuckUIData is Null");
            return;
        }
        if (luckUIData.AwardNum != 0)
        {
            AwardNumText.text = luckUIData.AwardNum.ToString();
            DexcribeText.text = string.Format("Here are {0} coins!\nEnjoy your play!", luckUIData.AwardNum);
        }
        currentUIData = luckUIData;
    }

    public override void UIDataChanged(IUIData data)
    {
        LuckUIData luckUIData = (LuckUIData)data;
        if (luckUIData.AwardNum != 0)
        {
            AwardNumText.text = luckUIData.AwardNum.ToString();
            DexcribeText.text = string.Format("Here are {0} coins!\nEnjoy your play!", luckUIData.AwardNum);
        }
    }
    #endregion
}
