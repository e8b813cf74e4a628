/*
 * Top bar used on the start, pack and level screens. It shows the gold count and the current level
 * and holds settings, map, home, shop and recommend buttons. InitUI takes the screen type and
 * picks which parts are visible, also based on the controller's game UI flow. It then writes the
 * level and gold read from GameViewController and applies the safe area. Every click handler
 * registered in Start checks isShiledButton first; ShiledButtonClick sets it, so callers can block
 * the bar. The gold text animates by re-reading its own text, so it must always hold a plain
 * integer.
 */
using System.Collections;
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.UIFramework;
using SelbeRix.App;
using UnityEngine;
using UnityEngine.UI;
using System;
using BrivaRix.NorteFen.View;

public class TopTipsUI : MonoBehaviour
{
    /// <summary>
    /// Chosen by the caller of InitUI. LevelUI also makes the map and home buttons leave gameplay
    /// before switching screens.
    /// </summary>
    public enum TopTipUIType
    {
        StartUI,
        PackUI,
        LevelUI
    }

    [SerializeField] private Text GoleCountTxt;
    [SerializeField] private Text CurrentLevelTxt;
    [SerializeField] private Text LevelNumTxt;
    [SerializeField] private Image LevelBgImg;
    [SerializeField] private Button SettingsBtn;
    [SerializeField] private Button MapBtn;
    [SerializeField] private Button HomeBtn;
    [SerializeField] private Button ShopBtn;
    [SerializeField] private Button RecommendBtn;
    [SerializeField] private GameObject LevelShowObj;
    [SerializeField] private GameObject ParentObj;
    [SerializeField] private RectTransform MoveUpAnimation;
    [SerializeField] private CanvasGroup MoveUpAnimationRenderGroup;
    [SerializeField] private Text AddNumberLabel;
    public Transform GoldTransform;

    private static TopTipsUI instance = null;

    /// <summary>
    /// Each read searches the UI root's children again and overwrites the static field, so it
    /// returns null when no active TopTipsUI is found there.
    /// </summary>
    public static TopTipsUI Instance
    {
        get
        {
            instance = HiUIManager.Instance.UIRoot.GetComponentInChildren<TopTipsUI>();
            return instance;
        }
    }

    /// <summary>
    /// Last type passed to InitUI; the map and home handlers read it at click time.
    /// </summary>
    private TopTipUIType topTipUIType;

    /// <summary>
    /// When true, every button handler returns before playing the click sound.
    /// </summary>
    private bool isShiledButton;

    /// <summary>
    /// Applied to the level text's Shadow only in the LevelUI layout, which needs that Shadow
    /// component to be present.
    /// </summary>
    public bool isShowShadow = true;

    /// <summary>
    /// Each handler is attached only when its button reference is set.
    /// </summary>
    private void Start()
    {
        if (RecommendBtn != null)
        {
            RecommendBtn.onClick.AddListener
                (
                    delegate
                    {
                        if (isShiledButton)
                        {
                            return;
                        }
                        AudioManager.Instance.PlayAudio("s_click");
                        GameViewController.Instance.Show("SpecialOfferUI");
                    }
                );
        }

        if (SettingsBtn != null)
        {
            SettingsBtn.onClick.AddListener
                (
                    delegate
                    {
                        if (isShiledButton)
                        {
                            return;
                        }
                        AudioManager.Instance.PlayAudio("s_click");
                        GameViewController.Instance.Show("SettingsUI");
                    }
                );
        }

        if (ShopBtn != null)
        {
            ShopBtn.onClick.AddListener
                (
                    delegate
                    {
                        if (isShiledButton)
                        {
                            return;
                        }
                        AudioManager.Instance.PlayAudio("s_click");
                        GameViewController.Instance.Show("ShopUI");
                    }
                );
        }

        if (MapBtn != null)
        {
            MapBtn.onClick.AddListener
                (
                    delegate
                    {
                        if (isShiledButton)
                        {
                            return;
                        }
                        AudioManager.Instance.PlayAudio("s_click");
                        // From a level, gameplay is exited before the pack screen opens; from
                        // other screens the pack screen opens directly.
                        if (topTipUIType == TopTipUIType.LevelUI)
                        {
                            GameViewController.Instance.ExitGamePlay();
                        }
                        GameViewController.Instance.Show("PackUI");
                    }
                );
        }

        if (HomeBtn != null)
        {
            HomeBtn.onClick.AddListener
                (
                    delegate
                    {
                        if (isShiledButton)
                        {
                            return;
                        }
                        AudioManager.Instance.PlayAudio("s_click");
                        if (topTipUIType == TopTipUIType.LevelUI)
                        {
                            GameViewController.Instance.ExitGamePlay();
                        }
                        GameViewController.Instance.Show("StartUI");
                    }
                );
        }
    }

    /// <summary>
    /// Flags not set in a case stay false. So in the start layout, the map button, home button and
    /// level background are hidden for every game UI flow.
    /// </summary>
    public void InitUI(TopTipUIType uiType)
    {
        topTipUIType = uiType;

        TopTipsUIData tempData = null;
        switch (uiType)
        {
            case TopTipUIType.StartUI:
                tempData = new TopTipsUIData();
                tempData.HomeBtnShow = false;
                tempData.SettingsBtnShow = true;
                switch (GameViewController.Instance.GetGameUIType())
                {
                    case GameUIType.STARTUI_PACKUI_LEVELUI:
                        tempData.MapBtnShow = false;
                        break;
                    case GameUIType.STARTUI_LEVELUI:
                        tempData.MapBtnShow = false;
                        break;
                    default:
                        break;
                }
                tempData.AddGoldObjShow = true;
                tempData.LevelShowObjShow = false;
                tempData.RecommendShow = GameViewController.Instance.CheckSpecialOfferShow();
                break;
            case TopTipUIType.PackUI:
                tempData = new TopTipsUIData();
                tempData.SettingsBtnShow = true;
                tempData.AddGoldObjShow = true;
                tempData.MapBtnShow = false;
                tempData.HomeBtnShow = true;
                tempData.RecommendShow = false;
                tempData.LevelShowObjShow = false;
                break;
            case TopTipUIType.LevelUI:
                tempData = new TopTipsUIData();
                tempData.HomeBtnShow = false;
                tempData.SettingsBtnShow = true;
                // In the three-screen flow a level shows the map button; in the start-to-level
                // flow it shows home instead.
                switch (GameViewController.Instance.GetGameUIType())
                {
                    case GameUIType.STARTUI_PACKUI_LEVELUI:
                        tempData.MapBtnShow = true;
                        break;
                    case GameUIType.STARTUI_LEVELUI:
                        tempData.MapBtnShow = false;
                        tempData.HomeBtnShow = true;
                        break;
                    default:
                        break;
                }
                tempData.SetLevelBgShow = true;
                tempData.AddGoldObjShow = true;
                tempData.LevelShowObjShow = true;
                // The shadow follows isShowShadow each time the level layout is applied.
                CurrentLevelTxt.GetComponent<Shadow>().enabled = isShowShadow;
                break;
            default:
                break;
        }

        // Level and gold are written for every type, before visibility is applied.
        SetCurrentLevelId(GameViewController.Instance.GetCurrentLevelId());
        SetGoleCount(GameViewController.Instance.GetItemDB()[ItemIDType.HiGolde]);

        // Missing references are skipped, so a bar without some of these parts still works.
        if (tempData != null)
        {
            if (LevelBgImg == null) { }
            else
            {
                LevelBgImg.gameObject.SetActive(tempData.SetLevelBgShow);
            }

            if (ShopBtn == null) { }
            else
            {
                ShopBtn.gameObject.SetActive(tempData.AddGoldObjShow);
            }

            if (LevelShowObj == null) { }
            else
            {
                LevelShowObj.SetActive(tempData.LevelShowObjShow);
            }

            if (RecommendBtn == null) { }
            else
            {
                RecommendBtn.gameObject.SetActive(tempData.RecommendShow);
            }

            if (SettingsBtn == null) { }
            else
            {
                SettingsBtn.gameObject.SetActive(tempData.SettingsBtnShow);
            }

            if (MapBtn == null) { }
            else
            {
                MapBtn.gameObject.SetActive(tempData.MapBtnShow);
            }

            if (HomeBtn == null) { }
            else
            {
                HomeBtn.gameObject.SetActive(tempData.HomeBtnShow);
            }
        }
        // The bar returns to its anchor before GameViewController applies the safe area to it.
        base.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        GameViewController.Instance.UISafeArea(new Transform[] { transform });
    }

    /// <summary>
    /// Per-layout visibility flags filled by InitUI; any left unset are false.
    /// </summary>
    public class TopTipsUIData
    {
        public bool SettingsBtnShow { get; set; }
        public bool MapBtnShow { get; set; }
        public bool HomeBtnShow { get; set; }
        public bool AddGoldObjShow { get; set; }
        public bool LevelShowObjShow { get; set; }
        public bool RecommendShow { get; set; }
        public int GoldCount { get; set; }
        public int CurrentLevelId { get; set; }
        public bool SetLevelBgShow { get; set; }
    }

    /// <summary>
    /// The level background width follows the text: a preferred width of 120 gives 160, since 40 is
    /// added. The height is kept.
    /// </summary>
    public void SetCurrentLevelId(int levelId)
    {
        if (CurrentLevelTxt != null)
        {
            CurrentLevelTxt.text = string.Format(ResourceManager.TextDataPool["StartUI_LevelText"].Value, levelId.ToString());
            if (LevelBgImg != null)
            LevelBgImg.rectTransform.sizeDelta = new Vector2(CurrentLevelTxt.preferredWidth + 40, LevelBgImg.rectTransform.sizeDelta.y);
        }
    }

    public void SetGoleCount(int GoldCount)
    {
        if (GoleCountTxt != null)
        {
            GoleCountTxt.text = GoldCount.ToString();
        }
    }

    /// <summary>
    /// Starts the delayed count-up from the displayed number to the stored gold.
    /// </summary>
    public void RefreshGlod()
    {
        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// Shows "+N" on the float-up label, e.g. "+25" for 25, then plays the fade and the count-up.
    /// FinishCallback runs at the end.
    /// </summary>
    public void RefreshGoldAndShowAddNumber(int addNumber, Action FinishCallback)
    {
        AddNumberLabel.text = "+" + addNumber.ToString();
        StartCoroutine(PlayAnimationAndShowAddNumber(FinishCallback));
    }

    /// <summary>
    /// After one second, ten steps 0.025 s apart each move the shown value by a growing fraction of
    /// the remaining gap, because the start is re-read from the text each step. From 100 toward 200
    /// the shown values are 110, 128, 149, and so on.
    /// </summary>
    private IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(1.0f);
        float progress = 0f;
        for (int i = 0; i < 10; i++)
        {
            progress += 0.1f;
            yield return new WaitForSeconds(0.025f);
            // int.Parse throws if the text is not a plain integer.
            int shownGold = (int)Mathf.Lerp(int.Parse(GoleCountTxt.text), GameViewController.Instance.GetItemDB()[ItemIDType.HiGolde], progress);
            GoleCountTxt.text = shownGold.ToString();
        }

        // The stored value is written as text last, independent of the float stepping and the
        // truncation above.
        GoleCountTxt.text = GameViewController.Instance.GetItemDB()[ItemIDType.HiGolde].ToString();
    }

    /// <summary>
    /// After a 0.3 s delay, holds the label fully visible for 2.5 s. The fade then sets alpha to
    /// waitTime / 3, which starts near 0.17. It stops once alpha is below 0.05, when waitTime
    /// passes about 0.15, roughly 0.35 s later, and alpha is then forced to 0.
    /// </summary>
    private IEnumerator PlayAnimationAndShowAddNumber(Action FinishCallback)
    {
        yield return new WaitForSeconds(0.3f);
        MoveUpAnimationRenderGroup.alpha = 1.0f;
        yield return new WaitForSeconds(2.5f);
        float waitTime = 0.5f;
        // One WaitForEndOfFrame instance is reused for every frame of the fade.
        WaitForEndOfFrame tempReame = new WaitForEndOfFrame();
        while (true)
        {
            yield return tempReame;
            waitTime -= Time.deltaTime;
            MoveUpAnimationRenderGroup.alpha = Mathf.Lerp(0.0f, 1.0f, waitTime / 3.0f);
            if (MoveUpAnimationRenderGroup.alpha < 0.05f)
            {
                MoveUpAnimationRenderGroup.alpha = 0.0f;
                break;
            }
        }
        // Then runs the same ten-step count-up as PlayAnimation.
        float progress = 0f;
        for (int i = 0; i < 10; i++)
        {
            progress += 0.1f;
            yield return new WaitForSeconds(0.025f);
            int shownGold = (int)Mathf.Lerp(int.Parse(GoleCountTxt.text), GameViewController.Instance.GetItemDB()[ItemIDType.HiGolde], progress);
            GoleCountTxt.text = shownGold.ToString();
        }

        GoleCountTxt.text = GameViewController.Instance.GetItemDB()[ItemIDType.HiGolde].ToString();
        // The callback runs only when it has a target object, so a static method passed as the
        // callback is never called.
        if (FinishCallback != null && FinishCallback.Target != null)
        {
            FinishCallback();
        }
    }

    /// <summary>
    /// True blocks all five button handlers; false lets them run again.
    /// </summary>
    public void ShiledButtonClick(bool isOpen)
    {
        isShiledButton = isOpen;
    }
}
