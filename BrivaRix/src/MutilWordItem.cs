/*
 * Sizes a pooled word tile to its text and records the resulting width in WordItemWidth, which the
 * multi-answer row layout reads. Destroying the tile returns its object to GameObjectPoolManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MutilWordItem : MonoBehaviour
{
    public float WordItemWidth;

    [SerializeField]
    private int BaseLenght;
    public RectTransform bg;
    public Text word;

    /// <summary>
    /// The background width is preferredWidth + 40 + BaseLenght; for example, 80 + 40 + 30 = 150.
    /// With no word, nothing changes. With no bg, WordItemWidth keeps its earlier value.
    /// </summary>
    public void Init(string info)
    {
        if (word != null)
        {
            word.text = info;
            float Wwight = word.preferredWidth;
            // The height is the text's own plus 50, so calling Init again on a reused pooled item
            // does not grow it.
            word. rectTransform.sizeDelta = new Vector2(Wwight + 20, word.preferredHeight+50);
            if (bg!=null)
            {
                float WordWihge ;

                WordWihge = Wwight + 40;

                bg.sizeDelta = new Vector2(WordWihge + BaseLenght,bg.sizeDelta.y);
                WordItemWidth = WordWihge + BaseLenght;
            }
        }
    }

    public void Recycle()
    {
        GameObjectPoolManager.Recycle(this.gameObject);
    }

    private void OnDestroy()
    {
        GameObjectPoolManager.Recycle(this.gameObject);
    }

    IEnumerator TextSize(string info)
    {
        yield return new WaitForSeconds(0.5f);
    }
}
