/*
 * Builds the multi-answer panel of the level-complete screen. InitUI writes the reward and clue,
 * then ShowAnswerWord clears WordRoot, takes one pooled MutilWordItem per answer word and sizes it
 * through Init. CreatRowList splits those items, in order, into rows whose summed WordItemWidth
 * stays within maxWidth. SetRow then places each row below the one before it and centres it
 * horizontally. SetGoleCount can later overwrite the reward text on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelMultiAnswerCenterUI : MonoBehaviour
{
    #region UI

    [SerializeField]
    MutilWordItem ClueObj;

    [SerializeField]
    Text RewardText;           //奖励数量文本

    [SerializeField]
    private Transform WordRoot;  //文字框列表父节点

    [SerializeField]
    private GameObject WordItem;  //文本框Prefabs

    #endregion

    /// <summary>
    /// These are in WordRoot's local units. maxWidth is compared with the summed WordItemWidth
    /// values; marginsY is negative, so row i sits i*55 below row 0.
    /// </summary>
    float maxWidth = 650;    // 行的最大值
    float marginsY = -55;   // y轴的边距
    float marginsX = 20;    // x轴的边距

    #region public

    public void InitUI(LevelConpleteCenterUIData levelCenterUIData)
    {
        if (RewardText != null)
        {
            RewardText.text = levelCenterUIData.Reward.ToString();
        }

        if (ClueObj!=null)
        {
            ClueObj.Init(levelCenterUIData.Clue);
        }

        // A null or empty AnswerList leaves WordRoot's existing children in place.
        if (levelCenterUIData.AnswerList != null && levelCenterUIData.AnswerList.Count > 0)
        {
            ShowAnswerWord(levelCenterUIData.AnswerList );
        }
    }
    #endregion

    #region Private

    private void ShowAnswerWord(List<string> answerWordList)
    {
        if (answerWordList.Count <= 0)
        {
            return;
        }

        if (WordRoot != null)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while this
            // loop runs. Each destroyed MutilWordItem hands its object back to the pool from
            // OnDestroy.
            for (int i = 0; i < WordRoot.childCount; i++)
            {
                Destroy(WordRoot.GetChild(i).gameObject);
            }

            List<MutilWordItem> mutilItemList = new List<MutilWordItem>();

            GameObject newObj=null;
            for (int i = 0; i < answerWordList.Count; i++)
            {
                newObj= GameObjectPoolManager.GetObj(WordItem);
   
                if (newObj != null)
                {
                    // The transform is reset after reparenting so that position, rotation and
                    // scale are relative to WordRoot. SetRow sets the final position afterwards.
                    newObj.transform.SetParent(WordRoot);
                    newObj.transform.localPosition = Vector3.zero;
                    newObj.transform.localRotation = Quaternion.identity;
                    newObj.transform.localScale = Vector3.one;

                    MutilWordItem mutilItem = newObj.GetComponent<MutilWordItem>();
                    // The word is upper-cased before Init because Init measures the text's width,
                    // and row breaking uses that measured width.
                    mutilItem.Init( answerWordList[i].ToUpper());
                    mutilItemList.Add(mutilItem);
                }
            }

            //获取按行的list集合

            List<List<MutilWordItem>> wordRowList = CreatRowList(mutilItemList);
            // Rows are laid out in list order, so the row index is also the vertical slot.
            if (wordRowList != null && wordRowList.Count > 0)
            {
                //设置mutilItemList内元素的布局
                for (int i = 0; i < wordRowList.Count; i++)
                {
                    SetRow(wordRowList[i], i);
                }
            }
        }
    }

    #endregion

    #region 提供给推广功能使用 

    public void SetGoleCount(int GoldCount)
    {
        if (RewardText != null)
        {
            RewardText.text = GoldCount.ToString();
        }
    }

    #endregion

    #region 获取按行的list集合的方法

    /// <summary>
    /// Items are packed greedily in order, and only WordItemWidth values are summed. Example with
    /// widths 300, 300, 100: 300 fits in row 0, 600 still fits, and 700 exceeds 650, so the third
    /// item opens row 1 with width 100. An item wider than maxWidth still gets a row of its own.
    /// </summary>
    private List<List<MutilWordItem>> CreatRowList(List<MutilWordItem> mutilItemList)
    {
        List<List<MutilWordItem>> rowList = new List<List<MutilWordItem>>();
        int rowIndex = 0;
        float width = 0;
        for (int i = 0; i < mutilItemList.Count; i++)
        {
            if (mutilItemList[i].WordItemWidth + width <= this.maxWidth)
            {
                if (rowList.Count > rowIndex)
                {
                    rowList[rowIndex].Add(mutilItemList[i]);
                }
                else
                {
                    rowList.Add(new List<MutilWordItem>());
                    rowList[rowIndex].Add(mutilItemList[i]);
                }
            }
            else
            {
                //当此行的weight后 超过最大宽度启用下行
                width = 0;

                // Because rowIndex becomes rowList.Count, the else branch below always creates the
                // new row.
                rowIndex = rowList.Count;

                if (rowList.Count > rowIndex)
                {
                    rowList[rowIndex].Add(mutilItemList[i]);
                }
                else
                {
                    rowList.Add(new List<MutilWordItem>());
                    rowList[rowIndex].Add(mutilItemList[i]);
                }
            }

            // The width is added after placement, so it holds the running width of the current row
            // only.
            width += mutilItemList[i].WordItemWidth;
        }
        return rowList;
    }

    #endregion

    #region 调整按行的子物体的布局

    /// <summary>
    /// Each item's x is the sum of the widths before it plus marginsX per gap. The whole row is
    /// then shifted left by half its span. Example with widths 100 and 200: the items start at x 0
    /// and 120, the span is 320, and after the shift they sit at -160 and -40.
    /// </summary>
    private void SetRow(List<MutilWordItem> mutilWordItems, int index)
    {
        //设置行的初次位置
        float width = 0;
        for (int i = 0; i < mutilWordItems.Count; i++)
        {
            mutilWordItems[i].transform.localPosition = new Vector3(width + marginsX * i, index * marginsY, 0);
            width += mutilWordItems[i].WordItemWidth;
        }

        //计较整行的长度
        width += (mutilWordItems.Count - 1) * marginsX;
        float zhongxin = width / 2;

        //调节
        for (int i = 0; i < mutilWordItems.Count; i++)
        {
            mutilWordItems[i].transform.localPosition -= new Vector3(zhongxin, 0, 0);
        }
    }

    #endregion
}
