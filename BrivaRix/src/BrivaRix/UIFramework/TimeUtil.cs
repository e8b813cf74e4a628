using System;

namespace BrivaRix.UIFramework
{
    public static class TimeUtil
    {
        /// <summary>
        /// Runs action once, seconds of game time from now.
        /// </summary>
        public static void WaitForSecondsDo(float seconds, Action action)
        {
            TimeUpdateMgr.Instance.AddWaitSecondToPlay(seconds, action);
        }
    }
}
