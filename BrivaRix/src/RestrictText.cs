using UnityEngine;
using UnityEngine.UI;

//限制text的长度需求（暂定需求）
public class RestrictText : MonoBehaviour
{
    [SerializeField]
    private Text WordTxt;
    private string message;
    [SerializeField]
    private int MaxCount = 15;
    // Start is called before the first frame update
    void Start()
    {
        // Reads the text only once at Start, so later changes to WordTxt are not cut.
        message = WordTxt.text;
        SplitSTr();
    }
    private void SplitSTr()
    {
        // Only text longer than MaxCount characters is cut and shown with "..." on the end.
        if (message.Length <= MaxCount)
        {
            return;
        }
        else
        {
            message = message.Substring(0, MaxCount) + "...";
            WordTxt.text = message;
        }
    }
}
