/*
 * Builds and owns the keyboard. Init recycles any earlier keys, then takes one pooled KeyboardCell
 * object for each data entry, sets it up, lays it out by the list's length and indexes its
 * controller by key Id. RefreshUI passes new data to the matching keys, taps come back through
 * OnClickKeyboard, and Recycle returns the keys to the pool.
 */
using BrivaRix.CallaVik.ClimberPlaySDK;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayKeyboardController : MonoBehaviour
{
    /// <summary>
    /// Receives the Id of the key that was tapped.
    /// </summary>
    private Action<int> clickCallback;

    /// <summary>
    /// Keyed by KeyboardData.Id. When an Id repeats, the map keeps only the controller created
    /// last.
    /// </summary>
    private Dictionary<int, KeyboardCellController> keyboardControllerLibrary = new Dictionary<int, KeyboardCellController>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(List<KeyboardData> data, Action<int> callback)
    {
        // Recycling first sends keys from any earlier Init back to the pool before new ones are
        // taken.
        Recycle(); 

        clickCallback = callback;
        if (data != null)
        {
            for (int i = 0, length = data.Count; i < length; i++)
            {
                KeyboardData valueUI = data[i];
                if (valueUI != null)
                {
                    GameObject go = GameObjectPoolManager.GetObj("UIPrefabs/Item/KeyboardCell");
                    if (go != null)
                    {
                        // The position and scale are reset after reparenting, so a pooled object
                        // does not carry over its old transform.
                        go.transform.SetParent(this.transform);
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localScale = Vector3.one;

                        KeyboardCellController UIController = go.GetComponent<KeyboardCellController>();
                        if (UIController != null)
                        {
                            UIController.Init(valueUI, OnClickKeyboard);
                            // The row layout uses the total length of the list, and each key's Id
                            // decides its place within it.
                            UIController.SetPositionUnSame(length);
                            if (keyboardControllerLibrary.ContainsKey(valueUI.Id))
                            {
                                keyboardControllerLibrary[valueUI.Id] = UIController;
                            }
                            else
                            {
                                keyboardControllerLibrary.Add(valueUI.Id, UIController);
                            }
                        }
                    }
                }
            }
        }
    }

    public void RefreshUI(List<KeyboardData> data)
    {
        if (data != null)
        {
            for (int i = 0, length = data.Count; i < length; i++)
            {
                KeyboardData valueUI = data[i];
                if (valueUI != null)
                {
                    // Entries whose Id has no key are ignored.
                    if (keyboardControllerLibrary.ContainsKey(valueUI.Id))
                    {
                        keyboardControllerLibrary[valueUI.Id].RefreshUI(valueUI);
                    }
                }
            }
        }
    }

    public void OnClickKeyboard(KeyboardData tempData)
    {
        // Only a key in the Normal state reports taps, so keys that are chosen, pinned or discarded
        // ignore them.
        if (tempData != null && tempData.State == KeyboardStateType.Normal)
        {
            // A null callback, or one with a null Target, is skipped.
            if (clickCallback != null && clickCallback.Target != null)
            {
                clickCallback(tempData.Id);
            }
        }
    }

    public void Recycle()
    {
        // Each key is reset before it is pooled. The map is cleared only after the loop, because
        // changing a Dictionary while it is being enumerated throws.
        var iter = keyboardControllerLibrary.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value != null)
            {
                iter.Current.Value.Recycle();
                GameObjectPoolManager.Recycle(iter.Current.Value.gameObject);
            }
        }
        keyboardControllerLibrary.Clear();
    }
}
