/*
 * Holds static templates, each a prefab path and UI type, for the play screen, the guide layer and
 * the level-complete popup. Each getter returns a new WindowData that copies path and type from
 * its template and attaches the caller's data. The guide window gets no data, and the templates'
 * own UIData objects are not copied out.
 */
using BrivaRix.NorteFen.View.Data;
using BrivaRix.CallaVikView;
using BrivaRix.UIFramework;
using CallaVik.Data;

/// <summary>
/// 管理root下的所有页面
/// </summary>
public class PlayViewManager
{
    //主页面
    private static WindowData GameUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/PlayUI/PlayUI",
        UIType = BrivaRix.UIFramework.UIType.Normal,
        UIData = new GameMainUIData()
    };
    //引导界面
    private static WindowData GuideUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/GuideUI/GuideLayer",
        UIType = BrivaRix.UIFramework.UIType.Normal
    };
    //闯关成功界面
    private static WindowData LevelCompleteUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/LevelCompleteUI/LevelCompleteUI",
        UIType = BrivaRix.UIFramework.UIType.PopUp,
        UIData = new LevelCompleteUIData()
    };

    #region 获取界面数据接口
    public static WindowData GetGameUIWindowData(GameMainUIData uiData)
    {
        // Returns a new object each call, so changes made by callers do not reach the static
        // template.
        return new WindowData()
        {
            Path = GameUIWindowData.Path,
            UIType = GameUIWindowData.UIType,
            UIData = uiData
        };
    }
    public static WindowData GetGuideUIWindowData()
    {
        return new WindowData()
        {
            Path = GuideUIWindowData.Path,
            UIType = GuideUIWindowData.UIType,
        };
    }
    public static WindowData GetLevelCompleteUIWindowData(LevelCompleteUIData uiData)
    {
        return new WindowData()
        {
            Path = LevelCompleteUIWindowData.Path,
            UIType = LevelCompleteUIWindowData.UIType,
            UIData = uiData
        };
    }
    #endregion
}
