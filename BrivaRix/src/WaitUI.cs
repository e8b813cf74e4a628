/*
 * Waits on a purchase restore: UIInit points the Loading component's callbacks at the success and
 * failed panels, then activates LoadingObj, whose OnEnable starts the restore. Start wires both OK
 * buttons to play a click and close through HiUIManager, and places a loading effect under
 * effectPoint.
 */
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.NorteFen.View;
using Utils;

public class WaitUI : UIWindowBase
{

    [SerializeField] GameObject LoadingObj;
    [SerializeField] GameObject LoadingFailedObj;
    [SerializeField] GameObject LoadingSuccessObj;
    [SerializeField] Button FailedOkBtn;
    [SerializeField] Button SuccessOkBtn;
    [SerializeField] RectTransform effectPoint;
    GameObject effect;
    private WaitUIData currentUiData;

    private void Start()
    {
        if (SuccessOkBtn != null)
        {
            SuccessOkBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                HiUIManager.Instance.Close();
            });
        }

        if (FailedOkBtn != null)
        {
            FailedOkBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                HiUIManager.Instance.Close();
            });
        }
        // The effect is instantiated at most once per window; a missing pool entry just leaves it
        // unset.
        if(effect == null && ResourceManager.EffectPool("CommonTipUI_LoaDing_01") != null)
        {
            GameObject _effect = ResourceManager.EffectPool("CommonTipUI_LoaDing_01");
            if (_effect != null)
            {
                effect = Instantiate(_effect, effectPoint);
            }
        }
    }

    public override void UIInit()
    {
        // LoadingObj must carry a Loading component, or the next assignment throws.
        Loading loading = LoadingObj.GetComponent<Loading>();
        loading.SuccessAction = () =>
        {
            LoadingObj.SetActive(false);
            LoadingFailedObj.SetActive(false);
            LoadingSuccessObj.SetActive(true);
        };
        loading.FailAction = () =>
        {
            LoadingObj.SetActive(false);
            LoadingFailedObj.SetActive(true);
            LoadingSuccessObj.SetActive(false);
        };
        // Loading never invokes this callback.
        loading.NothingAction = () =>
        {
            GameViewController.Instance.Close("WaitUI");
        };

        // Comes after the callbacks are assigned because enabling LoadingObj starts the restore
        // that calls them; an already active LoadingObj gets no new OnEnable, so no restore
        // restarts.
        LoadingObj.SetActive(true);
        LoadingFailedObj.SetActive(false);
        LoadingSuccessObj.SetActive(false);
    }




}
