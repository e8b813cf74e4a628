using System.Collections.Generic;
using BrivaRix.Common.Helper;
using SelbeRix.Ads.CP;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// Opens, refreshes and closes the windows. A window is made once from the prefab at its
    /// WindowData.Path, under the layer of its UIType in UIRoot, and kept for its next opening. The
    /// open windows form a stack: showing a View (a page) closes every other window, an open
    /// full-screen window (View or Normal) hides the windows on the layers under its own, and when
    /// the top window closes the one under it comes back (UIReActive).
    /// </summary>
    public class HiUIManager : MonoSingleton<HiUIManager>
    {
        /// <summary>Each layer starts 1000 sorting orders above the one before it.</summary>
        private const int LayerOrderStep = 1000;
        /// <summary>A window opening on a layer draws 100 above the windows already open on it.</summary>
        private const int WindowOrderStep = 100;
        /// <summary>The game shows its banner at the top only (GameController.ResetBanner).</summary>
        private const BannerType BannerSide = BannerType.Top;

        private readonly Dictionary<UIType, Transform> layers = new Dictionary<UIType, Transform>();
        private readonly Dictionary<string, UIWindowBase> windows = new Dictionary<string, UIWindowBase>();
        private readonly List<WindowData> openWindows = new List<WindowData>();
        private bool isBannerShow;

        /// <summary>
        /// The scene's canvas at RootUI/UI/UIRoot, which every window lives under, with one child per
        /// UIType layer.
        /// </summary>
        public GameObject UIRoot { get; private set; }

        private void Awake()
        {
            UIRoot = GameObject.Find("RootUI/UI/UIRoot");
            // The screens are laid out for a 750 x 1334 reference.
            UIRoot.GetComponent<CanvasScaler>().referenceResolution = new Vector2(750, 1334);
            foreach (UIType type in System.Enum.GetValues(typeof(UIType)))
            {
                GameObject layer = new GameObject(type.ToString(), typeof(RectTransform));
                layer.transform.SetParent(UIRoot.transform, false);
                layers[type] = layer.transform;
            }
        }

        /// <summary>
        /// Opens the window on top of its layer, or brings it back on top and opens it again with
        /// the new data when it is open already.
        /// </summary>
        public void Show(WindowData windowData)
        {
            UIWindowBase window = Load(windowData);
            int index = IndexOf(windowData);
            if (index >= 0)
            {
                openWindows.RemoveAt(index);
            }
            if (windowData.UIType == UIType.View)
            {
                for (int i = openWindows.Count - 1; i >= 0; i--)
                {
                    CloseWindow(openWindows[i]);
                }
                openWindows.Clear();
            }

            window.transform.SetAsLastSibling();
            window.SortingOrder = LayerOrderStep * ((int)windowData.UIType + 1)
                + WindowOrderStep * openWindows.FindAll(t => t.UIType == windowData.UIType).Count;
            Canvas canvas = window.GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.overrideSorting = true;
                canvas.sortingOrder = window.SortingOrder;
            }
            window.gameObject.SetActive(true);
            // The window joins the stack only after its init, so a Close() from inside the init
            // (the play window starts its level this way) acts on the windows under it.
            window.UIInit(windowData.UIData);
            openWindows.Add(windowData);
            window.ShowBanner(BannerSide, BannerHeight);
            RefreshVisible();
        }

        /// <summary>
        /// Hands new data to the window if it is open.
        /// </summary>
        public void Refresh(WindowData windowData)
        {
            UIWindowBase window = GetWindow(windowData);
            if (window != null)
            {
                window.UIDataChanged(windowData.UIData);
            }
        }

        /// <summary>
        /// The open window of that path, or null.
        /// </summary>
        public UIWindowBase GetWindow(WindowData windowData)
        {
            return IndexOf(windowData) >= 0 ? windows[windowData.Path] : null;
        }

        /// <summary>
        /// Closes the top window, leaving the page (View) under the others open.
        /// </summary>
        public void Close()
        {
            for (int i = openWindows.Count - 1; i >= 0; i--)
            {
                if (openWindows[i].UIType != UIType.View)
                {
                    CloseAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Closes the window of that path if it is open.
        /// </summary>
        public void Close(WindowData windowData)
        {
            int index = IndexOf(windowData);
            if (index >= 0)
            {
                CloseAt(index);
            }
        }

        public void OnBannerChanged(bool isShow)
        {
            isBannerShow = isShow;
        }

        /// <summary>
        /// Lets every open window lay out again for the banner as it is now.
        /// </summary>
        public void RefreshAllViewBannerState()
        {
            for (int i = 0; i < openWindows.Count; i++)
            {
                windows[openWindows[i].Path].ShowBanner(BannerSide, BannerHeight);
            }
        }

        private float BannerHeight
        {
            get
            {
                return isBannerShow ? DPHelper.GetBannerHeightPixel() : 0f;
            }
        }

        private UIWindowBase Load(WindowData windowData)
        {
            UIWindowBase window;
            if (!windows.TryGetValue(windowData.Path, out window) || window == null)
            {
                GameObject prefab = Resources.Load<GameObject>(windowData.Path);
                GameObject go = Instantiate(prefab, layers[windowData.UIType]);
                go.name = prefab.name;
                window = go.GetComponent<UIWindowBase>();
                windows[windowData.Path] = window;
            }
            else
            {
                window.transform.SetParent(layers[windowData.UIType], false);
            }
            return window;
        }

        private int IndexOf(WindowData windowData)
        {
            return openWindows.FindIndex(t => t.Path == windowData.Path);
        }

        private void CloseAt(int index)
        {
            bool wasTop = index == openWindows.Count - 1;
            WindowData windowData = openWindows[index];
            openWindows.RemoveAt(index);
            CloseWindow(windowData);
            RefreshVisible();
            if (wasTop && openWindows.Count > 0)
            {
                windows[openWindows[openWindows.Count - 1].Path].UIReActive();
            }
        }

        private void CloseWindow(WindowData windowData)
        {
            UIWindowBase window = windows[windowData.Path];
            window.CloseBanner();
            window.Closed();
            window.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the windows on the layers under the highest layer that holds an open full-screen
        /// window (View or Normal) and shows the others.
        /// </summary>
        private void RefreshVisible()
        {
            int coveringLayer = 0;
            foreach (WindowData windowData in openWindows)
            {
                if (windowData.UIType == UIType.View || windowData.UIType == UIType.Normal)
                {
                    coveringLayer = Mathf.Max(coveringLayer, (int)windowData.UIType);
                }
            }
            foreach (WindowData windowData in openWindows)
            {
                windows[windowData.Path].gameObject.SetActive((int)windowData.UIType >= coveringLayer);
            }
        }
    }
}
