/*
 * Plays full-screen video ads from local files. PrepareVideos creates or reuses a pooled
 * VideoPlayer per unit, each rendering into its own RenderTexture, and registers the player and
 * texture by file name once preparation completes. PlayAd stops the previous video and plays the
 * chosen one, then swaps its texture into the panel after a few frames and shows the panel. It
 * also pops in the close and download buttons after delays, loads button art and refreshes the
 * bottom strip of the other ads. Clicks, shows, closes and install clicks are reported to
 * CPService.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
namespace SelbeRix.Ads.CP {

	public class AdPlayerController : MonoSingleton<AdPlayerController>
	{
		[SerializeField] private RawImage adPlayerImage;
		[SerializeField] private Button btnClose;
		[SerializeField] private Button btnDownload;
		private GameObject adPlayer;
		private GameObject adParent;
		private Coroutine btnDownloadCoroutine;
		private Coroutine btnCloseCoroutine;

		private string currentAd;
		private AdUnit currentUnit;
		private RenderTexture currentRenderTexture;

		/// <summary>
		/// Keyed by the text after the url's last slash and filled by PrepareVedioComplete, while
		/// PlayAd and PlayVideoByName look entries up with AdResouces.Video. A unit therefore plays
		/// only if its Video holds that bare file name; imageDic shares these keys.
		/// </summary>
		private Dictionary<string, VideoPlayer> videoDic = new Dictionary<string, VideoPlayer>();
		private Dictionary<string, RenderTexture> imageDic = new Dictionary<string, RenderTexture>();
		private List<AdUnit> adUnitList = new List<AdUnit>();

		private Tweener bBtnTween;
		private Tweener scrollTween;
		private CanvasGroup canvas;
		/// <summary>
		/// Holds every player ever created; CreateVideoObj reuses the inactive ones.
		/// </summary>
		private List<VideoPlayer> videoPool = new List<VideoPlayer>();
		/// <summary>
		/// A single shared callback: each PrepareVideo call with a non-null action replaces it, and
		/// every player that finishes preparing invokes the latest one.
		/// </summary>
		private Action prepareCompletedAction;

		/// <summary>
		/// Caches the CanvasGroup that SetAdCanvasState writes to, so it must run before any ad is
		/// shown or hidden.
		/// </summary>
		public void Init()
		{
			btnClose.onClick.AddListener(OnBtnCloseClick);
			btnDownload.onClick.AddListener(OnBtnDownloadClick);
			canvas = GetComponent<CanvasGroup>();
			SetAdCanvasState(false);
		}

		/// <summary>
		/// Calls action once per unit that already has a pooled player, and once per new player as
		/// it finishes preparing; a unit whose file is missing gets no call. For example, three
		/// units with one already pooled give one immediate call and up to two later ones.
		/// </summary>
		public void PrepareVideos(List<AdUnit> adUnitList, Action action = null)
		{
			this.adUnitList = adUnitList;
			if (videoPool.Count > 0)
			{
				for (int i = 0; i < videoPool.Count; i++)
				{
					// A player matches a unit when its url is the unit's video file path.
					if (!adUnitList.Exists(o => videoPool[i].url == CPUtil.GetFilePath(o.AdResouces.Video)))
					{
						videoPool[i].gameObject.SetActive(false);
					}
				}
			}
			for (int i = 0; i < adUnitList.Count; i++)
			{
				if (!videoPool.Exists(o => o.url == CPUtil.GetFilePath(adUnitList[i].AdResouces.Video)))
				{
					PrepareVideo(adUnitList[i], action);
				}
				else
				{
					action?.Invoke();
				}
			}
		}

		/// <summary>
		/// 准备视频播放器
		/// </summary>
		/// <param name="adunit">广告单元</param>
		/// <param name="action">. 播放器准备好时回调</param>
		private void PrepareVideo(AdUnit adunit, Action action = null)
		{
			string path = CPUtil.GetFilePath(adunit.AdResouces.Video);
			// Units whose video file is absent get no player, so PlayAd ignores them.
			if (!File.Exists(path))
			{
				return;
			}

			if (action != null)
			{
				prepareCompletedAction = action;
			}

			if (adPlayer == null)
			{
				adPlayer = AdResoucesManager.LoadResource(CPUtil.GetHiCPPrefabPath("AdVideo"));
			}
			GameObject player =  CreateVideoObj(adPlayer);

			VideoPlayer video = player.GetComponent<VideoPlayer>();
			video.playOnAwake = false;
			video.isLooping = adunit.IsLoop;
			video.waitForFirstFrame = true;
			// Each player gets its own 1024 by 1624 target without a depth buffer; a reused
			// player's previous target is released before it is replaced.
			RenderTexture tex = new RenderTexture(1024, 1624, 0);
			video.renderMode = VideoRenderMode.RenderTexture;
			tex.format = RenderTextureFormat.Default;
			if (video.targetTexture != null)
			{
				video.targetTexture.Release();
			}
			video.targetTexture = tex;
			video.source = VideoSource.Url;
			video.url = path;

			video.audioOutputMode = VideoAudioOutputMode.AudioSource;
			video.IsAudioTrackEnabled(0);
			video.controlledAudioTrackCount = 1;
			video.SetTargetAudioSource(0, player.GetComponent<AudioSource>());
			video.Prepare();
			// The handler is added after Prepare; it is removed first, so a reused pooled player
			// raises the callback once.
			video.prepareCompleted -= PrepareVedioComplete;
			video.prepareCompleted += PrepareVedioComplete;
		}

		private GameObject CreateVideoObj(GameObject adPlayer)
		{
			GameObject player = null;
			// Reuses the first inactive pooled player. Otherwise it instantiates the prefab under
			// a VideoPool root, created on first use, and adds it to the pool.
			if (videoPool.Exists(o=>!o.gameObject.activeInHierarchy))
			{
				player = videoPool.Find(o => !o.gameObject.activeInHierarchy).gameObject;
				player.SetActive(true);
			}
			else
			{
				player = Instantiate(adPlayer);
				if (adParent == null)
				{
					adParent = new GameObject("VideoPool");
				}
				player.transform.parent = adParent.transform;
				videoPool.Add( player.GetComponent<VideoPlayer>());
			}
			return player;
		}

		public void PlayAd(AdUnit adUnit, bool isOpenAdPlayer = true)
		{
			// A unit whose player has not finished preparing, or has no video file, is not played.
			if (!videoDic.ContainsKey(adUnit.AdResouces.Video))
			{
				return;
			}
			MonoSingleton<CPService>.Instance.OnAdClickedExcute(adUnit.AdUnitId);
			// Both buttons are hidden here; PlayVideoByName brings them back after its delays.
			ShowDownloadBtn(false);
			ShowCloseBtn(false);
			StartCoroutine(PlayVideoByName(adUnit, isOpenAdPlayer));
			RefreshButtonImage(adUnit);
			StartCoroutine(RefreshAdScrollViewUI(adUnit));
			currentUnit = adUnit;
			if (currentUnit != null)
			{
				Debug.Log(AdUnitExecute.GetAdjImpressionURL(currentUnit));
				StartCoroutine(WebRequest.Get(AdUnitExecute.GetAdjImpressionURL(currentUnit)));
			}
		}

		private void PrepareVedioComplete(VideoPlayer source)
		{
			// For example, a url ending in /videos/clip.mp4 gives the key clip.mp4; a player
			// prepared again for the same file overwrites its entries.
			string vedioName = source.url.Substring(source.url.LastIndexOf("/") + 1);
			if (!videoDic.ContainsKey(vedioName))
			{
				videoDic.Add(vedioName, source);
				imageDic.Add(vedioName, source.targetTexture);
			}
			else
			{
				videoDic[vedioName] = source;
				imageDic[vedioName] = source.targetTexture;
			}
			prepareCompletedAction?.Invoke();
		}

		private void RefreshButtonImage(AdUnit adUnit)
		{
			StartCoroutine(AdResoucesManager.Load(CPUtil.GetFilePath(adUnit.AdResouces.DownloadBtnImg), (obj) => {
				RawImage downloadBtnImg = btnDownload.GetComponent<RawImage>();
				downloadBtnImg.texture = obj as Texture;
				downloadBtnImg.SetNativeSize();
			}));

			StartCoroutine(AdResoucesManager.Load(CPUtil.GetFilePath(adUnit.AdResouces.CloseBtnImg), (obj) => {
				RawImage closeBtnImg = btnClose.GetComponent<RawImage>();
				closeBtnImg.texture = obj as Texture;
				closeBtnImg.SetNativeSize();
			}));
		}

		private IEnumerator RefreshAdScrollViewUI(AdUnit currentAdUnit)
		{
			// The strip is created once under this panel, pinned to the bottom of the safe area
			// with a height of 200, and reused on later plays.
			AdScrollView bottomUI = GetComponentInChildren<AdScrollView>();
			if (bottomUI == null)
			{
				GameObject aDScrollView = AdResoucesManager.LoadResource(CPUtil.GetHiCPPrefabPath("AdScrollViewUI"));
				GameObject scrollViewObj = Instantiate(aDScrollView);
				scrollViewObj.transform.parent = transform;
				scrollViewObj.transform.localScale = Vector3.one;
				RectTransform rect = scrollViewObj.GetComponent<RectTransform>();
				rect.anchoredPosition3D = new Vector3(0, Screen.safeArea.yMin, 0);
				rect.offsetMax = new Vector2(0, 200);
				rect.offsetMin = new Vector2(0, 0);
				bottomUI = scrollViewObj.GetComponent<AdScrollView>();
			}

			Texture bg = null;
			Texture border = null;
			// Background and border load one after the other. The strip is rebuilt only when both
			// arrive non-null, but the viewport slide below runs either way.
			yield return StartCoroutine(AdResoucesManager.Load(CPUtil.GetFilePath(currentAdUnit.AdResouces.BgImg), (obj) => {
				bg = (Texture)obj;
			}));
			yield return StartCoroutine(AdResoucesManager.Load(CPUtil.GetFilePath(currentAdUnit.AdResouces.BorderImg), (obj) => {
				border = (Texture)obj;
			}));

			if (bg != null && border != null)
			{
				bottomUI.Init(adUnitList, currentAdUnit, bg, border);
			}
			RectTransform rectViewport = bottomUI.transform.Find("Scroll View/Viewport").GetComponent<RectTransform>();
			TweenPosition(rectViewport, 1);
		}

		/// <summary>
		/// 通过视频资源文件名.播放视频
		/// </summary>
		/// <param name="unit">广告单元</param>
		/// <param name="isOpenAdPlayer">是否打开广告播放器</param>
		private IEnumerator PlayVideoByName(AdUnit unit, bool isOpenAdPlayer)
		{
			// Pending button pop-ins from the previous ad are cancelled so they cannot appear over
			// the new one.
			if (btnDownloadCoroutine != null)
			{
				StopCoroutine(btnDownloadCoroutine);
			}

			if (btnCloseCoroutine != null)
			{
				StopCoroutine(btnCloseCoroutine);
			}

			if (!string.IsNullOrEmpty(currentAd))
			{
				StopVideo(currentAd);
			}
				currentAd = unit.AdResouces.Video;
				videoDic[currentAd].Play();
				// There is no timeout here. The texture is swapped in only once the player reports
				// frame 2 or later, then after one more frame and the end of that frame.
				while (videoDic[currentAd].frame < 2)
				{
					yield return null;
				}
			yield return null;
			adPlayerImage.texture = imageDic[currentAd];
			yield return new WaitForEndOfFrame();
			if (canvas != null && canvas.alpha == 0)
			{
				SetAdCanvasState(true);
			}

			btnDownloadCoroutine = StartCoroutine(PointReachedAction(unit));
			btnCloseCoroutine = StartCoroutine(BtnCloseTween());

			MonoSingleton<CPService>.Instance.OnAdShowedExcute(unit.AdUnitId);
		}

		private IEnumerator PointReachedAction(AdUnit unit)
		{
			// The download button appears BtnShowTime seconds after the video is shown, scaling up
			// from zero over 0.3 seconds.
			yield return Yielders.GetWaitForSeconds(unit.BtnShowTime);
			ShowDownloadBtn(true);
			RectTransform rect = btnDownload.GetComponent<RectTransform>();
			TweenScale(rect, 0.3f);

		}


		/// <summary>
		/// 停止播放视频
		/// </summary>
		private void StopVideo(string currentVedio)
		{
			if (videoDic.ContainsKey(currentVedio))
			{
				VideoPlayer player = videoDic[currentVedio];
				if (player != null)
				{
					player.frame = 0;
					player.Stop();
				}
			}

		}

		private void StopAllVideo()
		{
			foreach (var item in videoDic)
			{
				VideoPlayer player = item.Value;
				if (player != null)
				{
					player.frame = 0;
					player.Stop();
				}
			}
		}


		/// <summary>
		/// Stops every prepared player, not just the current one, and hides the panel; PlayAd must
		/// already have set currentUnit.
		/// </summary>
		private void OnBtnCloseClick()
		{
			StopAllVideo();
			SetAdCanvasState(false);
			MonoSingleton<CPService>.Instance.OnAdClosedExcute(currentUnit.AdUnitId);
		}

		private void OnBtnDownloadClick()
		{
			if (currentUnit != null)
			{
				MonoSingleton<CPService>.Instance.OnInstallClickedExcute(currentUnit.AdUnitId);
				Application.OpenURL(AdUnitExecute.GetAdjClickURL(currentUnit));
			}
		}

		private void ShowDownloadBtn(bool state)
		{
			if (btnDownload != null && btnDownload.gameObject != null)
			{
				btnDownload.gameObject.SetActive(state);
			}
		}

		private void ShowCloseBtn(bool state)
		{
			if (btnClose != null && btnClose.gameObject != null)
			{
				btnClose.gameObject.SetActive(state);
			}
		}

		/// <summary>
		/// Both buttons share one tween handle: starting a scale tween kills the running one
		/// without completing it, and nothing tweens while this object is inactive.
		/// </summary>
		private void TweenScale(RectTransform btnRect, float duration)
		{
			if (gameObject.activeSelf)
			{
				if (bBtnTween != null)
				{
					bBtnTween.Kill(false);
				}
				btnRect.localScale = Vector3.zero;
				bBtnTween = btnRect.DOScale(Vector3.one, duration);
			}
			
		}

		IEnumerator BtnCloseTween()
		{
			yield return Yielders.GetWaitForSeconds(0.5f);
			ShowCloseBtn(true);
			RectTransform rect = btnClose.GetComponent<RectTransform>();
					TweenScale(rect, 0.3f);
		}

		private void TweenPosition(RectTransform rect,float duration)
		{
			if (gameObject.activeSelf)
			{
				if (scrollTween !=null)
				{
					scrollTween.Kill(false);
				}
				// Jumps the viewport to world x -20 instantly, then eases it to world x 0 with
				// OutQuart; both moves are in world space, not anchored position.
				rect.transform.DOMoveX(-20, 0,false);
				scrollTween = rect.DOMoveX(0, duration,false).SetEase(Ease.OutQuart); 
			}
		}

		private void SetAdCanvasState(bool isShow)
		{
			if (isShow)
			{
				// Alpha and raycast blocking change together, so a hidden panel also lets touches
				// pass through to what lies beneath.
				canvas.alpha = 1;
				canvas.blocksRaycasts = true;
			}
			else
			{
				canvas.alpha = 0;
				canvas.blocksRaycasts = false;
			}
			
		}
	}
}
