/*
 * Holds only the wait type for a wait window.
 */
using UnityEngine;

public class WaitUIData : IUIData
{
    public WaitUIType waitUIType { get; set; }
}
