using UnityEngine;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// Base of every window. HiUIManager makes a window once from its prefab and keeps it; the
    /// hooks below are called as it opens, changes, comes back on top, relayouts for the banner
    /// and closes.
    /// </summary>
    public class UIWindowBase : MonoBehaviour
    {
        /// <summary>
        /// The sorting order HiUIManager gave the window's canvas when it opened.
        /// </summary>
        internal int SortingOrder;

        /// <summary>
        /// The highest sorting order among the window's canvases; effects and windows that must
        /// draw over it use this or more.
        /// </summary>
        public int MaxSortingOrder
        {
            get
            {
                int max = SortingOrder;
                foreach (Canvas canvas in GetComponentsInChildren<Canvas>(true))
                {
                    if (canvas.sortingOrder > max)
                    {
                        max = canvas.sortingOrder;
                    }
                }
                return max;
            }
        }

        /// <summary>
        /// The window opens (again) with data, which may be null. A window that reads no data
        /// overrides UIInit().
        /// </summary>
        public virtual void UIInit(IUIData data)
        {
            UIInit();
        }

        public virtual void UIInit()
        {
        }

        /// <summary>
        /// New data for the open window (HiUIManager.Refresh).
        /// </summary>
        public virtual void UIDataChanged(IUIData data)
        {
        }

        /// <summary>
        /// The window is on top again: the window above it closed.
        /// </summary>
        public virtual void UIReActive()
        {
        }

        /// <summary>
        /// Lays out around the banner; bannerHeight is 0 while no banner shows.
        /// </summary>
        public virtual void ShowBanner(BannerType bannerType, float bannerHeight)
        {
        }

        /// <summary>
        /// The window closes: its banner layout goes back to rest.
        /// </summary>
        public virtual void CloseBanner()
        {
        }

        /// <summary>
        /// The window has closed and is hidden until it opens again.
        /// </summary>
        public virtual void Closed()
        {
        }
    }
}
