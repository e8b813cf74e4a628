/*
 * Shows a vertical height gauge for a chapter: labels for the current chapter's begin, middle and
 * end and for the next chapter's middle and end, plus a marker showing the current height.
 * ShowCoordinates stores the bounds in fields that GetNowYValue reads, so every marker position
 * depends on the latest call. The rise is driven frame by frame in LateUpdate, which lerps the
 * marker's y and its number over moveTime. On a chapter change the rise plays, then MoveLayer
 * slides down and ShowCoordinates runs again with the next chapter as its bounds.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoordinatesController : MonoBehaviour
{
    public GameObject NowChapterObj;
    public GameObject NextChapterObj;
    public RectTransform MoveLayer;
    public CoordinatesUnitController NextTopCtrl;
    public CoordinatesUnitController NextMiddleCtrl;
    public CoordinatesUnitController TopCtrl;
    public CoordinatesUnitController MiddleCtrl;
    public CoordinatesUnitController BottomCtrl;
    public CoordinatesUnitController MoveCtrl;
    public RectTransform MoveCtrlTransform;
    public Text AddInfoLabel;
    public AnimationCurve LabelAnim;

    private bool BeginMoveUpAnim = false;
    private Vector2 MoveBaseValue = Vector2.zero;
    private Vector2 MoveRect = Vector2.zero;
    private float nowMoveTime = 0;
    private float moveTime = 0.5f;

    private int tempBeginPos = 1;
    private int tempEndPos;
    private int tempNextChapterEndPos;
    private int tempTargetPos = 1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Example: rising from 10 to 20 with moveTime 0.5, at 0.25 s the marker shows 15 and sits
    /// halfway; once time runs out it snaps to tempTargetPos so the final value is exact.
    /// </summary>
    void LateUpdate()
    {
        if (BeginMoveUpAnim)
        {
            nowMoveTime += Time.deltaTime;
            if (nowMoveTime < moveTime)
            {
                MoveCtrlTransform.anchoredPosition = new Vector2(MoveCtrlTransform.anchoredPosition.x,
                    Mathf.Lerp(MoveRect.x, MoveRect.y, nowMoveTime / moveTime));
                MoveCtrl.Show(Mathf.RoundToInt(Mathf.Lerp(MoveBaseValue.x, MoveBaseValue.y, nowMoveTime / moveTime)).ToString());
            }
            else
            {
                BeginMoveUpAnim = false;
                nowMoveTime = 0;

                MoveCtrl.Show(tempTargetPos.ToString());
                MoveCtrlTransform.anchoredPosition = GetNowPos(GetNowYValue(tempTargetPos));
            }
        }
    }

    /// <summary>
    /// 展示坐标系
    /// </summary>
    /// <param name="beginPos">起始位置</param>
    /// <param name="endPos">结束位置</param>
    /// <param name="nextChapterEndPos">下一章节的结束位置</param>
    /// <param name="nowPos">当前位置</param>
    /// <param name="targetPos">改变之后的目标位置</param>
    /// <param name="needMoveUpAnim">是否需要执行上升动画</param>
    /// <param name="needMoveDownAnim">是否需要执行更新章节动画</param>
    public void ShowCoordinates(int beginPos, int endPos, int nextChapterEndPos, int nowPos, int targetPos, bool needMoveUpAnim, bool needMoveDownAnim)
    {
        tempBeginPos = beginPos;
        tempEndPos = endPos;
        tempNextChapterEndPos = nextChapterEndPos;
        tempTargetPos = targetPos;

        ResetData();

        NextTopCtrl.Show(nextChapterEndPos.ToString());
        // Mathf.RoundToInt rounds .5 to the even integer: bounds 10 and 31 give 20.5, which shows
        // as 20.
        NextMiddleCtrl.Show(Mathf.RoundToInt((nextChapterEndPos + endPos) * 0.5f).ToString());

        TopCtrl.Show(endPos.ToString());
        MiddleCtrl.Show(Mathf.RoundToInt((beginPos + endPos) * 0.5f).ToString());
        BottomCtrl.Show(beginPos.ToString());

        MoveCtrl.Show(nowPos.ToString());
        MoveCtrlTransform.anchoredPosition = GetNowPos(GetNowYValue(nowPos));

        if (needMoveUpAnim)
        {
            ShowCoordinatesAddInfo(targetPos - nowPos);
            PlayMoveUpAnimation(nowPos, targetPos);
        }

        if (needMoveDownAnim)
        {
            ShowCoordinatesAddInfo(targetPos - nowPos);
            PlayMoveUpAnimation(nowPos, targetPos);

            // The 0.5 s wait equals the moveTime that ResetData set, so the slide down starts just
            // as the rise ends.
            TimeUpdateMgr.Instance.AddWaitSecondToPlay(0.5f, () =>
            {
                PlayMoveDownAnimation(() =>
                {
                    // The old end becomes the new begin, and nextChapterEndPos fills both the end
                    // and the next end. Both flags are false, so the redraw doesn't recurse again,
                    // and ResetData inside it puts MoveLayer and the chapter objects back.
                    ShowCoordinates(endPos, nextChapterEndPos, nextChapterEndPos, nowPos, targetPos, false, false);
                    MoveCtrl.Show(targetPos.ToString());
                    MoveCtrlTransform.anchoredPosition = GetNowPos(GetNowYValue(targetPos));
                });
            });

        }
    }

    /// <summary>
    /// 显示坐标附加的信息
    /// </summary>
    public void ShowCoordinatesAddInfo(int addNumber)
    {
        // Rising from 10 to 13 shows "+3m" and fades it to full alpha along LabelAnim; on
        // completion the call with 0 blanks the text and makes it transparent.
        if (addNumber != 0) {
            Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayUI_Coordinates_Text", ref AddInfoLabel, true, true, false);
            AddInfoLabel.text = "+" + addNumber + "m";

            AddInfoLabel.DOFade(1, 1f).SetEase(LabelAnim).OnComplete(() => {
                ShowCoordinatesAddInfo(0);
            });
        } else {
            AddInfoLabel.text = string.Empty;
            AddInfoLabel.color = Color.clear;
        }
    }

    /// <summary>
    /// Only arms the fields that LateUpdate reads; MoveRect holds the start and end y, and
    /// MoveBaseValue the start and end numbers.
    /// </summary>
    private void PlayMoveUpAnimation(int nowPos, int targetPos)
    {
        MoveBaseValue = new Vector2(nowPos, targetPos);
        MoveRect = new Vector2(GetNowPos(GetNowYValue(nowPos)).y, GetNowPos(GetNowYValue(targetPos)).y);
        nowMoveTime = 0;
        BeginMoveUpAnim = true;
    }

    private void PlayMoveDownAnimation(Action callback)
    {
        NextChapterObj.SetAct(true);

        // The layer drops 215 units in moveTime and only then hides the current chapter, so the
        // next chapter slides into view first.
        MoveLayer.DOLocalMoveY(-215, moveTime).OnComplete(() =>
        {
            NowChapterObj.SetAct(false);

            if (callback != null && callback.Target != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// The fraction of the chapter climbed: with begin 1 and end 11, pos 6 gives 0.5.
    /// </summary>
    private float GetNowYValue(int nowYPos)
    {
        return (float)(nowYPos - tempBeginPos) / (tempEndPos - tempBeginPos);
    }

    private Vector2 GetNowPos(float yValue)
    {
        // Maps fraction 0 to y -108 and fraction 1 to y 108 (0.5 gives 0) and keeps the marker's
        // x.
        return new Vector2(MoveCtrlTransform.anchoredPosition.x, (2 * yValue - 1) * 108);
    }

    private void ResetData()
    {
        NowChapterObj.SetAct(true);
        NextChapterObj.SetAct(false);
        MoveLayer.anchoredPosition = Vector2.zero;
        BeginMoveUpAnim = false;
        nowMoveTime = 0;
        moveTime = 0.5f;
    }
}
