/*
 * Copies this object's local scale onto every non-null transform in targetArray each frame, so
 * those targets follow its scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScalePush : MonoBehaviour {

	private Transform myTransform;

	public List<Transform> targetArray = new List<Transform>();

	// Use this for initialization
	void Start () {
		myTransform = this.transform;
	}

	void Update()
	{
		SetScale ();
	}

	private Transform tempTransform;

	private void SetScale()
	{
		// myTransform is set in Start, so nothing is copied before Start has run.
		if (myTransform != null) {
			for (int i = 0, max = targetArray.Count; i < max; i++) {
				tempTransform = targetArray [i];
				if (tempTransform != null && tempTransform.gameObject != null) {
					tempTransform.localScale = myTransform.localScale;
				}
			}
		}
	}
}
