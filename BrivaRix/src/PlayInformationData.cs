/*
 * Per-level play statistics: tries, item uses, play time, combos, fails, and the chosen and extra
 * words. Play time is added in chunks: BeginTime marks the last checkpoint and SetPlayTime adds
 * the time elapsed since then. GetSaveData writes the object as JSON, and SetSaveData copies a
 * parsed copy's fields back into this instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

public class PlayInformationData {
	public int 						TryNumber            				= 0;								// 尝试次数
	public int 						UseItemNumber						= 0;								// 使用道具次数
	public float					PlayTime             				= 0;								// 游戏时间
	public int						MaxComboTimes       			 	= 0;								// 最大连击数
	public int						NowComboTimes						= 0;								// 当前连击数
	public int						NowFailTimes						= 0;								// 当前失败次数
	/// <summary>
	/// A local-clock checkpoint, not the level's start; SetPlayTime moves it forward each time it
	/// runs.
	/// </summary>
	public DateTime 				BeginTime							= DateTime.Now;						// 计时起始点

	public List<string>				ChooseWordList      				= new List<string>();				// 玩家所有选取的单词
	public List<string>				ExtraList           				= new List<string>();				// 额外单词

	/// <summary>
	/// Json.NET skips private fields by default, so these settings are not written into the save
	/// data.
	/// </summary>
	private JsonSerializerSettings tempJsonSerializerSettings			= new JsonSerializerSettings { 
		TypeNameHandling = TypeNameHandling.Auto 
	};

	public PlayInformationData() {
		TryNumber						= 0;
		UseItemNumber					= 0;
		PlayTime             			= 0;
		MaxComboTimes        			= 0;
		NowComboTimes					= 0;
		NowFailTimes					= 0;
		BeginTime					 	= DateTime.Now;

		ChooseWordList       			= new List<string>();
		ExtraList            			= new List<string>();
	}

	/// <summary>
	/// 设置当前的游戏时间
	/// </summary>
	public void SetPlayTime() {
		// Example: PlayTime 30 with BeginTime 10 s ago gives 40. A negative span, when the clock
		// went backwards, adds nothing.
		float tempCostTime = (float)(DateTime.Now - BeginTime).TotalSeconds;
		if(tempCostTime < 0) {
			tempCostTime = 0;
		}
		PlayTime += tempCostTime;
		BeginTime	= DateTime.Now;
	}

	/// <summary>
	/// 增加地图连击数
	/// </summary>
	public void AddComboTimes() {
		NowComboTimes ++;
		// The maximum is updated on each increment, so a later ResetCombo never loses the best
		// streak.
		SetMaxCombo ();
	}

	/// <summary>
	/// 重置当前连击数，出现错误时被调用
	/// </summary>
	public void ResetCombo() {
		NowComboTimes = 0;
	}

	private void SetMaxCombo() {
		if(NowComboTimes > MaxComboTimes) {
			MaxComboTimes = NowComboTimes;
		}
	}

	public string GetSaveData() {
		return JsonConvert.SerializeObject (this, tempJsonSerializerSettings);
	}

	/// <summary>
	/// Returns true when data was loaded.
	/// </summary>
	public bool SetSaveData(string saveData) {
		bool result = false;
		if(!string.IsNullOrEmpty(saveData)) {
			// Null or empty input leaves every field unchanged.
			var tempData = JsonConvert.DeserializeObject<PlayInformationData> (saveData);
			if(tempData != null) {
				TryNumber		= tempData.TryNumber;
				PlayTime		= tempData.PlayTime;
				MaxComboTimes	= tempData.MaxComboTimes;
				NowComboTimes	= tempData.NowComboTimes;
				NowFailTimes	= tempData.NowFailTimes;
				BeginTime		= tempData.BeginTime;

				// The lists are replaced by the parsed object's lists rather than merged into the
				// current ones.
				ChooseWordList	= tempData.ChooseWordList;
				ExtraList		= tempData.ExtraList;

				UseItemNumber	= tempData.UseItemNumber;
				result = true;
			}
		}
		return result;
	}
}
