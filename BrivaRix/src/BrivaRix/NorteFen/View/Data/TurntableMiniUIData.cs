/*
 * Settings for the mini turntable's show, hide and spin animations. Timing fields start at -1,
 * while curves and transforms start null. The class applies none of these values itself, and
 * InvalidTurnSpeed is a constant that nothing here ties to TurnSpeed.
 */
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class TurntableMiniUIData : IUIData
    {

        public float ShowAnimationTime = -1;
        public float HideAnimationTime = -1;

        public AnimationCurve ShowAnimationCurve;
        public AnimationCurve HideAnimationCurve;

        public float TurnSpeed = -300000;   // 飞轮子转速，其实不知道具体能够飞多快
        public float TurnAniamtionTime = -1; // 飞转多久
        public float TurnSpeedCutAniamtionTime = -1;// 速度减缓的时间
        public float WaitTime = -1;// 飞转之前的等待时间

        public AnimationCurve TurnSpeedAniamtionCurve;

        public bool IsExistWithoutLimitTime = true; // 这个值表示是否无限持续

        public const float InvalidTurnSpeed = 290000;

        public Transform StartPoint;
        public Transform EndPoint;

    }
}
