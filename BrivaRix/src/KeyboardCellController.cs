/*
 * Controls one keyboard key. It keeps the KeyboardData it was last given, draws itself for that
 * key's state, places itself by the key's Id and passes taps to a callback. Init must run first:
 * it gets or adds the tap effect, caches the RectTransform, stores the callback, applies the data,
 * places the key and registers it with its guide cell. After that, RefreshUI swaps in new data,
 * and Recycle clears the label and the data before the object goes back to a pool.
 */
using DG.Tweening;
using BrivaRix.CallaVik.ClimberPlaySDK;
using System;
using UnityEngine;
using UnityEngine.UI;

public class KeyboardCellController : MonoBehaviour
{
    public Image BackgroundImage;
    public Text InfoLabel;

    public AnimationCurve LabelScaleAnimCurve;

    public GuideCellController GuideCellCtrl;

    /// <summary>
    /// These sprite names are looked up in PlayViewImageController. If a name is missing, the
    /// background keeps whatever sprite it already had.
    /// </summary>
    private string ImageNormalName = "GameUI_KeyboardCell_Bg_White_Play_Climber";
    private string ImageFinishedName = "GameUI_KeyboardCell_Bg_White_UnReached_Climber";

    private BreathEffect ClickEffect;


    /// <summary>
    /// Holds the data last applied. It is null before Init and after Recycle, which is why most
    /// methods check it.
    /// </summary>
    private KeyboardData tempData;

    private Action<KeyboardData> clickCallback;

    private RectTransform selfRecttransform;

    #region 暂时使用
    /// <summary>
    /// Cells are 86 by 90 with gaps of 24 and 9. One column step is therefore 110 units and one row
    /// step is 99.
    /// </summary>
    private float cellW = 86f;

    private float cellH = 90f;

    private float wLen = 24f;

    private float hLen = 9f;

    /// <summary>
    /// Keys per row in the fixed grid that SetPosition uses.
    /// </summary>
    private int numberPLine = 6;
    #endregion


    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void Init(KeyboardData data, Action<KeyboardData> callback)
    {
		
		// An existing BreathEffect is reused, so a pooled key that is initialised again does not
		// collect a second effect.
		ClickEffect = this.gameObject.GetComponent <BreathEffect>();
		if (ClickEffect == null) {
			ClickEffect = this.gameObject.AddComponent <BreathEffect>();
		}
	
        selfRecttransform = transform as RectTransform;



        clickCallback = callback;

        // RefreshUI must run before SetPosition and SetGuideItemController, because both of them
        // read the Id from tempData and do nothing while it is null.
        SetColor();

        RefreshUI(data);

        SetPosition();

        SetGuideItemController();

		Singleton<PlayViewTextController>.Instance.SetLabelInfo ("PlayUI_KeyboardCellText", ref InfoLabel);
    }

    private void SetColor()
    {
    }

    public void RefreshUI(KeyboardData data)
    {
        bool needAnim = false;
        if (tempData != null)
        {
            // Only a Choose to Normal change plays the label scale animation; the first refresh, with
            // no earlier data, never animates.
            needAnim = (tempData.State == KeyboardStateType.Choose && data.State == KeyboardStateType.Normal);
        }
        // The new data is stored before the state is drawn, because the state methods read
        // tempData and not the argument.
        tempData = data;

        RefreshUI(needAnim);

    }

    private void SetPosition()
    {
        if (tempData != null)
        {
            // Id gives the column and the row. Example: Id 8 with 6 per row is column 2, row 1,
            // which places the key at x = (0.5 - 3 + 2) * 110 = -55 and y = -99.
            int lineIndex = tempData.Id % numberPLine;
            int tabIndex = tempData.Id / numberPLine;

            // The x formula centres each row on zero. With 6 per row, the columns run from -275 to
            // 275.
            selfRecttransform.anchoredPosition = new Vector2(
                (0.5f - numberPLine * 0.5f + lineIndex) * (cellW + wLen),
                -1 * tabIndex * (cellH + hLen)
                );
        }
    }

    public void SetPositionUnSame(int keyCount)
    {
        if (tempData != null)
        {
            // Up to six keys go in one centred row. Seven or more split into two rows, and the
            // second row takes the odd key: 7 keys give 3 on top and 4 below. Ids are taken to run
            // from zero to keyCount minus one.
            if (keyCount < 7)
            {
                // Example: with 4 keys, Id 1 sits at x = (0.5 - 2 + 1) * 110 = -55 and y = -49.5,
                // which is half a row step down.
                int lineIndex = tempData.Id % keyCount;

                selfRecttransform.anchoredPosition = new Vector2(
                    (0.5f - keyCount * 0.5f + lineIndex) * (cellW + wLen),
                    -0.5f * (cellH + hLen)
                );
            }
            else
            {
                // Example: 7 keys give firstRow 3 and SecondRow 4. Id 5 then lands in row 1,
                // column 2, at x = (0.5 - 2 + 2) * 110 = 55 and y = -99.
                int firstRow = Mathf.FloorToInt(keyCount / 2f);
                int SecondRow = keyCount - firstRow;
                if (tempData.Id < firstRow)
                {
                    int lineIndex = tempData.Id;
                    int tabIndex = 0;
                    selfRecttransform.anchoredPosition = new Vector2(
                    (0.5f - firstRow * 0.5f + lineIndex) * (cellW + wLen),
                    -1 * tabIndex * (cellH + hLen)
                    );
                }
                else
                {
                    int lineIndex = tempData.Id - firstRow;
                    int tabIndex = 1;

                    selfRecttransform.anchoredPosition = new Vector2(
                    (0.5f - SecondRow * 0.5f + lineIndex) * (cellW + wLen),
                    -1 * tabIndex * (cellH + hLen)
                    );
                }
            }
        }
    }

    /// <summary>
    /// PinCell is drawn the same way as Choose, and a state not listed leaves the key as it is.
    /// tempData must not be null here.
    /// </summary>
    private void RefreshUI(bool needAnim)
    {
        switch (tempData.State)
        {
            case KeyboardStateType.Normal:
                ResetUI(needAnim);
                break;
            case KeyboardStateType.Choose:
                ShowChooseState();
                break;
            case KeyboardStateType.Discard:
                ShowDiscardState();
                break;
            case KeyboardStateType.PinCell:
                ShowChooseState();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 重置UI状态
    /// </summary>
    /// <param name="needAnim"></param>
    private void ResetUI(bool needAnim = false)
    {
        if (needAnim)
        {
            // The label scales toward 1.5 over half a second, with LabelScaleAnimCurve shaping the
            // motion. The background is then reset at once.
            InfoLabel.rectTransform.DOScale(1.5f, 0.5f).SetEase(LabelScaleAnimCurve);
        }

        ShowNormalState();
    }

    /// <summary>
    /// Label UI显示状态
    /// </summary>
    private void ShowNormalState()
    {
        // The background is switched back on, because the Discard state hides it.
        BackgroundImage.gameObject.SetAct(true);
        if (tempData != null)
        {
            // The text is written only when it differs from the word.
            if (InfoLabel.text != tempData.Word)
            {
                InfoLabel.text = tempData.Word;
            }
        }

        if (Singleton<PlayViewImageController>.Instance.ContainsKey(ImageNormalName))
        {
            BackgroundImage.sprite = Singleton<PlayViewImageController>.Instance.GetImage(ImageNormalName);
        }
    }

    /// <summary>
    /// 选择UI可点击状态
    /// </summary>
    private void ShowChooseState()
    {
        BackgroundImage.gameObject.SetAct(true);

        if (tempData != null)
        {
            if (InfoLabel.text != tempData.Word)
            {
                InfoLabel.text = tempData.Word;
            }
        }
        // The Choose look uses the sprite stored under ImageFinishedName.
        if (Singleton<PlayViewImageController>.Instance.ContainsKey(ImageFinishedName))
        {
            BackgroundImage.sprite = Singleton<PlayViewImageController>.Instance.GetImage(ImageFinishedName);
        }
    }

    /// <summary>
    /// 选择UI不可点击状态
    /// </summary>
    private void ShowDiscardState()
    {
        // Discard hides only the background object. The label text is left as it was.
        BackgroundImage.gameObject.SetAct(false);
    }

    public void OnClickKeyboard()
    {
		
		if(ClickEffect != null)
		{
			ClickEffect.PlayOnce();
		}
		
        // A delegate with a null Target, that is a static method, is skipped.
        if (clickCallback != null && clickCallback.Target != null)
        {
            clickCallback(tempData);
        }
    }

    public void Recycle()
    {
        // The normal look comes back before the key goes to the pool, so a reused key never starts
        // hidden from a Discard state.
        ShowNormalState();

        // The label is cleared after ShowNormalState, which may have just written the word into
        // it.
        InfoLabel.text = string.Empty;
        // With tempData null, the next RefreshUI counts as a first refresh and does not animate.
        tempData = null;
    }
    #region 新手库及相关
    private void SetGuideItemController()
    {
        // The guide cell is told it is not a card and is given the key's Id before it tries to
        // register.
        if (GuideCellCtrl != null && tempData != null)
        {
            GuideCellCtrl.IsCard = false;
            GuideCellCtrl.GuideId = tempData.Id;
            GuideCellCtrl.TryRegister();
        }
    }
    #endregion
}
