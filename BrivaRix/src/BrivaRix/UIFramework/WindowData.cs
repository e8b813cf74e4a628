namespace BrivaRix.UIFramework
{
    /// <summary>
    /// What HiUIManager needs to open a window: its prefab, its layer and the data handed to it.
    /// </summary>
    public class WindowData
    {
        /// <summary>Resources path of the window prefab; it also names the window.</summary>
        public string Path { get; set; }

        public UIType UIType { get; set; }

        public IUIData UIData { get; set; }
    }
}
