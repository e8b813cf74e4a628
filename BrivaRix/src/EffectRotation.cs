/*
 * Spins the object's local Euler angles after each Update, by Speed degrees per second about each
 * enabled axis.
 */
using UnityEngine;

public class EffectRotation : MonoBehaviour {

	public float Speed = 10;

	public bool xRotate;

	public bool yRotate;

	public bool zRotate;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	void LateUpdate()
	{
		// With no axis enabled the transform is left untouched. Otherwise disabled axes add zero,
		// so Speed 10 at deltaTime 0.02 adds 0.2 degrees on each enabled axis.
		if (xRotate || yRotate || zRotate) {
			float temp_x = 0;
			float temp_y = 0;
			float temp_z = 0;
			if (xRotate)
			{
				temp_x = Time.deltaTime * Speed;
			}
			if (yRotate)
			{
				temp_y = Time.deltaTime * Speed;
			}
			if (zRotate)
			{
				temp_z = Time.deltaTime * Speed;
			}
			transform.localEulerAngles += new Vector3 (temp_x, temp_y, temp_z);
		}
	}
}
