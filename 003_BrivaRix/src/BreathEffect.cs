using UnityEngine;

/// <summary>
/// The "breath" of a button or key: its scale swells and settles back once. PlayOnce breathes once
/// (a tap); with Loop set it breathes on and on while enabled (a button asking to be pressed).
/// </summary>
public class BreathEffect : MonoBehaviour
{
    public bool Loop;
    private const float Duration = 0.3f;
    /// <summary>How much bigger the scale gets at the top of a breath.</summary>
    private const float Amplitude = 0.1f;

    private Vector3 restScale;
    /// <summary>Time into the breath; below 0 while at rest.</summary>
    private float time = -1f;

    private void Awake()
    {
        restScale = transform.localScale;
    }

    private void OnEnable()
    {
        if (Loop)
        {
            time = 0f;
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
            time = Loop ? time - Duration : -1f;
        }
        float swell = time < 0f ? 0f : Mathf.Sin(time / Duration * Mathf.PI);
        transform.localScale = restScale * (1f + Amplitude * swell);
    }
}
