/*
 * Looks up UI and particle components stored in a serialized list by string key. Each typed getter
 * runs the same linear search and returns the stored reference only when that entry's
 * ComponentType tag matches the requested kind. So a key tagged Text yields null from GetImage
 * even if its Image field is set. ComponentData holds one reference per supported kind next to
 * that tag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ComponentBindTool : MonoBehaviour {

	[HideInInspector]
	public List<ComponentData> ComponentsDic;

	public Image GetImage(string key)
	{

		Image tempImage = null;
		ComponentData tempData = GetMyComponent (key);
		if (tempData != null && tempData.ComponentType  == ComponentType.Image) {
			tempImage = tempData.Image;
		}
		return tempImage;
	}

	public RawImage GetRawImage(string key)
	{

		RawImage tempRawImage = null;
		ComponentData tempData = GetMyComponent (key);
		if (tempData != null && tempData.ComponentType  == ComponentType.RawImage) {
			tempRawImage = tempData.RawImage;
		}
		return tempRawImage;
	}

	public ParticleSystem GetParticleSystem(string key)
	{

		ParticleSystem tempParticleSystem = null;
		ComponentData tempData = GetMyComponent (key);
		if (tempData != null && tempData.ComponentType  == ComponentType.ParticleSystem) {
			tempParticleSystem = tempData.ParticleSystem;
		}
		return tempParticleSystem;
	}

	public Text GetText(string key)
	{
			
		Text tempText = null;
		ComponentData tempData = GetMyComponent (key);
		if (tempData != null && tempData.ComponentType  == ComponentType.Text) {
			tempText = tempData.Text;
		}
		return tempText;
	}

	/// <summary>
	/// Linear scan that returns the first entry whose Key equals key, so with duplicate keys the
	/// later entries are never reached. It returns null when nothing matches, and ComponentsDic
	/// must not be null.
	/// </summary>
	private ComponentData GetMyComponent(string key)
	{
		ComponentData tempData = null;
		for (int j = 0; j < ComponentsDic.Count; j++) {
			if (ComponentsDic [j].Key == key) {
				tempData = ComponentsDic [j];
				break;
			}
		}
		return tempData;
	}
}

[System.Serializable]
public class ComponentData
{
	public string Key;

	public ComponentType ComponentType;

	public Image Image;

	public Text Text;

	public RawImage RawImage;

	public ParticleSystem ParticleSystem;

	/// <summary>
	/// Clears the references but keeps Key and ComponentType, so a later lookup by that key still
	/// finds the entry yet returns null.
	/// </summary>
	public void ClearComponent()
	{
		Image = null;
		Text = null;
		RawImage = null;
		ParticleSystem = null;
	}
}
