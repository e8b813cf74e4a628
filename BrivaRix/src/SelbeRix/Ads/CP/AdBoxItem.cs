/*
 * Drives one ad tile by showing its icon texture as an animated sheet and stepping a RawImage's
 * uvRect through 64 cells, and by wiring the tile's button to an action that receives the tile's
 * ad unit. Animation starts only after an Init has run. The public overload loads the icon
 * asynchronously and makes the border transparent. The internal overload takes preloaded textures
 * and shows the border as a full sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelbeRix.Ads.CP {
	public class AdBoxItem : MonoBehaviour 
	{
		public AdUnit adUnit;
		private Image borderImg;
		private RawImage iconImg;
		private Button button;

		
		/// <summary>
		/// Gates LateUpdate so the uvRect is not animated before an Init has assigned the icon
		/// texture; the public Init sets it only inside the load callback.
		/// </summary>
		private bool isInstanced;
		private int iconIndex;
		private float frameTimer;
		private float loopWaitTime;
		/// <summary>
		/// Seconds per cell. At 0.05 a pass through all 64 cells takes about 3.2 seconds, or longer
		/// at low frame rates, because LateUpdate resets frameTimer to 0 instead of carrying the
		/// excess over.
		/// </summary>
		private float intervalTime = 0.05f;
		Vector2 UVSize = new Vector2(0.125f,0.125f);
		/// <summary>
		/// Cell origins on an 8 by 8 grid in steps of 0.125, read left to right starting from the
		/// top row; each one pairs with UVSize to select a single cell.
		/// </summary>
		Vector2[] UVPostionArray= 
		{
			new Vector2(0f,0.875f),new Vector2(0.125f,0.875f),new Vector2(0.25f,0.875f),new Vector2(0.375f,0.875f),new Vector2(0.5f,0.875f),new Vector2(0.625f,0.875f),new Vector2(0.75f,0.875f),new Vector2(0.875f,0.875f),
			new Vector2(0f,0.75f),new Vector2(0.125f,0.75f),new Vector2(0.25f,0.75f),new Vector2(0.375f,0.75f),new Vector2(0.5f,0.75f),new Vector2(0.625f,0.75f),new Vector2(0.75f,0.75f),new Vector2(0.875f,0.75f),
			new Vector2(0f,0.625f),new Vector2(0.125f,0.625f),new Vector2(0.25f,0.625f),new Vector2(0.375f,0.625f),new Vector2(0.5f,0.625f),new Vector2(0.625f,0.625f),new Vector2(0.75f,0.625f),new Vector2(0.875f,0.625f),
			new Vector2(0f,0.5f),new Vector2(0.125f,0.5f),new Vector2(0.25f,0.5f),new Vector2(0.375f,0.5f),new Vector2(0.5f,0.5f),new Vector2(0.625f,0.5f),new Vector2(0.75f,0.5f),new Vector2(0.875f,0.5f),
			new Vector2(0f,0.375f),new Vector2(0.125f,0.375f),new Vector2(0.25f,0.375f),new Vector2(0.375f,0.375f),new Vector2(0.5f,0.375f),new Vector2(0.625f,0.375f),new Vector2(0.75f,0.375f),new Vector2(0.875f,0.375f),
			new Vector2(0f,0.25f),new Vector2(0.125f,0.25f),new Vector2(0.25f,0.25f),new Vector2(0.375f,0.25f),new Vector2(0.5f,0.25f),new Vector2(0.625f,0.25f),new Vector2(0.75f,0.25f),new Vector2(0.875f,0.25f),
			new Vector2(0f,0.125f),new Vector2(0.125f,0.125f),new Vector2(0.25f,0.125f),new Vector2(0.375f,0.125f),new Vector2(0.5f,0.125f),new Vector2(0.625f,0.125f),new Vector2(0.75f,0.125f),new Vector2(0.875f,0.125f),
			new Vector2(0f,0f),new Vector2(0.125f,0f),new Vector2(0.25f,0f),new Vector2(0.375f,0f),new Vector2(0.5f,0f),new Vector2(0.625f,0f),new Vector2(0.75f,0f),new Vector2(0.875f,0f),
		};

		public void Init(AdUnit adunit, System.Action<AdUnit> btnAction)
		{
			adUnit = adunit;
			iconImg = transform.Find("RawImage").GetComponent<RawImage>();
			borderImg = GetComponent<Image>();
			button = GetComponent<Button>();
			StartCoroutine(AdResoucesManager.Load(CPUtil.GetFilePath(adunit.AdResouces.IconImg), (obj) => {
				iconImg.texture = obj as Texture;
				// The integer Random.Range excludes its upper bound, so the starting cell is 0 to
				// 63 and always a valid index.
				iconIndex = UnityEngine.Random.Range(0,UVPostionArray.Length);
				iconImg.uvRect = new Rect(UVPostionArray[iconIndex], UVSize);
				borderImg.color = new Color(borderImg.color.r, borderImg.color.g, borderImg.color.b, 0);
				// Clearing first leaves exactly one listener when a tile is initialized again.
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(() => { btnAction?.Invoke(adunit); });
				isInstanced = true;
			}));
		}

		internal void Init(Texture border, Texture iocn, AdUnit unit, System.Action<AdUnit> btnAction)
		{
			adUnit = unit;
			iconImg = transform.Find("RawImage").GetComponent<RawImage>();
			button = GetComponent<Button>();
			borderImg = GetComponent<Image>();
			borderImg.color = new Color(borderImg.color.r, borderImg.color.g, borderImg.color.b, 1);
			iconImg.texture = iocn;
			iconIndex = UnityEngine.Random.Range(0, UVPostionArray.Length);
			iconImg.uvRect = new Rect(UVPostionArray[iconIndex], UVSize);
			borderImg.sprite = CreateSprit((Texture2D)border);
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() =>
			{
				btnAction(unit);
			});
			isInstanced = true;
		}

		private void LateUpdate()
		{
			if (isInstanced)
			{
				frameTimer += Time.deltaTime;
				if (frameTimer >= intervalTime)
				{
					if (iconIndex < UVPostionArray.Length-1)
					{
						iconIndex+=1;
					}
					else
					{
						// On the last cell the index holds while loopWaitTime grows by 0.05 per
						// step. After about 20 to 21 steps it passes 1, and playback restarts at
						// cell 0, so the last cell stays on screen for roughly one second.
						loopWaitTime += intervalTime;
						if (loopWaitTime>1f)
						{
							iconIndex = 0;
							loopWaitTime = 0;
						}
					}
					
					iconImg.uvRect = new Rect(UVPostionArray[iconIndex], UVSize);
					frameTimer = 0;
				}
			}
		}

		private Sprite CreateSprit(Texture2D borderTexture)
		{
			return Sprite.Create(borderTexture, new Rect(0, 0, borderTexture.width, borderTexture.height),new Vector2(0.5f,0.5f));
		}
	}
}
