using System;
using System.Collections;
using SelbeRix.Ads.CP;
using UnityEngine;

/// <summary>
/// Runs callbacks later, after a number of seconds of game time or of frames.
/// </summary>
public class TimeUpdateMgr : MonoSingleton<TimeUpdateMgr>
{
    public void AddWaitSecondToPlay(float seconds, Action action)
    {
        StartCoroutine(WaitSeconds(seconds, action));
    }

    public void AddWaitFrameToPlay(int frames, Action action)
    {
        StartCoroutine(WaitFrames(frames, action));
    }

    private IEnumerator WaitSeconds(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    private IEnumerator WaitFrames(int frames, Action action)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        action();
    }
}
