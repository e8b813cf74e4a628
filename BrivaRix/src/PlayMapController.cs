/*
 * Drives the level map of word cards. Init recycles old cards, pans the map to its centre and sets
 * the distance markers. It then builds pooled cards for the current level and the surrounding
 * round and plays their entry animation. The cards are kept in two Id-keyed maps, one for each
 * set, which the refresh methods update and Recycle empties. The finish, error and hint animations
 * act only on current-level cards, and completion is reported through callbacks fired by
 * TimeUpdateMgr waits or by the cards.
 */
using DG.Tweening;
using BrivaRix.CallaVik.ClimberPlaySDK;
using CallaVik.Data;
using CallaVik.MusicManager;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

public class PlayMapController : MonoBehaviour
{
    public RectTransform GoldFlyPos;

    public Text GoldInfoLabel;

    public RectTransform NowLevelParent;

    public RectTransform RoundLevelParent;

    public CoordinatesController CoordinatesCtrl;

    /// <summary>
    /// Receives the Id of a tapped card.
    /// </summary>
    private Action<int> clickCallback;
    private RectTransform selfRectTransform;

    private Dictionary<int, CardCellController> nowLevelCardControllerLibrary = new Dictionary<int, CardCellController>();
    private Dictionary<int, CardCellController> roundLevelCardControllerLibrary = new Dictionary<int, CardCellController>();


    /// <summary>
    /// Data from the last Init. The finish animation reads the reward level Ids, the level Id and
    /// the coin count from it.
    /// </summary>
    private PlayInitResultData tempInitData;

    /// <summary>
    /// Stretches the reward animation's stagger: 0.08 * 1.6 gives 0.128 s per card.
    /// </summary>
    private float speedScale = 1.6f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初始化时设置Map的起始位置
    /// </summary>
    public void SetBeginPos(Vector2 beginPos)
    {
        // The map moves opposite to the given point, using steps of 61 across and 63 down plus a
        // 61 upward offset. Example: (2, 3) gives (-122, -128). This jumps straight there, while
        // SetMapCenter tweens.
        selfRectTransform = this.transform as RectTransform;

        Vector2 mapCenterPos = new Vector2(
                                    beginPos.x * -1f * 61,
                                    beginPos.y * -1f * 63 + 61
                                    );

        selfRectTransform.anchoredPosition = mapCenterPos;
    }

    public void Init(PlayInitResultData tempLayoutUEData, Action<int> callback, Action beginFinishCallback = null)
    {
        //清空数据
        Recycle();

        // The RectTransform is cached here because SetMapCenter uses it straight away.
        selfRectTransform = this.transform as RectTransform;

        clickCallback = callback;
        tempInitData = tempLayoutUEData;

        SetMapCenter(tempInitData.MapCenter);

        SetCoordinates(tempLayoutUEData);

        // The round cards and the entry animation are built only when NowLevelMap is not null.
        if (tempInitData.NowLevelMap != null)
        {
            for (int i = 0, length = tempInitData.NowLevelMap.Count; i < length; i++)
            {
                WordCellData valueUI = tempInitData.NowLevelMap[i];

                // The flag tells whether this card's Pos is one of the reward positions.
                CardCellController UIController = CreateCard(tempInitData.NowLevelMap[i], tempInitData.RewardLevelPos.Contains(valueUI.Pos));

                if (UIController != null)
                {
                    if (nowLevelCardControllerLibrary.ContainsKey(valueUI.Id))
                    {
                        nowLevelCardControllerLibrary[valueUI.Id] = UIController;
                    }
                    else
                    {
                        nowLevelCardControllerLibrary.Add(valueUI.Id, UIController);
                    }
                }
            }

            for (int i = 0, length = tempInitData.RoundLevelMap.Count; i < length; i++)
            {
                WordCellData valueUI = tempInitData.RoundLevelMap[i];

                CardCellController UIController = CreateCard(tempInitData.RoundLevelMap[i], tempInitData.RewardLevelPos.Contains(valueUI.Pos));

                if (UIController != null)
                {
                    if (roundLevelCardControllerLibrary.ContainsKey(valueUI.Id))
                    {
                        roundLevelCardControllerLibrary[valueUI.Id] = UIController;
                    }
                    else
                    {
                        roundLevelCardControllerLibrary.Add(valueUI.Id, UIController);
                    }
                }
            }

            ShowBeginAnim(beginFinishCallback);
        }
    }

    /// <summary>
    /// Returns null when the data is null, the pool gives no object, or the object has no
    /// CardCellController.
    /// </summary>
    private CardCellController CreateCard(WordCellData temp, bool showWaitReward)
    {
        CardCellController UIController = null;
        if (temp != null)
        {
            GameObject go = GameObjectPoolManager.GetObj("UIPrefabs/Item/CardCell");
            if (go != null)
            {
                // WordPlaying cards go under NowLevelParent and all others under RoundLevelParent,
                // so the two sets can be ordered apart.
                if (temp.State == CellStateType.WordPlaying)
                {
                    go.transform.SetParent(NowLevelParent);
                }
                else
                {
                    go.transform.SetParent(RoundLevelParent);
                }


                // The position and scale are reset after reparenting, so a reused object does not
                // keep its old transform.
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                UIController = go.GetComponent<CardCellController>();
                if (UIController != null)
                {
                    UIController.Init(temp, OnClickCard, showWaitReward);
                }
            }
        }

        return UIController;
    }

    private void SetMapCenter(Vector2 mapCenter)
    {
        Vector2 mapCenterPos = new Vector2(
                                    mapCenter.x * -1f * 61,
                                    mapCenter.y * -1f * 63 + 61
                                    );
        // Uses the same formula as SetBeginPos, but tweens to the result over 0.5 s.
        selfRectTransform.DOAnchorPos(mapCenterPos, 0.5f);
    }

    /// <summary>
    /// Picks the arguments for ShowCoordinates. A LastChapterEndPos of -1 puts 0 in the first slot.
    /// A NextChapterBeginPos of -1 uses the current chapter's end in place of positions from the
    /// next chapter.
    /// </summary>
    private void SetCoordinates(PlayInitResultData tempLayoutUEData)
    {
        // On a chapter's first level, the fourth and fifth values are the last chapter's end and
        // this chapter's begin, with flags false then true. With no last chapter, they become 0,
        // 0, true, false.
        if (tempLayoutUEData.NowLevelPos == tempLayoutUEData.NowChapterBeginPos)
        {//当前关卡是本章第一个关卡
            if (tempLayoutUEData.LastChapterEndPos == -1)
            {//本章是第一章 上一章关卡终点显示0
                CoordinatesCtrl.ShowCoordinates(0, tempLayoutUEData.NextChapterBeginPos, tempLayoutUEData.NextChapterEndPos, 0, 0, true, false);
            }
            else if (tempLayoutUEData.NextChapterBeginPos == -1)
            {
                CoordinatesCtrl.ShowCoordinates(tempLayoutUEData.LastChapterBeginPos
                    , tempLayoutUEData.NowChapterBeginPos
                    , tempLayoutUEData.NowChapterEndPos
                    , tempLayoutUEData.LastChapterEndPos
                    , tempLayoutUEData.NowChapterBeginPos, false, true);
            }
            else
            {
                CoordinatesCtrl.ShowCoordinates(tempLayoutUEData.LastChapterBeginPos
                    , tempLayoutUEData.NowChapterBeginPos
                    , tempLayoutUEData.NextChapterBeginPos
                    , tempLayoutUEData.LastChapterEndPos
                    , tempLayoutUEData.NowChapterBeginPos, false, true);
            }
        }
        else
        {
            // On later levels, the fourth and fifth values are LastLevelPos and NowLevelPos, with
            // flags true then false.
            if (tempLayoutUEData.LastChapterEndPos == -1)
            {//本章是第一章 上一章关卡终点显示0
                CoordinatesCtrl.ShowCoordinates(0
                    , tempLayoutUEData.NextChapterBeginPos
                    , tempLayoutUEData.NextChapterEndPos
                    , tempLayoutUEData.LastLevelPos
                    , tempLayoutUEData.NowLevelPos, true, false);
            }
            else if (tempLayoutUEData.NextChapterBeginPos == -1)
            {
                CoordinatesCtrl.ShowCoordinates(tempLayoutUEData.NowChapterBeginPos
                    , tempLayoutUEData.NowChapterEndPos
                    , tempLayoutUEData.NowChapterEndPos
                    , tempLayoutUEData.LastLevelPos
                    , tempLayoutUEData.NowLevelPos, true, false);
            }
            else
            {
                CoordinatesCtrl.ShowCoordinates(tempLayoutUEData.NowChapterBeginPos
                    , tempLayoutUEData.NextChapterBeginPos
                    , tempLayoutUEData.NextChapterEndPos
                    , tempLayoutUEData.LastLevelPos
                    , tempLayoutUEData.NowLevelPos, true, false);
            }
        }
    }

    #region 刷新词卡
    public void RefreshNowUI(List<WordCellData> data)
    {
        if (data != null)
        {
            for (int i = 0, length = data.Count; i < length; i++)
            {
                WordCellData valueUI = data[i];
                if (valueUI != null)
                {
                    // Cards whose Id was not built are ignored, and RefreshRoundUI works the same
                    // way on the round set.
                    if (nowLevelCardControllerLibrary.ContainsKey(valueUI.Id))
                    {
                        nowLevelCardControllerLibrary[valueUI.Id].RefreshUI(valueUI);
                    }
                }
            }
        }
    }

    public void RefreshRoundUI(List<WordCellData> data)
    {
        if (data != null)
        {
            for (int i = 0, length = data.Count; i < length; i++)
            {
                WordCellData valueUI = data[i];
                if (valueUI != null)
                {
                    if (roundLevelCardControllerLibrary.ContainsKey(valueUI.Id))
                    {
                        roundLevelCardControllerLibrary[valueUI.Id].RefreshUI(valueUI);
                    }
                }
            }
        }
    }

    #endregion

    public void ShowBeginAnim(Action beginFinishCallback = null)
    {
        // Holds only current-level cards, sorted by GetAnimList.
        List<CardCellController> animList = GetAnimList();

        // WordPin cards are skipped, so the delay steps by 0.08 s only over the cards that animate.
        int writCount = 0;
        for (int i = 0, length = animList.Count; i < length; i++)
        {
            if (animList[i] != null && animList[i].tempData.PlayState != CellPlayStateType.WordPin)
            {
                writCount++;
                animList[i].ShowBeginAnim(writCount * 0.08f);
            }
        }
        // The wait counts every card, WordPin ones too, so it can run past the last delay: 10 cards
        // wait 0.9 s.
        float times = animList.Count * 0.08f + 0.1f;

        // The finish callback runs after the wait. It is skipped if it is null or has a null
        // Target.
        MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(times, () =>
        {
            if (beginFinishCallback != null && beginFinishCallback.Target != null)
            {
                beginFinishCallback();
            }
        });
    }
    public void ShowFinishWordAnim(Action finishAction)
    {
        List<CardCellController> animList = GetAnimList();
        float countTimeFloat = 1;

        // The reward path runs only when the current LevelId is listed in RewardLevelIdArray.
        if (tempInitData != null && tempInitData.RewardLevelIdArray.Contains(tempInitData.LevelId))
        {
            for (int i = 0, length = animList.Count; i < length; i++)
            {
                if (animList[i] != null)
                {
                    animList[i].ShowRewardAnimation(i * 0.08f * speedScale);
                }
            }
            // Example: 10 cards wait 9 * 0.128 + 0.5 = 1.652 s, which is half a second after the
            // last card starts.
            countTimeFloat = (animList.Count - 1) * 0.08f * speedScale + 0.5f;

            MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(countTimeFloat, () =>
            {
                if (tempInitData.RewardCoinNumber > 0)
                {
                    // Moving GoldFlyPos to the last sibling draws it above the cards.
                    GoldFlyPos.SetAsLastSibling();
                    // The coins start above the midpoint of the first and last sorted cards. An
                    // empty list would fail on animList[0].
                    Vector2 offSetVec2 = new Vector2(0, animList[0].GetCellH());
                    Vector2 firstPos = animList[0].transform.localPosition;
                    Vector2 lastPos = animList[animList.Count - 1].transform.localPosition;
                    GoldFlyPos.anchoredPosition = (firstPos + lastPos) * 0.5f + offSetVec2;
                    // At most 5 coins fly, and finishAction runs when they arrive. With no reward
                    // coins, finishAction runs straight after the wait.
                    MonoSingleton<FlyCoinController>.Instance.FlyCoin(GoldFlyPos, MonoSingleton<PlayViewController>.Instance.GetTopTipsUI().GoldTransform, tempInitData.RewardCoinNumber > 5 ? 5 : tempInitData.RewardCoinNumber, () =>
                    {
                        if (finishAction != null && finishAction.Target != null)
                        {
                            finishAction();
                        }
                    });

                    // The reward is collected and the gold refresh starts together with the coin
                    // flight, not after it.
                    MonoSingleton<PlayViewController>.Instance.CollectLevelReward();

                    MonoSingleton<PlayViewController>.Instance.GetTopTipsUI().RefreshGoldAndShowAddNumber(tempInitData.RewardCoinNumber, () =>
                    {

                    });
                }
                else
                {
                    if (finishAction != null && finishAction.Target != null)
                    {
                        finishAction();
                    }
                }

            });
        }
        else
        {
            for (int i = 0, length = animList.Count; i < length; i++)
            {
                if (animList[i] != null)
                {
                    animList[i].ShowFinishAnimation(i * 0.08f);
                }
            }
            // Example: 10 cards wait 9 * 0.08 + 0.5 = 1.22 s.
            countTimeFloat = (animList.Count - 1) * 0.08f + 0.5f;

            MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(countTimeFloat, () =>
            {
                if (finishAction != null && finishAction.Target != null)
                {
                    finishAction();
                }
            });
        }
        // The sound depends only on whether this is the chapter's last level, not on the reward
        // branch, and it plays straight away.
        if (MonoSingleton<PlayViewController>.Instance.IsChapterLastLevel())
        {
            Singleton<PlayViewAudioController>.Instance.PlayLevelRewardCollectAudio();
        }
        else
        {
            Singleton<PlayViewAudioController>.Instance.PlayNormalFinishLevelAudio();
        }
    }
    public void ShowErrorWordAnim()
    {
        List<CardCellController> animList = GetAnimList();
        for (int i = 0, length = animList.Count; i < length; i++)
        {
            if (animList[i] != null)
            {
                // Cards start 0.08 s apart, and no completion callback is reported.
                animList[i].ShowErrorAnimation(i * 0.08f);
            }
        }
    }

    public void CloseErrorWordAnim()
    {
        List<CardCellController> animList = GetAnimList();
        for (int i = 0, length = animList.Count; i < length; i++)
        {
            if (animList[i] != null)
            {
                animList[i].CloseErrorAnimation(i * 0.08f);
            }
        }
    }

    public void ShowHintChooseAnim(int cardId, Action callback)
    {
        // When there is no controller for the card, the callback runs at once so the caller still
        // continues. The hint sound plays in every case.
        if (nowLevelCardControllerLibrary.ContainsKey(cardId))
        {
            CardCellController controller = nowLevelCardControllerLibrary[cardId];
            if (controller != null)
            {
                controller.ShowHintChooseAnim(callback);
            }
            else
            {
                PlayAction(callback);
            }
        }
        else
        {
            PlayAction(callback);
        }
        Singleton<PlayViewAudioController>.Instance.PlayHintAudio();

    }
    public void ShowHintRebackAnim(int cardId, Action callback)
    {
        // Same fallback as ShowHintChooseAnim, but no sound is played.
        if (nowLevelCardControllerLibrary.ContainsKey(cardId))
        {
            CardCellController controller = nowLevelCardControllerLibrary[cardId];
            if (controller != null)
            {
                controller.ShowHintRebackAnim(callback);
            }
            else
            {
                PlayAction(callback);
            }
        }
        else
        {
            PlayAction(callback);

        }
    }

    /// <summary>
    /// Collects only current-level cards and drops null entries.
    /// </summary>
    private List<CardCellController> GetAnimList()
    {
        List<CardCellController> animList = new List<CardCellController>();

        var iter = nowLevelCardControllerLibrary.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value != null)
            {
                animList.Add(iter.Current.Value);
            }
        }

        //排序
        animList.Sort(delegate (CardCellController value0, CardCellController value1)
        {
            // value0 goes first when its x is smaller or its y is larger, and after value1
            // otherwise. The comparer never returns 0.
            if ((value0.tempData.Pos.x < value1.tempData.Pos.x)
                || (value0.tempData.Pos.y > value1.tempData.Pos.y))
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });
        return animList;
    }

    private void PlayAction(Action callback)
    {
        // Static callbacks, which have a null Target, are skipped as they are elsewhere in this
        // class.
        if (callback != null && (callback.Target != null))
        {
            callback();
        }
    }

    /// <summary>
    /// Receives taps from every card, current and round, and passes on the Id only when the state
    /// check below passes.
    /// </summary>
    public void OnClickCard(WordCellData tempData)
    {
        // Only current-level cards in the WordPlayFull state report taps.
        if (tempData != null && tempData.State == CellStateType.WordPlaying && tempData.PlayState == CellPlayStateType.WordPlayFull)
        {
            if (clickCallback != null && clickCallback.Target != null)
            {
                clickCallback(tempData.Id);
            }
        }
    }

    public void Recycle()
    {
        // Both sets are reset and pooled, and the maps are cleared only after enumerating them,
        // since changing a Dictionary during enumeration throws.
        var iter = nowLevelCardControllerLibrary.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value != null)
            {
                iter.Current.Value.Recycle();
                GameObjectPoolManager.Recycle(iter.Current.Value.gameObject);
            }
        }

        iter = roundLevelCardControllerLibrary.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value != null)
            {
                iter.Current.Value.Recycle();
                GameObjectPoolManager.Recycle(iter.Current.Value.gameObject);
            }
        }

        nowLevelCardControllerLibrary.Clear();
        roundLevelCardControllerLibrary.Clear();
    }
}
