/*
 * Reads text entries from ResourceManager.TextDataPool by key. A missing key makes GetTextString
 * return null and GetTextData return a new empty TextData, and it leaves the label in SetLabelInfo
 * unchanged.
 */
using BrivaRix.HiBase.Common;
using UnityEngine.UI;

/// <summary>
/// 文本数据字典管理类继承基础字典管理类
/// </summary>
public class PlayViewTextController : Singleton<PlayViewTextController>
{
    public bool ContainsKey(string key)
    {
        return ResourceManager.TextDataPool.ContainsKey(key);
    }
    public string GetTextString(string key)
    {
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            return ResourceManager.TextDataPool[key].Value;
        }

        return null;
    }
    public TextData GetTextData(string key)
    {
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            return ResourceManager.TextDataPool[key];
        }

        return new TextData();
    }
    public void SetLabelInfo(string key, ref Text tempLabel, bool needColor = true, bool needFont = true, bool needfontSize = true)
    {
        // The flags choose which of color, font and font size are copied. A missing key or a null
        // entry leaves the label as it was. The label is changed in place and never reassigned.
        TextData tempData = null;
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            tempData = ResourceManager.TextDataPool[key];
            if (tempData != null)
            {
                if (needColor)
                {
                    tempLabel.color = tempData.FontColor;
                }
                if (needFont)
                {
                    tempLabel.font = tempData.TextFont;
                }
                if (needfontSize)
                {
                    tempLabel.fontSize = tempData.FontSize;
                }
            }
        }
    }
}
