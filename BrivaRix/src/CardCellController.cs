/*
 * Drives one letter cell of the word grid. Init binds a WordCellData and click callback,
 * optionally attaches a waiting-reward particle, and calls RefreshUI, which picks the background
 * sprite from the cell's State and pulses the label when a letter arrives. tempData holds the data
 * last shown, and clicks, positioning and guide registration read it; Recycle clears it so a
 * pooled cell starts fresh. Tweens for the error image, label scale and card scale are kept in
 * fields, so each animation kills the one before it, and particles go back to
 * GameObjectPoolManager. Init has to run before the hint animations, because they use
 * selfRecttransform, which only Init assigns.
 */
using System;
using DG.Tweening;
using BrivaRix.CallaVik.ClimberPlaySDK;
using UnityEngine;
using UnityEngine.UI;

public class CardCellController : MonoBehaviour
{
    public Image BackgroundImage;
    public RectTransform ErrorImage;
    public Text InfoLabel;
    public AnimationCurve LabelScaleAnimCurve;
    public GuideCellController GuideCellCtrl;
    /// <summary>
    /// The data last rendered; RefreshUI(WordCellData) compares the incoming data against it to
    /// decide whether to animate. It is null before the first refresh and after Recycle.
    /// </summary>
    public WordCellData tempData;

    private Action<WordCellData> clickCallback;
    private Tween errorScaleTween = null;
    private Tween errorRotateTween = null;
    private Tween labelScaleTween = null;
    private Tween cardScaleTween = null;

    private RectTransform selfRecttransform;
    private Transform rewardParticleTarget = null;
    private Transform overParticleTarget = null;

    /// <summary>
    /// Sprite keys looked up in PlayViewImageController; if a key is missing, the background keeps
    /// whatever sprite it already had.
    /// </summary>
    private string ImageNormalName = "GameUI_CardCell_Bg_White_Play_Climber";
    private string ImageFinishedName = "GameUI_CardCell_Bg_White_Finish_Climber";
    private string ImageUnPlayName = "GameUI_CardCell_Bg_White_UnReached_Climber";


    /// <summary>
    /// The hidden pose of the error image: ResetErrorImage parks it at scale zero, rotated 180
    /// degrees on Z, and ShowErrorAnimation tweens from there back to scale one and no rotation.
    /// </summary>
    private Vector3 errorRotateAnim = new Vector3(0, 0, 180);
    public const float cellW = 60;
    public const float cellH = 61;

    public const float wLen = 1;
    public const float hLen = 2;

    public BreathEffect ClickEffect;

    private bool IsRewardState = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Order matters: selfRecttransform must be set before SetPosition, and RefreshUI(data) must
    /// assign tempData before SetPosition and SetGuideItemController read it. A cell that is reused
    /// without Recycle still holds its old tempData, so this first refresh can animate.
    /// </summary>
    public void Init(WordCellData data, Action<WordCellData> callback, bool showWaitReward = false)
    {
        // 初始化位置组件
        selfRecttransform = this.transform as RectTransform;
        this.gameObject.name = data.Id.ToString();
        // 初始化点击回调
        clickCallback = callback;
        // 设置颜色样式
        SetColor();
        // 设置等待奖励的标记
        IsRewardState = showWaitReward;
        // 设置背景
        BackgroundImage.color = Color.white;
        BackgroundImage.gameObject.SetAct(true);
        RefreshUI(data);
        SetPosition();
        // 设置引导器
        SetGuideItemController();

		// With a pending reward, the particle is kept in rewardParticleTarget so that
		// ShowRewardAnimation or Recycle can return it; otherwise any reward or finish particle
		// left from an earlier use goes back to the pool.
		if(showWaitReward) {
			rewardParticleTarget = Singleton<PlayViewEffectController>.Instance.AddParticle(this.transform, "PlayUI_WaitReward_Card_01");
		} else {
			RecycleParticle ();
		}

        // 设置文本
		Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayUI_CardCellText", ref InfoLabel, true, true, true);
    }

    void SetColor()
    {
    }

    public void RefreshUI(WordCellData data)
    {
        // Examples: an old WordPlaying cell in WordPlayEmpty that now gets WordPlayFull "A"
        // animates; Full "A" changing to Full "B" animates; Full "A" staying "A" does not. When
        // the old cell was not WordPlaying, nothing animates.
        bool needAnim = false;
        // Animate only when an empty cell (WordPlayEmpty) of the level in play gets a letter, or
        // when a typed letter (WordPlayFull) changes; a cell becoming pinned (WordPin) is never
        // animated.
        if (tempData != null && tempData.State == CellStateType.WordPlaying)
        {
            if (tempData.PlayState == CellPlayStateType.WordPlayEmpty && data.PlayState != CellPlayStateType.WordPlayEmpty)
            {
                needAnim = true;
            }
            
            if(!needAnim && data.PlayState == CellPlayStateType.WordPlayFull && !string.IsNullOrEmpty(data.Word) && !tempData.Word.Equals(data.Word)) {
                needAnim = true;
            }

			if (data.PlayState == CellPlayStateType.WordPin)
			{
				needAnim = false;
			}
        }
        // Stored before the private RefreshUI runs, because that overload switches on
        // tempData.State.
        tempData = data;
        RefreshUI(needAnim);
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    private void SetPosition()
    {
        if (tempData != null)
        {
            // 设置位置
            selfRecttransform.anchoredPosition = new Vector2(tempData.Pos.x * 61, tempData.Pos.y * 63);
        }
    }

    private void RefreshUI(bool needAnim)
    {
        // A state outside these three leaves the cell's sprite and text exactly as they were.
        switch (tempData.State)
        {
            case CellStateType.WordPlaying:
                {
                    ResetUI(needAnim);
                }
                break;
            case CellStateType.WordUnPlay:
                {
                    ShowUnPlayState();
                }
                break;
            case CellStateType.WordFinish:
                {
                    ShowFinishedState();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 重置为非结束状态
    /// </summary>
    private void ResetUI(bool needAnim = false)
    {
        // A pulse still running is killed and the label snapped back to scale 1, so a new pulse
        // never starts from a half-scaled label.
        if (labelScaleTween != null)
        {
            labelScaleTween.Kill(false);
            InfoLabel.rectTransform.localScale = Vector3.one;
        }

        if (needAnim)
        {
            // The tween targets 1.2 over 0.5 s, and LabelScaleAnimCurve as the ease shapes the
            // path, so the curve decides where the label ends up.
            labelScaleTween = InfoLabel.rectTransform.DOScale(1.2f, 0.5f).SetEase(LabelScaleAnimCurve);
        }

        ShowNormalState();
    }

    /// <summary>
    /// 展示正常状态
    /// </summary>
    void ShowNormalState()
    {
        ResetErrorImage();

        if (tempData != null)
        {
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
    /// 展示完成状态
    /// </summary>
    void ShowFinishedState()
    {
        ResetErrorImage();

        if (tempData != null)
        {
            if (InfoLabel.text != tempData.Word)
            {
                InfoLabel.text = tempData.Word;
            }
        }
        if (Singleton<PlayViewImageController>.Instance.ContainsKey(ImageFinishedName))
        {
            BackgroundImage.sprite = Singleton<PlayViewImageController>.Instance.GetImage(ImageFinishedName);
        }
    }

    void ShowUnPlayState()
    {
        ResetErrorImage();

        if (tempData != null)
        {
            if (InfoLabel.text != tempData.Word)
            {
                InfoLabel.text = tempData.Word;
            }
        }
        if (Singleton<PlayViewImageController>.Instance.ContainsKey(ImageUnPlayName))
        {
            BackgroundImage.sprite = Singleton<PlayViewImageController>.Instance.GetImage(ImageUnPlayName);
        }
    }

    /// <summary>
    /// Shows the unplayed sprite at once, then uses a 0.1 s tween to scale 1 after delay as a timer
    /// that switches to the normal sprite. The label was just reset to 1, so no size change shows.
    /// Killing labelScaleTween first cancels any switch still pending.
    /// </summary>
    public void ShowBeginAnim(float delay)
    {
        ResetErrorImage();

        if (labelScaleTween != null)
        {
            labelScaleTween.Kill(false);
            InfoLabel.rectTransform.localScale = Vector3.one;
        }

        ShowUnPlayState();
        labelScaleTween = InfoLabel.rectTransform.DOScale(1f, 0.1f).SetDelay(delay).OnComplete(() =>
        {
            ShowNormalState();
        });
    }

    public void ShowHintChooseAnim(Action callback)
    {
        ResetErrorImage();
        ResetCardAnim();
        // Moving the card to the last sibling draws it above its neighbours while it grows to 1.2.
        selfRecttransform.SetAsLastSibling();
        cardScaleTween = selfRecttransform.DOScale(1.2f, 0.5f).SetEase(LabelScaleAnimCurve).OnComplete(() =>
        {
            // The callback is skipped when its Target is null, which also drops delegates to static
            // methods.
            if (callback != null && callback.Target != null) {
                callback();
            }
        });
    }

    public void ShowHintRebackAnim(Action callback)
    {
        ResetErrorImage();
        ResetCardAnim();
        // The card is left at 0.5 scale afterwards; ResetCardAnim, at the next hint animation or
        // in Recycle, restores it to 1.
        cardScaleTween = selfRecttransform.DOScale(0.5f, 0.8f).SetEase(LabelScaleAnimCurve).OnComplete(() =>
        {
            if (callback != null && callback.Target != null) {
                callback();
            }
        });
    }
    /// <summary>
    /// After delay the card background is made transparent while the correct particle plays, and
    /// the particle's completion callback turns it white again. The particle's CardTxt text is
    /// blanked and its CardBackgound takes the card's current sprite.
    /// </summary>
    public void ShowFinishAnimation(float delay)
    {
        ResetErrorImage();
        // 重置lable动画
        ResetLabelAnim();

        TimeUpdateMgr.Instance.AddWaitSecondToPlay(delay, () =>
        {
            if (this.gameObject != null) {
                BackgroundImage.color = Color.clear;

                overParticleTarget = Singleton<PlayViewEffectController>.Instance.AddParticle(this.transform, "PlayUI_Block_Correct_05", 1, () => {
                    BackgroundImage.color = Color.white;
                });

				ComponentBindTool tempComponent = overParticleTarget.GetComponent<ComponentBindTool>();
				if(tempComponent != null) {
					Text tempText = tempComponent.GetText ("CardTxt");
					if (tempText != null) {
						tempText.text = string.Empty;
					}

					Image tempImage = tempComponent.GetImage ("CardBackgound");
					if(tempImage != null) {
						tempImage.sprite = BackgroundImage.sprite;
					}
				}
            }
        });
    }

    public void ShowRewardAnimation(float delay)
    {
        ResetErrorImage();
        // 重置lable动画
        ResetLabelAnim();

        // The waiting-reward particle and any finish particle are recycled before the award
        // particle plays, so only one over particle is held at a time.
        TimeUpdateMgr.Instance.AddWaitSecondToPlay(delay, () =>
        {
            // 隐藏等待奖励的光效
            RecycleParticle();

            if (this.gameObject != null) {
                // 释放获取奖励的光效
                overParticleTarget = Singleton<PlayViewEffectController>.Instance.AddParticle(this.transform, "PlayUI_BlockAward_01", 0.8f, () => {
                });
            }
        });
    }

    /// <summary>
    /// Starts from the hidden pose that ResetErrorImage sets and, after delay, scales to one and
    /// rotates to zero over 0.5 s. Any correct-answer particle is removed first so the two effects
    /// don't overlap.
    /// </summary>
    public void ShowErrorAnimation(float delay)
    {
        ResetErrorImage();
        // 清除正确的动画效果
        RecycleOverParticle();

        errorScaleTween = ErrorImage.DOScale(Vector3.one, 0.5f).SetDelay(delay);
        errorRotateTween = ErrorImage.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).SetDelay(delay);
    }

    public void CloseErrorAnimation(float delay)
    {
        // ResetErrorImage kills earlier tweens and hides the image; the two lines that follow
        // force the shown pose so the close tween always has something to shrink.
        ResetErrorImage();
        ErrorImage.localScale = Vector3.one;
        ErrorImage.localEulerAngles = Vector3.zero;

        errorScaleTween = ErrorImage.DOScale(Vector3.zero, 0.5f).SetDelay(delay);
        errorRotateTween = ErrorImage.DOLocalRotate(errorRotateAnim, 0.5f, RotateMode.Fast).SetDelay(delay);
    }

    /// <summary>
    /// Called by nearly every animation and by Recycle, so an error pulse never outlives a state
    /// change.
    /// </summary>
    private void ResetErrorImage()
    {
        if (errorScaleTween != null)
        {
            errorScaleTween.Kill(false);
        }

        if (errorRotateTween != null)
        {
            errorRotateTween.Kill(false);
        }

        ErrorImage.localScale = Vector3.zero;
        ErrorImage.localEulerAngles = errorRotateAnim;
    }

    private void ResetLabelAnim()
    {
        if (labelScaleTween != null)
        {
            labelScaleTween.Kill(false);
            InfoLabel.rectTransform.localScale = Vector3.one;
        }
    }

    private void ResetCardAnim()
    {
        if (cardScaleTween != null)
        {
            cardScaleTween.Kill(false);
            selfRecttransform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 进行点击
    /// </summary>
    public void OnClickCard()
    {
        // Only typed letters (WordPlayFull) of the level in play react, and the callback receives
        // the current tempData.
        if (tempData != null)
        {
            // Only typed letters (WordPlayFull) of the level in play respond to clicks; empty, pinned,
            // unplayed and finished cells ignore them.
            if (tempData.State == CellStateType.WordPlaying 
				&& tempData.PlayState == CellPlayStateType.WordPlayFull)
            {
				// 设置Click光效
				if(ClickEffect != null) {
					ClickEffect.PlayOnce ();
				}

                // A delegate whose Target is null, which includes static methods, is not invoked.
                if (clickCallback != null && clickCallback.Target != null)
                {
                    clickCallback(tempData);
                }
            }
        }
    }

    /// <summary>
    /// 回收卡牌
    /// </summary>
    public void Recycle()
    {
        // Returns the cell to a neutral look for pooling: tweens stopped, scales reset, white
        // normal background, particles recycled, text blank. tempData becomes null, so the next
        // RefreshUI does not animate.
        ResetErrorImage();
        ResetLabelAnim();
        ResetCardAnim();

        BackgroundImage.color = Color.white;
        BackgroundImage.gameObject.SetAct(true);
        if (Singleton<PlayViewImageController>.Instance.ContainsKey(ImageNormalName))
        {
            BackgroundImage.sprite = Singleton<PlayViewImageController>.Instance.GetImage(ImageNormalName);
        }
        RecycleParticle();

        // 重置label文本
        InfoLabel.text = string.Empty;
        tempData = null;
    }

    private void RecycleParticle()
    {
        if (rewardParticleTarget != null)
        {
            GameObjectPoolManager.Recycle(rewardParticleTarget.gameObject);
            rewardParticleTarget = null;
        }
        RecycleOverParticle();
    }

    private void RecycleOverParticle()
    {
        if (overParticleTarget != null)
        {
            GameObjectPoolManager.Recycle(overParticleTarget.gameObject);
            overParticleTarget = null;
        }
    }

    /// <summary>
    /// 设置引导器
    /// </summary>
    private void SetGuideItemController()
    {
        // Registers the cell as a non-card guide target keyed by the cell id; registration is
        // skipped when there is no GuideCellCtrl or no data.
        if(GuideCellCtrl != null && tempData != null) {
            GuideCellCtrl.IsCard = false;
            GuideCellCtrl.GuideId = tempData.Id;

            GuideCellCtrl.TryRegister();
        }
    }

    public float GetCellH()
    {
        return cellH;
    }

    public float GetCellW()
    {
        return cellW;
    }
}
