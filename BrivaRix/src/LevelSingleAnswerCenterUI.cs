/*
 * Fills the single-answer panel of the level-complete screen: the reward text, plus one tile per
 * character of the first answer, upper-cased. Tiles are cloned from WordItem under WordRoot, each
 * with a completion effect attached. Both the tile scale and the GridLayoutGroup cell size are
 * chosen from the answer's length.
 */
using BrivaRix.NorteFen.View;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

//单答案中间ui界面
public class LevelSingleAnswerCenterUI : MonoBehaviour
{
    #region UI

    [SerializeField]
    Text RewardText;           //双倍奖励文本

    [SerializeField]
    private Transform WordRoot;  //文字框列表父节点

    [SerializeField]
    private GameObject WordItem;  //文本框Prefabs

    [SerializeField]
    GridLayoutGroup GridLayoutGroup;

    private const int AnswerCount = 4;
    #endregion

    #region public
    public void InitUI(LevelConpleteCenterUIData levelCenterUIData)
    {
        if (RewardText != null)
        {
            RewardText.text = levelCenterUIData.Reward.ToString();
        }
        if (levelCenterUIData.AnswerList != null && levelCenterUIData.AnswerList.Count > 0)
        {
            // Only the first entry in the list is shown.
            ShowAnswer(levelCenterUIData.AnswerList[0].ToUpper());
        }

        // This activates the WordItem template object itself, after the tiles have already been
        // cloned from it.
        WordItem.SetActive(true);
    }
    #endregion

    #region private

    private void ShowAnswer(string answer)
    {
        if (string.IsNullOrEmpty(answer))
        {
            return;
        }
        if (WordRoot != null)
        {
            // The count is taken once; Destroy is deferred, so the children stay indexable until
            // the loop ends.
            int Count = WordRoot.childCount;
            for (int i = 0; i < Count; i++)
            {
                Destroy(WordRoot.GetChild(i).gameObject);
            }

            for (int i = 0; i < answer.Length; i++)
            {
                GameObject letterObj = Object.Instantiate(WordItem);
                GameObject iTemoEffObj = MonoSingleton<GameViewController>.Instance.CreateEffectObject(letterObj.transform, "LevelCompletedUI_BlockIsAnswer");

                iTemoEffObj.SetActive(true);
                letterObj.transform.parent = WordRoot;
                letterObj.transform.localPosition = Vector3.zero;
                letterObj.transform.localRotation = Quaternion.identity;
                // The tile prefab needs a child named "Word" that has a Text component, or this
                // line throws.
                letterObj.transform.Find("Word").GetComponent<Text>().text = answer[i].ToString();

                // Cell sizes are 112x120 multiplied by the tile scale, for example 112*0.78 =
                // 87.36 for five letters. Every iteration writes the same values. Lengths outside
                // 3 to 6 keep the prefab's scale and the previous cell size.
                switch (answer.Length)
                {
                    case 3:
                        letterObj.transform.localScale = Vector3.one * 1;
                        GridLayoutGroup.cellSize = new Vector2(112f, 120);
                        break;
                    case 4:
                        letterObj.transform.localScale = Vector3.one * 0.95f;
                        GridLayoutGroup.cellSize = new Vector2(106.4f, 114);
                        break;
                    case 5:
                        letterObj.transform.localScale = Vector3.one * 0.78f;
                        GridLayoutGroup.cellSize = new Vector2(87.36f, 93.6f);
                        break;
                    case 6:
                        letterObj.transform.localScale = Vector3.one * 0.65f;
                        GridLayoutGroup.cellSize = new Vector2(72.799995f, 78);
                        break;
            }
        }
        }
    }
    #endregion

    #region Public

    public void SetGoleCount(int GoldCount)
    {
        if (RewardText != null)
        {
            RewardText.text = GoldCount.ToString();
        }
    }
    #endregion
}
