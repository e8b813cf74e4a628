using BrivaRix.NorteFen.View;
using UnityEngine;

/// <summary>
/// Restores earlier purchases half a second after being enabled and reports the outcome through
/// SuccessAction or FailAction, which must be assigned before the object becomes active;
/// NothingAction is never called.
/// </summary>
public class Loading : MonoBehaviour
{

    public System.Action SuccessAction;
    public System.Action FailAction;
    public System.Action NothingAction;

    void OnEnable()
    {
        StartCoroutine(RestoreAfterDelay());
    }

    System.Collections.IEnumerator RestoreAfterDelay()
    {
        // The restore request only starts after this half-second delay.
        yield return new WaitForSeconds(0.5f);

        GameViewController.Instance.Restore("SetupView.RestoreBtn", (restoreResult, restoreData) =>
        {
            switch (restoreResult)
            {
                case SelbeRix.IAP.RestoreResult.Success:
                    SuccessAction();
                    break;
                case SelbeRix.IAP.RestoreResult.NoData:
                    FailAction();
                    break;
                case SelbeRix.IAP.RestoreResult.NoNetwork:
                    FailAction();
                    break;
                // NoData, NoNetwork and any other result all end in FailAction; only Success shows
                // the success panel.
                default:
                    FailAction();
                    break;
            }
        });
    }

}
