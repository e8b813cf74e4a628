/*
 * Maps events on the game screen to named audio clips played through the AudioManager singleton.
 * The class holds no state. Each method that plays a sound passes one fixed clip key, except
 * PlayClueAudio, which builds its key at random. PlayBgMusic and PlayLevelRewardCollectAudio play
 * nothing.
 */
using UnityEngine;
using BrivaRix.NorteFen.Controller;
using SelbeRix.Ads.CP;

/// <summary> 游戏中音效控制类继承设置类 </summary>
public class PlayViewAudioController : Singleton<PlayViewAudioController>
{
    #region 游戏场景音效

    /// <summary> 播放背景音乐 </summary>
    public void PlayBgMusic()
    {
    }

    #endregion

    #region 游戏场景界面音效

    /// <summary> 播放界面音效-按钮点击 </summary>
    public void PlayClickAudio()
    {
        // Button clicks use the key "s_click", which does not follow the GameUI_ naming used by
        // the other clips.
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
    }

    /// <summary> 播放界面音效-选择图片 </summary>
    public void PlayCardChooseAudio()
    {
        // This key has a "_0" suffix, so it is a different clip from the "GameUI_ClickCard" played
        // by PlayClickCardAudio.
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_0");
    }

    /// <summary> 播放界面音效-正确选择图片 </summary>
    public void PlayCardChooseSuccessAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Correct");
    }

    /// <summary> 播放界面音效-奖励动画开始 </summary>
    public void PlayExtraShowAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ExtraShow_02");
    }
    /// <summary> 播放界面音效-奖励动画吸纳 </summary>
    public void PlayExtraCollectAudio()
    {
        // The reward-absorb effect reuses the "coin_fly" clip rather than a GameUI_ key.
        MonoSingleton<AudioManager>.Instance.PlayAudio("coin_fly");
    }
    /// <summary> 播放界面音效-收集动画 </summary>
    public void PlayLevelRewardCollectAudio()
    {
    }
    /// <summary> 播放界面音效-收集动画球出现 </summary>
    public void PlayLevelRewardCollectHalfAudio()
    {
        // PlayViewController calls this when a level reward is collected, just before the reward
        // goes into the wallet.
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Reward_Half");
    }
    /// <summary> 播放界面音效-错误定格动画 </summary>
    public void PlayErrorWordAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ErrorWord");
    }
    /// <summary> 播放界面音效-过关动画背景 </summary>
    public void PlayNormalFinishLevelAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_SuccessWord");
    }
    /// <summary> 播放界面音效-提示 </summary>
    public void PlayHintAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Hint");
    }
    /// <summary> 播放界面音效-超提示 </summary>
    public void PlaySuperHintAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_SuperHint");
    }
    /// <summary> 播放界面音效-按钮线索 </summary>
    public void PlayClueAudio()
    {
        // ToString("00") pads the random number to two digits, so a draw of 3 plays
        // "GameUI_Clue_03". Whether 6 can be drawn depends on the bounds of
        // Tool_Compute.GetRandom.
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Clue_" + Tool_Compute.GetRandom(1, 6).ToString("00"));
    }
    /// <summary> 播放界面音效-按钮线索全部完成 </summary>
    public void PlayClueFinishAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClueFinish");
    }
    /// <summary> 播放界面音效-清空已选图片 </summary>
    public void PlayCleanInputAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_CleanInput");
    }
    /// <summary> 播放界面音效-换牌 </summary>
    public void PlayDiscardAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Discard");
    }
    /// <summary> 播放界面音效-点击图片 </summary>
    public void PlayClickCardAudio()
    {
        // PlayViewController plays this when a filled card is tapped to cancel it.
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard");
    }
    /// <summary> 播放界面音效-点击键盘 </summary>
    public void PlayClickKeyboardAudio()
    {
        // PlayViewController plays this before UseKey is sent, so the sound plays even if the key
        // is later refused.
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickKeyboard");
    }
    #endregion
}
