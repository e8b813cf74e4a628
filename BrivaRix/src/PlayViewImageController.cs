/*
 * Looks up sprites by key in ResourceManager.TexturePool. ContainsKey relies on the Sprite-to-bool
 * conversion, and GetImage returns null when no sprite exists.
 */
using UnityEngine;

/// <summary>
/// 图片数据字典管理类继承基础字典管理类
/// </summary>
public class PlayViewImageController : Singleton<PlayViewImageController>
{
    public bool ContainsKey(string key)
    {
        return ResourceManager.TexturePool(key);
    }
    public Sprite GetImage(string key)
    {
        if (ResourceManager.TexturePool(key) != null)
        {
            return ResourceManager.TexturePool(key);
        }
        return null;
    }
}
