using System.Collections.Generic;
using BrivaRix.HiBase.Common;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's shared assets by key, each kind from its own Resources folder: the texts of the text
/// table, sprites, effect prefabs and the pooled prefabs.
/// </summary>
public static class ResourceManager
{
    /// <summary>
    /// JSON object: key -> {"Value": text, "Font": name in Font/, "Size": int, "Color": [r, g, b, a]};
    /// all but Value may be left out.
    /// </summary>
    private const string TextTablePath = "ConfigData/TextData";
    private const string FontFolder = "Font/";
    private const string TextureFolder = "TexturePool/";
    private const string EffectFolder = "EffectPool/";
    private const string PrefabFolder = "PrefabPool";

    private static Dictionary<string, TextData> textDataPool;
    private static Dictionary<string, GameObject> prefabPool;

    private class TextRow
    {
        public string Value;
        public string Font;
        public int Size;
        public float[] Color;
    }

    /// <summary>
    /// Every text of the game by key, read from the text table on first use.
    /// </summary>
    public static Dictionary<string, TextData> TextDataPool
    {
        get
        {
            if (textDataPool == null)
            {
                textDataPool = new Dictionary<string, TextData>();
                string table = Resources.Load<TextAsset>(TextTablePath).text;
                foreach (KeyValuePair<string, TextRow> row in JsonConvert.DeserializeObject<Dictionary<string, TextRow>>(table))
                {
                    TextData textData = new TextData { Value = row.Value.Value, FontSize = row.Value.Size };
                    if (row.Value.Font != null)
                    {
                        textData.TextFont = Resources.Load<Font>(FontFolder + row.Value.Font);
                    }
                    if (row.Value.Color != null)
                    {
                        float[] c = row.Value.Color;
                        textData.FontColor = new Color(c[0], c[1], c[2], c[3]);
                    }
                    textDataPool.Add(row.Key, textData);
                }
            }
            return textDataPool;
        }
    }

    /// <summary>
    /// The prefabs in Resources/PrefabPool by name, loaded on first use.
    /// </summary>
    public static Dictionary<string, GameObject> PrefabPool
    {
        get
        {
            if (prefabPool == null)
            {
                prefabPool = new Dictionary<string, GameObject>();
                foreach (GameObject prefab in Resources.LoadAll<GameObject>(PrefabFolder))
                {
                    prefabPool[prefab.name] = prefab;
                }
            }
            return prefabPool;
        }
    }

    public static Sprite TexturePool(string key)
    {
        return Resources.Load<Sprite>(TextureFolder + key);
    }

    /// <summary>
    /// The effect prefab of that name, or null when there is none.
    /// </summary>
    public static GameObject EffectPool(string key)
    {
        return Resources.Load<GameObject>(EffectFolder + key);
    }
}
