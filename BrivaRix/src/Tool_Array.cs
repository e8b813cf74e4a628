/*
 * Appends one list's items to another in place and returns the first list, optionally skipping
 * items already present.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tool_Array
{
    public static List<T> ArrayAdd<T>(List<T> arr0, List<T> arr1)
    {
        for (int i = 0, count = arr1.Count; i < count; i++)
        {
            arr0.Add(arr1[i]);
        }
        return arr0;
    }

    public static List<T> ArrayAddNoRepeat<T>(List<T> arr0, List<T> arr1)
    {
        for (int i = 0, count = arr1.Count; i < count; i++)
        {
            // Items added earlier in this loop count too, so duplicates within arr1 are added
            // once.
            if (!arr0.Contains(arr1[i]))
            {
                arr0.Add(arr1[i]);
            }
        }

        return arr0;
    }
}
