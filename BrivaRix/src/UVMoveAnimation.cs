/*
 * Flipbook animation over a sprite-sheet texture. Init scales _MainTex to one cell of a
 * HorizontalNumber by VerticalNumber grid. LateUpdate then waits waitToBegin seconds, steps to the
 * next cell every delay seconds, and wraps after count frames.
 */
using UnityEngine;

public class UVMoveAnimation : MonoBehaviour {

	public int 	HorizontalNumber = 2;

	public int 	VerticalNumber = 2;

	public float delay = 1f;

	public int NeedFrame = -1;

	public bool	begin;

	public float waitToBegin;

	private int nowNumber = 0;

	public Material TargetRenderer;

	// Use this for initialization
	void Start () {
		Init ();
	}

	private int count = 1;

	private Vector2 tempSize = Vector2.one;

	private void Init()
	{
		// NeedFrame -1 means every grid cell is used. Any other value limits the loop, so 3 frames
		// in a 2x2 grid never shows the last cell.
		if (NeedFrame != -1) {
			count = NeedFrame;
		} else {
			count = HorizontalNumber * VerticalNumber;	
		}

		tempSize.x = 1/(float)HorizontalNumber;
		tempSize.y = 1/(float)VerticalNumber;
		TargetRenderer.SetTextureScale("_MainTex", tempSize);
		TargetRenderer.SetTextureOffset("_MainTex", new Vector2(nowNumber%HorizontalNumber * tempSize.x,1-tempSize.y - nowNumber/VerticalNumber * tempSize.y));
	}

	private float nowTime = 0;

	// Update is called once per frame
	void LateUpdate () {


		if (begin) {
			nowTime += Time.deltaTime; 
			// Time beyond delay is dropped, and at most one frame advances per LateUpdate.
			if (nowTime >= delay) {
				nowTime = 0;
				nowNumber++;
				ChangeToNumber ();
			}
		} else {
			nowTime += Time.deltaTime; 
			if (nowTime >= waitToBegin) {
				nowTime = 0;
				begin = true;
			}
		}
	}

	private void ChangeToNumber()
	{
		nowNumber = nowNumber % count;
		if (TargetRenderer != null) {
			// Cells run left to right, then top to bottom. In a 2x2 grid, frame 3 gives offset
			// (0.5, 0), the lower right cell, because the top row starts at V = 1 minus the cell
			// height.
			TargetRenderer.SetTextureOffset("_MainTex", new Vector2(nowNumber%HorizontalNumber * tempSize.x,1-tempSize.y - nowNumber/HorizontalNumber * tempSize.y));
		} 
	}
}
