using UnityEngine;

public class ParticleLayerSet : MonoBehaviour {

	public int TargetLayer;

	/// <summary>
	/// Run from the context menu and at run time (PlayViewEffectController.SetLayer, StartUI,
	/// LevelCompleteUI, DailyRewardSelectUI); inactive children are included. Only particle systems
	/// that also carry ParticleBaseInfo change. For example, TargetLayer 100 with BaseLayer 2 gives
	/// order 102.
	/// </summary>
	[ContextMenu("设置为指定最低层级值")]
	public void SetTargetLowLayer()
	{
		Transform[] temp_allTrans = this.GetComponentsInChildren<Transform> (true);
		for (int i = 0; i < temp_allTrans.Length; i++) {
			GameObject temp_tempObj = temp_allTrans [i].gameObject;
			ParticleSystem temp_particle = temp_tempObj.GetComponent<ParticleSystem> ();
			if (temp_particle != null) {

				ParticleBaseInfo temp_baseInfo = temp_tempObj.GetComponent<ParticleBaseInfo> ();
				if (temp_baseInfo != null) {
					temp_particle.GetComponent<Renderer>().sortingOrder = TargetLayer + temp_baseInfo.BaseLayer;
				}
			}
		}
	}

}
