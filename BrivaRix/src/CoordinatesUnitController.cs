/*
 * Shows one distance marker. It sets up the label through PlayViewTextController with one of two
 * keys, chosen by IsNow, and then writes the value with an "m" suffix. Finally it resizes the
 * label and its background to fit the new text.
 */
using DG.Tweening;
using CallaVik.MusicManager;
using UnityEngine;
using UnityEngine.UI;

public class CoordinatesUnitController : MonoBehaviour
{
    public Image BackgroundImage;
    public Text InfoLabel;

    public bool IsNow;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(string info)
    {
        if(IsNow)
        {
            Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayUI_Coordinates_Now_Text", ref InfoLabel);
        }
        else
        {
            Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayUI_Coordinates_Text", ref InfoLabel);
        }
        // The text is written after SetLabelInfo, so this value is what the label ends up showing.
        InfoLabel.text = info + "m";
        InfoLabel.rectTransform.sizeDelta = new Vector2(InfoLabel.preferredWidth, InfoLabel.rectTransform.sizeDelta.y);
        // The background is kept 20 units wider than the text's preferred width, so it grows and
        // shrinks with the number.
        BackgroundImage.rectTransform.sizeDelta = new Vector2(InfoLabel.preferredWidth + 20, BackgroundImage.rectTransform.sizeDelta.y);
    }
}
