using System.Collections.Generic;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;

namespace BrivaRix.NorteFen.View
{
    /// <summary>
    /// The map page (ExpandLevel): every chapter as a PackBg, blurred while locked, followed by a
    /// PackItem per level; a passed or current level replays on tap. Once every level is done an
    /// extra item leads to the coming soon notice. The shared top bar sits under topObj.
    /// </summary>
    public class PackUI : UIWindowBase
    {
        [SerializeField] private GameObject topObj;
        [SerializeField] private Transform content;
        [SerializeField] private GameObject packBgPrefab;
        [SerializeField] private GameObject packItemPrefab;

        private TopTipsUI topTipsUI;
        private readonly List<PackBg> bgs = new List<PackBg>();
        private readonly List<GameObject> items = new List<GameObject>();

        public override void UIInit(IUIData uiData)
        {
            if (topTipsUI == null)
            {
                topTipsUI = GameViewController.Instance.ShowTopTipsUI(topObj.transform);
            }
            topTipsUI.InitUI(TopTipsUI.TopTipUIType.PackUI);
            Clear();

            PackUIData data = (PackUIData)uiData;
            foreach (Chapter chapter in data.ChapterList)
            {
                PackBg bg = GameObjectPoolManager.GetObj(packBgPrefab).GetComponent<PackBg>();
                bg.transform.SetParent(content, false);
                bg.InitBg(chapter.ChapterInfo.BgResourcesId, chapter.ChapterInfo.SubjectId > data.CurrentChapter.ChapterInfo.SubjectId);
                bgs.Add(bg);
                foreach (LevelData level in chapter.LevelDataList)
                {
                    NewItem().InitPackItemByLevel(data.CurrentLevel, level);
                }
            }
            if (GameViewController.Instance.IsClearance())
            {
                NewItem().SetButtonComingSoon();
            }
        }

        public override void UIReActive()
        {
            topTipsUI.InitUI(TopTipsUI.TopTipUIType.PackUI);
        }

        /// <summary>
        /// As on the start page, a top banner pushes the top bar down by its height.
        /// </summary>
        public override void ShowBanner(BannerType bannerType, float bannerHeight)
        {
            topObj.transform.localPosition = new Vector3(0f, bannerType == BannerType.Top ? -bannerHeight : 0f, 0f);
        }

        private PackItem NewItem()
        {
            GameObject item = Instantiate(packItemPrefab, content);
            item.SetActive(true);
            items.Add(item);
            return item.GetComponent<PackItem>();
        }

        /// <summary>
        /// The levels go, the backgrounds fade out back to the pool.
        /// </summary>
        private void Clear()
        {
            foreach (GameObject item in items)
            {
                Destroy(item);
            }
            items.Clear();
            foreach (PackBg bg in bgs)
            {
                bg.Hide();
            }
            bgs.Clear();
        }
    }
}
