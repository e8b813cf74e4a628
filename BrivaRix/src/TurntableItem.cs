/*
 * Fills one pooled wheel slice from a TurntableItemData: an icon from ResourceManager's texture
 * pool, and a reward label built from a text template chosen by award type. For Gold awards it
 * also shows a price tag taken from the IAP product that ExtraInfo names. TurntableUI calls Init
 * on each slice it builds and MyDestroy when it rebuilds the wheel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.NorteFen.View;
using SelbeRix.IAP;

public class TurntableItem : MonoBehaviour
{
    [SerializeField]
    private TurntableItemData turntableItemData;        //转盘数据
    [SerializeField]
    private Image itemIcon;                             //图片
    [SerializeField]
    private GameObject costPoint;                       //消耗点
    [SerializeField]
    private Text costPriceText;                         //消耗文本
    [SerializeField]
    private Text rewardText;                            //奖励文本
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="turntableItemData"></param>
    public void Init(TurntableItemData turntableItemData)
    {
        // Reset first because pooled slices are reused; only the Gold case turns the price tag
        // back on.
        costPoint.gameObject.SetAct(false);
        this.turntableItemData = turntableItemData;
        if (ResourceManager.TexturePool(turntableItemData.IconKey) != null)
        {
            itemIcon.gameObject.SetAct(true);
            itemIcon.sprite = ResourceManager.TexturePool(turntableItemData.IconKey);
            itemIcon.SetNativeSize();
        }
        else
        {
            itemIcon.gameObject.SetAct(false);
        }

        string key = string.Empty;
        string value = turntableItemData.AwardCount.ToString();
        switch (turntableItemData.TurntableAwardType)
        {
            case TurntableAwardType.Gold:
                key = "Turntable_RewardGold";
                costPoint.gameObject.SetAct(true);
                IAPInfoResource resource = GameViewController.Instance.GetIAPInfo(turntableItemData.ExtraInfo);
                if (resource != null)
                {
                    // The second underscore-separated piece of the product's var_name replaces the
                    // award count in the label, and the product's localized price goes on the tag.
                    string[] nameParts = resource.var_name.Split('_');
                    costPriceText.text = resource.localized_price;
                    value = nameParts[1];
                }
                break;
            case TurntableAwardType.Item:
                if (turntableItemData.ItemIDType == Common.BillingItemIDCode.GOLD_COINS)
                {
                    key = "Turntable_RewardGold";
                }
                else
                {
                    key = "Turntable_RewardItem";
                }
                break;
            case TurntableAwardType.RV:
                key = "Turntable_RV_RewardItem";
                break;
        }

        // An award type outside the switch leaves the key empty, so the label keeps whatever text
        // it had; otherwise {0} in the template is filled with value.
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            rewardText.text = string.Format(ResourceManager.TextDataPool[key].Value, value);
        }
    }

    public void MyDestroy()                                                     //被销毁
    {
        // Returns the object to the pool rather than destroying it, which is why Init has to reset
        // every part it touches.
        GameObjectPoolManager.Recycle(gameObject);
    }
}
