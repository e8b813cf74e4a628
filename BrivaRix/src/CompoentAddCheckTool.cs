/*
 * On Start, walks two inspector-filled lists and makes sure each non-null object carries a
 * BreathEffect or a ScreenAdaptImage respectively.
 */
using UnityEngine;
using System.Collections.Generic;
using Utils;


public class CompoentAddCheckTool : MonoBehaviour
{

    public List<GameObject> CheckBreathEffectList = new List<GameObject>();
    public List<GameObject> CheckScreenAdaptImageList = new List<GameObject>();

    void Start()
    {
        for (int i = 0,count = CheckBreathEffectList.Count; i < count; i++)
        {
            GameObject obj = CheckBreathEffectList[i];
            if(obj != null)
            {
                AddBreathEffect(obj);
            }
        }
        for (int i = 0, count = CheckScreenAdaptImageList.Count; i < count; i++)
        {
            GameObject obj = CheckScreenAdaptImageList[i];
            if (obj != null)
            {
                AddScreenAdaptImage(obj);
            }
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Adds the component only when absent, so repeated calls or an object listed twice never stack
    /// duplicates; go itself must not be null.
    /// </summary>
    public void AddBreathEffect(GameObject go)
    {
        if (go.GetComponent<BreathEffect>() == null)
        {
            go.AddComponent<BreathEffect>();
        }
    }

    /// <summary>
    /// Same check-then-add rule as AddBreathEffect, applied to ScreenAdaptImage.
    /// </summary>
    public void AddScreenAdaptImage(GameObject go)
    {
        if(go.GetComponent<ScreenAdaptImage>() == null)
        {
            go.AddComponent<ScreenAdaptImage>();
        }
    }

}
