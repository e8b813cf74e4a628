namespace BrivaRix.UIFramework
{
    /// <summary>
    /// The layer a window opens on; a later layer draws above an earlier one. View: full-screen
    /// pages (start, packs); Normal: the full-screen play windows; Window and PopUp: dialogs; Tips:
    /// waits and notices over everything.
    /// </summary>
    public enum UIType
    {
        View,
        Normal,
        Window,
        PopUp,
        Tips
    }
}
