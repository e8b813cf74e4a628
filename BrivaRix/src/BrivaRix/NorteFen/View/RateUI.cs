using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.NorteFen.View
{
    /// <summary>
    /// The rate prompt: offers RewardGoldNum coins for rating. Rate opens the store page, pays
    /// the coins to the top bar and closes; Close just closes.
    /// </summary>
    public class RateUI : UIWindowBase
    {
        [SerializeField] private Text RewardText;
        [SerializeField] private Button RateBtn;
        [SerializeField] private Button CloseBtn;
        [SerializeField] private Transform goldFlyStartPoint;

        private RateUIData data;

        private void Start()
        {
            RateBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.GotoRate();
                // GTAGoldGetType has no rating member; the rating coins are booked as
                // FBLiked_AddCoin.
                GameViewController.Instance.AddGlod(goldFlyStartPoint, TopTipsUI.Instance.GoldTransform,
                    GTAGoldGetType.FBLiked_AddCoin, data.RewardGoldNum);
                GameViewController.Instance.Close("RateUI");
            });
            CloseBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Close("RateUI");
            });
        }

        public override void UIInit(IUIData uiData)
        {
            data = (RateUIData)uiData;
            RewardText.text = string.Format(ResourceManager.TextDataPool["RateUI_RewardText"].Value, data.RewardGoldNum);
        }
    }
}
