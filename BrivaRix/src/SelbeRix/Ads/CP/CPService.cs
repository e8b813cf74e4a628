/*
 * Loads the ad configuration and turns it into a list of ready ad units for the current level,
 * exposed to game code as a singleton component. Init posts the request settings to the server,
 * and RequestHiCP stores the response, or falls back to the cached copy when the response is
 * empty. It then creates the ad player and raises OnInitalize. After that, UpdateCP picks the
 * ready units for a level, sorts them by weight, and asks the player to prepare their videos.
 * GetAdBoxItems builds UI items for that list. Other classes raise the public show, click, close
 * and install events through the internal Excute methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;

namespace SelbeRix.Ads.CP
{
    public class CPService : MonoSingleton<CPService>, IHiCP
    {
        private const string ServerAPI = "https://cp-api.example/v1/cp";

        private HiCP hiCP;
        /// <summary>
        /// Starts empty, so GetAdBoxItems returns no items until an UpdateCP call finds ready
        /// units.
        /// </summary>
        private List<AdUnit> readyList = new List<AdUnit>();
        public event Action OnInitalize;
        public event Action OnAdsPrepareCompleted;

        public event Action<string> OnAdShowed;
        public event Action<string> OnAdClicked;
        public event Action<string> OnAdClosed;
        public event Action<string> OnInstallClicked;

        public void Init(string aid, int version, int target, string country)
        {
            APIConfig api = new APIConfig();
            api.Aid = aid;
            api.Version = version;
            api.Target = target;
            api.Country = country;
            string requestJson = JsonConvert.SerializeObject(api);
            // The callback reads the response text without checking the request result; an empty
            // body sends RequestHiCP to the cached file.
            StartCoroutine(WebRequest.Post(ServerAPI, requestJson, (request) =>
            {
                string json = request.downloadHandler.text;
                Debug.Log("cpjson: " + json);
                RequestHiCP(json);
            }));
        }

        /// <summary>
        /// When no unit is ready, readyList keeps its previous contents and no preparation starts.
        /// </summary>
        public void UpdateCP(int levelId)
        {
            List<AdUnitHandler> readyHandlerList = GetCPUnit(hiCP, levelId);
            if (readyHandlerList != null && readyHandlerList.Count > 0)
            {
                readyList = new List<AdUnit>();
                Debug.Log("readyAdUnitList=============" + readyHandlerList.Count);
                readyHandlerList.ForEach(t =>
                {
                    readyList.Add(t.AdUnit);
                });
                PrepareAds(readyList);
            }
            else
            {
                Debug.Log("hicp adunit count: 0");
            }
        }

        /// <summary>
        /// A count of 0 means every ready unit, and a count larger than the list is capped at the
        /// list size, so a count of 5 with 3 ready units gives 3 items in weight order.
        /// </summary>
        public List<GameObject> GetAdBoxItems(int count = 0)
        {
            List<GameObject> boxItems = new List<GameObject>();
            if (count == 0)
            {
                count = readyList.Count;
            }
            if (readyList.Count > 0)
            {
                for (int i = 0; i < count && i < readyList.Count; i++)
                {
                    GameObject item = GetAdBoxNoBorder(readyList[i]);
                    boxItems.Add(item);
                }
            }
            return boxItems;
        }

        /// <summary>
        /// A non-empty response replaces the cached hicp.txt, so later runs with an empty response
        /// can still start from the last good configuration.
        /// </summary>
        private void RequestHiCP(string json)
        {
            if (!String.IsNullOrEmpty(json))
            {
                hiCP = JsonConvert.DeserializeObject<HiCP>(json);
                FileController.Instance.Delete(CPUtil.GetFilePath("hicp/hicp.txt"));
                FileController.Instance.CreateFile(CPUtil.GetFilePath("hicp/hicp.txt"), json);
                CreateAdPlayer();
                if (OnInitalize != null)
                {
                    OnInitalize();
                }
            }
            else
            {
                // Reads the file written by an earlier successful response, under the hicp folder,
                // in a coroutine, so hiCP stays null until the callback runs.
                StartCoroutine(AdResoucesManager.LoadText(CPUtil.GetFilePath("hicp/hicp.txt"), (str) =>
                {
                    hiCP = JsonConvert.DeserializeObject<HiCP>(str);
                    CreateAdPlayer();
                    if (OnInitalize != null)
                    {
                        OnInitalize();
                    }
                }));
            }
        }

        /// <summary>
        /// Building a CPStrategyHandler also builds an AdUnitHandler for each of the strategy's
        /// units, which starts downloads for units whose files are missing.
        /// </summary>
        private List<AdUnitHandler> GetCPUnit(HiCP hiCP, int levelId)
        {
            List<AdUnitHandler> readyAdUnitHandlerList = new List<AdUnitHandler>();
            if (hiCP != null)
            {
                for (int i = 0; i < hiCP.CPStrategies.Count; i++)
                {
                    CPStrategyHandler cpStrategyHandler = new CPStrategyHandler(hiCP.CPStrategies[i], levelId);
                    if (cpStrategyHandler.ReadyAdUnitHandlerList != null && cpStrategyHandler.ReadyAdUnitHandlerList.Count > 0)
                    {
                        readyAdUnitHandlerList.AddRange(cpStrategyHandler.ReadyAdUnitHandlerList);
                    }
                }
            }

            // Compares handler references and keeps the first of each, deleting from the end so
            // earlier indices stay valid.
            for (int i = 0; i < readyAdUnitHandlerList.Count; i++)
            {
                for (int j = readyAdUnitHandlerList.Count - 1; j > i; j--)
                {
                    if (readyAdUnitHandlerList[i] == readyAdUnitHandlerList[j])
                    {
                        readyAdUnitHandlerList.RemoveAt(j);
                    }
                }
            }

            // LINQ's ordering is stable, so units with equal Weight keep the order their
            // strategies listed them in.
            readyAdUnitHandlerList = readyAdUnitHandlerList.OrderByDescending(x => x.AdUnit.Weight).ToList();

            return readyAdUnitHandlerList;
        }

        private void PrepareAds(List<AdUnit> readyList)
        {
            if (readyList != null && readyList.Count > 0)
            {
                int AdsCompletedCount = 0;
                AdPlayerController.Instance.PrepareVideos(readyList, () =>
                {
                    AdsCompletedCount++;
                    // Fires once the callback has run as many times as the list has entries; with
                    // 3 units it fires on the third call.
                    if (readyList.Count > 0 && AdsCompletedCount == readyList.Count)
                    {
                        if (OnAdsPrepareCompleted != null)
                        {
                            OnAdsPrepareCompleted();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Expects an object at RootUI/UI/UIRoot to exist; the player is parented there and its
        /// offsets are zeroed so its RectTransform fills the parent.
        /// </summary>
        private void CreateAdPlayer()
        {
            GameObject uiRoot = GameObject.Find("RootUI/UI/UIRoot");
            GameObject res = AdResoucesManager.LoadResource(CPUtil.GetHiCPPrefabPath("AdPlayerController"));
            GameObject adUi = Instantiate(res);
            adUi.transform.parent = uiRoot.transform;
            adUi.transform.localPosition = Vector3.zero;
            adUi.transform.localScale = Vector3.one;
            adUi.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            adUi.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            Canvas canvas = adUi.GetComponent<Canvas>();
            canvas.overrideSorting = true;
            AdPlayerController.Instance.Init();
        }

        /// <summary>
        /// Clicking the item plays that unit's ad through the shared player, with false as the
        /// second argument.
        /// </summary>
        private GameObject GetAdBoxNoBorder(AdUnit adUnit)
        {
            GameObject res = AdResoucesManager.LoadResource(CPUtil.GetHiCPPrefabPath("AdBoxItemUI"));
            GameObject item = GameObject.Instantiate(res);
            if (item != null)
            {
                item.transform.localScale = Vector3.one;
                AdBoxItem abItem = item.GetComponent<AdBoxItem>();
                abItem.Init(adUnit, (obj) =>
                {
                    AdPlayerController.Instance.PlayAd(adUnit, false);
                });
            }
            return item;
        }

        /// <summary>
        /// These four methods let other classes in the assembly raise the public events, which
        /// nothing outside this class can invoke directly.
        /// </summary>
        internal void OnAdShowedExcute(string adUnitId)
        {
            OnAdShowed?.Invoke(adUnitId);
        }

        internal void OnAdClickedExcute(string adUnitId)
        {
            OnAdClicked?.Invoke(adUnitId);
        }

        internal void OnAdClosedExcute(string adUnitId)
        {
            OnAdClosed?.Invoke(adUnitId);
        }

        internal void OnInstallClickedExcute(string adUnitId)
        {
            OnInstallClicked?.Invoke(adUnitId);
        }
    }
}
