using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "breath" of a button or key: PlayOnce (a tap) makes its scale swell and settle back once.
/// A click on the button of its own object plays it too, while the effect is enabled.
/// </summary>
public class BreathEffect : MonoBehaviour
{
    private const float Duration = 0.3f;
    /// <summary>How much bigger the scale gets at the top of a breath.</summary>
    private const float Amplitude = 0.1f;

    private Vector3 restScale;
    /// <summary>Time into the breath; below 0 while at rest.</summary>
    private float time = -1f;

    private void Awake()
    {
        restScale = transform.localScale;
        Button button;
        if (TryGetComponent(out button))
        {
            button.onClick.AddListener(() =>
            {
                if (enabled)
                {
                    PlayOnce();
                }
            });
        }
    }

    private void OnDisable()
    {
        time = -1f;
        transform.localScale = restScale;
    }

    public void PlayOnce()
    {
        time = 0f;
    }

    private void Update()
    {
        if (time < 0f)
        {
            return;
        }
        time += Time.deltaTime;
        if (time >= Duration)
        {
            time = -1f;
        }
        float swell = time < 0f ? 0f : Mathf.Sin(time / Duration * Mathf.PI);
        transform.localScale = restScale * (1f + Amplitude * swell);
    }
}
