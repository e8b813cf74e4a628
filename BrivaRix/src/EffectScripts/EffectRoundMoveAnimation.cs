/*
 * Moves a set of transforms around a closed loop of local path points, one lap lasting Speed
 * seconds, and each object starts after its own delay. LateUpdate advances a shared clock that
 * wraps at Speed. SetMoveTarget activates and gathers the objects whose delay has passed, and
 * MakeMove places each one on the path segment that matches its delayed time. Close stops the loop
 * and hides every object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EffectScripts
{
	public class EffectRoundMoveAnimation : MonoBehaviour {

		public float Speed = 1f;

		public bool AutoBegin = true;

		public List<Vector3> PathPoint = new List<Vector3>();

		public List<Transform> MoveObj = new List<Transform>();

		public List<float> AllDelayTime = new List<float> ();

		private float segmentTime = 1f;

		// Use this for initialization
		void Start () {
			CloseAll ();
			// Each of the N points starts one segment, and the last segment wraps back to the
			// first point, so Speed 4 with 4 points gives 1 second per segment.
			segmentTime = Speed / PathPoint.Count;
		}

		// Update is called once per frame
		void Update () {

		}


		void OnEnable()
		{
			nowShowTime = 0f;
		}

		void OnDisable(){
			nowShowTime = 0f;
		}

		public void Close(){
			AutoBegin = false;
			CloseAll ();
			NowMoveList.Clear ();
			nowShowTime = 0f;
		}

		private float nowShowTime;

		void LateUpdate(){
			if (AutoBegin) {
				nowShowTime += Time.deltaTime;
				// Subtracting instead of resetting keeps the leftover time, so the clock stays
				// within 0 to Speed.
				if (nowShowTime > Speed) {
					nowShowTime -= Speed;
				}
				SetMoveTarget ();
				MakeMove ();
			}
		}

		private List<Transform> NowMoveList = new List<Transform>();

		//设置需要移动的控件
		private void SetMoveTarget(){
			// The list is rebuilt each frame until its size equals MoveObj's. After that, objects
			// already gathered stay in it.
			if (NowMoveList.Count != MoveObj.Count) {
				NowMoveList.Clear ();
				for (int i = 0, max = AllDelayTime.Count; i < max; i++) {
					// Index i pairs each delay with the object at the same index. Delays with no
					// matching object, and objects with no delay, are skipped.
					if (nowShowTime >= AllDelayTime [i] && i < MoveObj.Count && MoveObj [i] != null) {
						MoveObj [i].gameObject.SetActive (true);
						NowMoveList.Add (MoveObj[i]);
					}
				}
			}
		}

		//进行移动
		private void MakeMove(){
			for (int o = 0, roop = NowMoveList.Count; o < roop; o++) {
				Transform target = NowMoveList [o];
				// Adding Speed before the modulo keeps the result non-negative: with Speed 4,
				// clock 1 and delay 3, (1 - 3 + 4) % 4 gives 2.
				float nowTimeNormal = (nowShowTime - AllDelayTime [MoveObj.IndexOf (target)] + Speed) % Speed;	//标准化时间

				for (int i = 0, max = PathPoint.Count; i < max; i++) {
					// The lower bound is exclusive, so a time of exactly 0 matches no segment and
					// the object keeps its last position for that frame.
					if (nowTimeNormal > segmentTime * i && nowTimeNormal <= segmentTime * (i + 1)) {
						Move (target, PathPoint [i], PathPoint [(i + 1) % max], (nowTimeNormal - segmentTime * i) / segmentTime);
						break;
					}
				}
			}
		}

		//对象移动
		private void Move(Transform target, Vector3 begin, Vector3 end, float lerpValue){
			target.localPosition = new Vector3 (Mathf.Lerp (begin.x, end.x, lerpValue), Mathf.Lerp (begin.y, end.y, lerpValue), Mathf.Lerp (begin.z, end.z, lerpValue));
		}

		//关闭所有
		private void CloseAll(){
			for (int i = 0, max = MoveObj.Count; i < max; i++) {
				if (MoveObj [i] != null) {
					MoveObj [i].gameObject.SetActive (false);
				}
			}
		}
	}
}
