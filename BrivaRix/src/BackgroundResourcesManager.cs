/*
 * Maps a level number to a background id and resolves each id into a sprite, an optional particle
 * effect parented to this object, and a theme read from the image's pixels, caching up to three
 * resolved packages.
 */
using UnityEngine;
using System.Collections.Generic;
using Utils;
using SelbeRix.Ads.CP;

public class BackgroundResourcesManager : MonoSingleton<BackgroundResourcesManager>
{
    private class BackgroundInfoPackage
    {
        public Sprite BackgroundImage;
        public GameObject BackgroundEffect;
        public int ID = 1;
        public BackgroundType ThemeType = BackgroundType.Dark;
    }

    private bool needChange;
    private List<BackgroundInfoPackage> pool = new List<BackgroundInfoPackage>();

    private int changeLevelCount = 1;

    void Start()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// Without needChange every level gets id 1; otherwise ids step up once per changeLevelCount
    /// levels, e.g. a count of 3 turns level 7 into 1 + 6/3 = 3.
    /// </summary>
    int GetBackgroundId(int levelId)
    {
        int id = 1;
        if (needChange)
        {
            id += (levelId - 1) / changeLevelCount;
        }
        return id;
    }

    BackgroundInfoPackage GetPackageInfo(int id)
    {
        BackgroundInfoPackage package = pool.Find((x) => { return x.ID == id; });
        if (package == null)
        {
            package = new BackgroundInfoPackage();
            // Ids are padded to two digits, so id 3 looks up PlayUI_Bg_03, falling back to
            // PlayUI_Bg_01 when that texture is absent.
            string key = "PlayUI_Bg_" + id.ToString("00");
            string effect_key = "PlayUI_Bg_"+ id.ToString("00");
            if (ResourceManager.TexturePool(key) != null)
            {
                package.BackgroundImage = ResourceManager.TexturePool(key);
            }
            else
            {
                package.BackgroundImage = ResourceManager.TexturePool("PlayUI_Bg_01");
            }
            if (PlayViewEffectController.Instance.CheckBgContains(effect_key))
            {
                package.BackgroundEffect = PlayViewEffectController.Instance.AddParticle(transform, key).gameObject;
            }
            if (package.BackgroundImage != null)
            {
                package.ThemeType = GetImageType(package.BackgroundImage.texture);
            }
            pool.Add(package);
            // A fourth cached package evicts the earliest added one.
            if (pool.Count > 3)
            {
                pool.RemoveAt(0);
            }
        }
        return package;
    }

    BackgroundType GetImageType(Texture2D image)
    {
        BackgroundType type = BackgroundType.Dark;
        int lightCount = 0; int blackCount = 0;
        // Reads pixels (0,0) to (0,9) of the texture, which must be readable; a pixel counts as
        // light only when all three channels exceed 0.5, and mostly light samples yield Dark while
        // a 5-5 tie yields Light.
        for (int i = 0; i < 10; i++)
        {
            Color pixelColor = image.GetPixel(0, i);
            if (pixelColor.r > 0.5f && pixelColor.g > 0.5f && pixelColor.b > 0.5f)
            {
                lightCount += 1;
            }
            else
            {
                blackCount += 1;
            }
        }
        type = (lightCount > blackCount) ? BackgroundType.Dark : BackgroundType.Light;
        return type;
    }


}
