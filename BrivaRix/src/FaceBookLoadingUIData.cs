/*
 * Holds the wait type and Facebook login flag for a loading window.
 */
using UnityEngine;

public class FaceBookLoadingUIData : IUIData
{
    public WaitUIType waitUIType { get; set; }

    public bool IsFacebookLoggedIn;

}
