using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// SetActive that only acts when the state changes.
    /// </summary>
    public static void SetAct(this GameObject go, bool active)
    {
        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
