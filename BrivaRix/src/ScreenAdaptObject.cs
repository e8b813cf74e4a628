/*
 * Scales this RectTransform uniformly each frame so it fills the screen when the screen is
 * relatively taller than the reference resolution of the parent CanvasScaler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenAdaptObject : MonoBehaviour {

	private RectTransform bg;

	// Use this for initialization
	void Start () 
	{
		bg = this.transform as RectTransform;	

		tempCanvasScaler = this.transform.GetComponentInParent<CanvasScaler> ();

		SetScale ();	
	}

	private CanvasScaler tempCanvasScaler;

	// Update is called once per frame
	void Update () {

		SetScale ();
	}

	private void SetScale()
	{
		// Screen aspect over reference aspect: a 1080x2400 screen with a 1080x1920 reference gives
		// 2400*1080/(1080*1920) = 1.25. Results below 1 are clamped, so the object never shrinks.
		float temp_scale = Screen.height * tempCanvasScaler.referenceResolution.x / (Screen.width * tempCanvasScaler.referenceResolution.y);
		if (temp_scale < 1) {
			temp_scale = 1f;
		}
		bg.localScale = new Vector2 (temp_scale, temp_scale);
	}
}
