/*
 * Plays named child effects after per-child delays each time the object is enabled. SetData
 * resolves each WaitCellData name into a PlayCellData holding the child's Animator, its controller
 * and its ParticleSystem. OnEnable rebuilds that list and, when UseTime is set, starts PlayArray,
 * which counts elapsed time and fires each cell once its delay has passed. OnDisable stops the
 * coroutine and resets the played flags so the sequence can run again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SelfTool{
	
	public class EffectWaitActive : MonoBehaviour {

		Coroutine nowIEnumerator;

		public bool		UseTime	= true;

		public List<WaitCellData>	AllCellInfo = new List<WaitCellData>();

		private List<PlayCellData>	AllPlayCellInfo = new List<PlayCellData> ();

		// Use this for initialization
		void Start () {
			// Start runs after the first OnEnable, so this rebuilds the list that the already
			// running PlayArray reads.
			SetData ();
		}

		// Update is called once per frame
		void Update () {

		}

		WaitForEndOfFrame tempFrame = new WaitForEndOfFrame ();

		void OnEnable()
		{
			SetData ();
			if (nowIEnumerator != null) {
				StopCoroutine (nowIEnumerator);
			}
			if (UseTime) {
				nowIEnumerator = StartCoroutine (PlayArray ());
			}
		}

		void OnDisable()
		{
			// Clearing the flags lets every cell play again on the next enable, which starts the
			// timer again.
			if (nowIEnumerator != null) {
				StopCoroutine (nowIEnumerator);
			}
			CleanPlayState ();
		}

		private void SetData()
		{
			if (AllCellInfo != null) {
				AllPlayCellInfo.Clear ();
				for (int i = 0, max = AllCellInfo.Count; i < max; i++) {
					if (AllCellInfo [i] != null) {
						// Transform.Find takes a name or path relative to this object. Names that
						// find nothing are dropped without a cell.
						Transform temp_resource = this.transform.Find (AllCellInfo [i].ItemName);
						if (temp_resource != null) {
							PlayCellData temp_data = new PlayCellData ();
							temp_data.tempAnim = temp_resource.GetComponent<Animator> ();
							if (temp_data.tempAnim != null) {
								temp_data.tempAnimCtrl = temp_data.tempAnim.runtimeAnimatorController;
							}
							temp_data.tempPartic = temp_resource.GetComponent<ParticleSystem> ();
							temp_data.WaitTime = AllCellInfo [i].WaitTime;
							AllPlayCellInfo.Add (temp_data);
						}
					}
				}
			}
		}

		private IEnumerator PlayArray()
		{
			// With no cells the coroutine ends at once.
			if (AllPlayCellInfo.Count > 0) {
				float temp_time = 0f;

				// The loop has no exit of its own, even after every cell has played. It runs until
				// OnDisable or the next OnEnable stops it.
				while (true) {
					temp_time += Time.deltaTime;

					for (int i = AllPlayCellInfo.Count - 1; i >= 0; i--) {
						// Time is added before the first check and the comparison is strict, so a
						// cell with WaitTime 0 fires as soon as any time has passed.
						if (AllPlayCellInfo [i] != null && !AllPlayCellInfo [i].PlayFinish && temp_time > AllPlayCellInfo [i].WaitTime) {
							AllPlayCellInfo [i].PlayFinish = true;
							PlayCell (AllPlayCellInfo [i]);
						}
					}
					yield return tempFrame;

				}
			}
		}

		private void PlayArray1(int i)
		{
			if (AllPlayCellInfo [i] != null && !AllPlayCellInfo [i].PlayFinish) {
				AllPlayCellInfo [i].PlayFinish = true;
				PlayCell (AllPlayCellInfo [i]);
			}
		}

		/// <summary>
		/// Play the cell.
		/// </summary>
		/// <param name="player">Player.</param>
		private void PlayCell(PlayCellData player)
		{
			if (player.tempAnim != null && player.tempAnimCtrl != null) {
				player.tempAnim.gameObject.SetActive (true);
				// Only the controller's first clip is played, by its name.
				player.tempAnim.Play (player.tempAnimCtrl.animationClips [0].name);
			}
			if (player.tempPartic != null) {
				player.tempPartic.gameObject.SetActive (true);
				player.tempPartic.Play ();
			}
		}

		/// <summary>
		/// Cleans the play state.
		/// </summary>
		private void CleanPlayState()
		{
			if (AllPlayCellInfo != null) {
				for (int i = 0, max = AllPlayCellInfo.Count; i < max; i++) {
					if (AllPlayCellInfo [i] != null) {
						AllPlayCellInfo [i].PlayFinish = false;
					}
				}
			}
		}
	}

	[System.Serializable]
	public class WaitCellData
	{
		public float WaitTime = 0;
		public string ItemName = string.Empty;
	}

	public class PlayCellData
	{

		public Animator tempAnim;

		public RuntimeAnimatorController tempAnimCtrl;

		public ParticleSystem tempPartic;

		/// <summary>
		/// Set once a cell has played, so PlayArray fires it only once per enable. CleanPlayState
		/// clears it.
		/// </summary>
		public bool PlayFinish = false;

		public float WaitTime = 0f;
	}
}
