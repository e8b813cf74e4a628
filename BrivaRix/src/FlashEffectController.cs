/*
 * Drives two material floats on an Image in a repeating cycle. A wait phase of Interval seconds
 * holds alpha at the curve's value for 0. A flash phase of Speed seconds then lerps _MoveValue
 * from 1 to 0 and feeds the curve a rising 0 to 1 input for _Alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashEffectController : MonoBehaviour {

	public Image TargetRender;

	public float Interval;

	public float Speed;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		if (wait) {
			nowMakeTime += Time.deltaTime;
			if (nowMakeTime >= Interval) {
				wait = false;
				nowMakeTime = 0;
				PlayAlphaAnim (0f);
			}
		} else {
			nowMakeTime += Time.deltaTime;
			TrySetFlash (Mathf.Lerp (1f, 0f, nowMakeTime / Speed));
			PlayAlphaAnim (Mathf.Lerp (0f,1f,nowMakeTime/Speed));
			// On reaching Speed the phase flips back to waiting and alpha returns to the curve's
			// start value. Any overshoot time is dropped.
			if (nowMakeTime >= Speed) {
				wait = true;
				PlayAlphaAnim (0f);
				nowMakeTime = 0;
			}
		}
	}

	float nowMakeTime = 0;

	/// <summary>
	/// Starts in the wait phase, so the first flash begins after Interval seconds.
	/// </summary>
	bool wait = true;

	float closeTime = 1f;

	public AnimationCurve alphaCurve;

	private void TrySetFlash(float value){
		if (TargetRender != null && TargetRender.material != null) {
			TargetRender.material.SetFloat ("_MoveValue", value);
		}
	}

	private void PlayAlphaAnim(float value){
		if (TargetRender != null && TargetRender.material != null) {
			TargetRender.material.SetFloat ("_Alpha", alphaCurve.Evaluate (value));
		}
	}
}
