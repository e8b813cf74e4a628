using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All methods need TitleLabel to be assigned.
/// </summary>
public class UIEffectSuccess : MonoBehaviour {

	public Text TitleLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetFont(Font LabelFont)
	{
		TitleLabel.font = LabelFont;
	}

	public Text GetTitleLabel()
	{
		return TitleLabel;
	}

	public void SetTitleInfo(string info)
	{
		TitleLabel.text = info;
	}
}
