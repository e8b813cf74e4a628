namespace Utils
{
    /// <summary>
    /// Brightness theme of a background image.
    /// </summary>
    public enum BackgroundType
    {
        Light,
        Dark
    }
}
