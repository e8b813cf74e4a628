/*
 * Builds the bottom strip of ad tiles for every unit except the one playing. Init filters the list
 * and, if any units remain, restarts a coroutine that reuses Content's child tiles in order,
 * instantiates more when there are too few, and initializes each tile after its icon loads.
 * Clicking a tile replays that unit through AdPlayerController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelbeRix.Ads.CP;
using UnityEngine.UI;
namespace SelbeRix.Ads.CP
{
	public class AdScrollView : MonoBehaviour
	{
		private RawImage image;
		private Transform content;
		private List<AdUnit> excludeCurrentAdUnitList = new List<AdUnit>();
		private Coroutine creatAdBoxItemsCoroutine;

		public void Init(List<AdUnit> adUnitList, AdUnit currentAdUnit, Texture bgTexture, Texture borderTexture)
		{
			RectTransform rect = GetComponent<RectTransform>();
			rect.anchoredPosition3D = new Vector3(0, Screen.safeArea.yMin, 0);

			excludeCurrentAdUnitList.Clear();
			for (int i = 0; i < adUnitList.Count; i++)
			{
				// The comparison uses !=, so every entry equal to the current unit is dropped.
				if (adUnitList[i] != currentAdUnit)
				{
					excludeCurrentAdUnitList.Add(adUnitList[i]);
				}
			}

			image = GetComponentInChildren<RawImage>();
			content = transform.Find("Scroll View/Viewport/Content");
			image.texture = bgTexture;
			// With no other units the whole strip is hidden and no tiles are rebuilt.
			if (excludeCurrentAdUnitList.Count == 0)
			{
				gameObject.SetActive(false);
			}
			else
			{
				if (!gameObject.activeInHierarchy)
				{
					gameObject.SetActive(true);
				}
				// A tile-building run still loading icons is stopped first: the new run rebuilds
				// every tile from the refilled list.
				if (creatAdBoxItemsCoroutine != null)
				{
					StopCoroutine(creatAdBoxItemsCoroutine);
				}
				creatAdBoxItemsCoroutine = StartCoroutine(CreatAdBoxItems(excludeCurrentAdUnitList, borderTexture));
			}

			
		}

		private IEnumerator CreatAdBoxItems(List<AdUnit> adUnits, Texture borderTexture)
		{
			// All tiles are hidden first; reused tiles show again only after their Init runs, and
			// surplus tiles stay hidden. For example, five existing tiles and three units reuse
			// tiles 0 to 2 and leave tiles 3 and 4 hidden.
			if (content.childCount > 0)
			{
				for (int i = 0; i < content.childCount; i++)
				{
					content.GetChild(i).gameObject.SetActive(false);
				}
			}

			for (int i = 0; i < adUnits.Count; i++)
			{
				if (content.childCount > i)
				{
					Texture border = borderTexture;
					Texture icon = null;
					yield return StartCoroutine(AdResoucesManager.Load(CPUtil.GetFilePath(adUnits[i].AdResouces.IconImg), (obj) => {
						icon = obj as Texture;
					}));

					// A reused tile whose icon fails to load stays hidden.
					if (border != null && icon != null)
					{
						AdBoxItem item = content.GetChild(i).GetComponent<AdBoxItem>();
						item.Init(border, icon, adUnits[i], OnBtnClickAction);
						content.GetChild(i).gameObject.SetActive(true);
					}
				}
				else
				{
					// Tiles beyond the existing children are instantiated at 0.74 scale; if the
					// icon fails to load, the new tile is left without Init and does not animate.
					GameObject boxItemPrefab = AdResoucesManager.LoadResource(CPUtil.GetHiCPPrefabPath("AdBoxItemUI"));
					GameObject boxItem = GameObject.Instantiate(boxItemPrefab);
					if (boxItem != null)
					{
						boxItem.transform.parent = content;
						boxItem.transform.localScale = new Vector3(0.74f, 0.74f, 0.74f);
						boxItem.transform.localPosition = Vector3.zero;

						Texture border = borderTexture;
						Texture icon = null;
						yield return StartCoroutine(AdResoucesManager.Load(CPUtil.GetFilePath(adUnits[i].AdResouces.IconImg), (obj) => {
							icon = obj as Texture;
						}));

						if (border != null && icon != null)
						{
							AdBoxItem item = boxItem.GetComponent<AdBoxItem>();
							item.Init(border, icon, adUnits[i], OnBtnClickAction);
						}
					}
				}
			}
		}

		private void OnBtnClickAction(AdUnit adunit)
		{
			// PlayAd does not read its second argument; CPService's box items pass false as well.
			AdPlayerController.Instance.PlayAd(adunit, false);
		}
	}

}
