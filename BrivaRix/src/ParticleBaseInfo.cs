using UnityEngine;

/// <summary>
/// BaseLayer is an offset added to ParticleLayerSet.TargetLayer to give this particle's sorting
/// order.
/// </summary>
public class ParticleBaseInfo : MonoBehaviour {

	public int BaseLayer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
