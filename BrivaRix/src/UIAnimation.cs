/*
 * Pops a panel in with DOTween each time it is enabled. The panel starts at scale zero and fully
 * transparent, fades to opaque over 0.4 s, and scales to 1.1 in 0.25 s, then back to 1 in 0.15 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimation : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    private void Awake()
    {
        // Adds a CanvasGroup when one is missing, so the fade works on any panel.
        canvasGroup = GetComponent<CanvasGroup>();
        if(canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }   
    }
    private void OnEnable()
    {
        InitPanel();
        StartAnimation();
    }

    void InitPanel()
    {
        transform.localScale = Vector3.zero;
        canvasGroup.alpha = 0;
    }

    void StartAnimation()
    {
        canvasGroup.DOFade(1, 0.4f);
        transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.25f).OnComplete(() =>
        {
            transform.DOScale(Vector3.one, 0.15f);
        });
    }
}
