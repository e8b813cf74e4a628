/// <summary>
/// Marks the data object handed to a window.
/// </summary>
public interface IUIData
{
}
