/*
 * Wires a back button that replaces this panel with the privacy detail prefab under the scene's
 * Canvas, plays a click sound and stores the privacy setting as 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

public class ForceUI : MonoBehaviour
{
    [SerializeField]
    private Button Btn_Back;
    void Start()
    {

        Btn_Back.onClick.AddListener(() =>
        {//存储状态，跳转UIPricayDetail界面
            Instantiate(Resources.Load<GameObject>("UIPrefabs/GameLoad/UIPricayDetail"), GameObject.Find("Canvas").transform);
            // Unity defers Destroy until the end of the frame, so the audio and privacy calls
            // below still run.
            Destroy(this.gameObject);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            SelbeRix.App.AppService.SetPrivacyOpen(1);
        });
    }
}
