using UnityEngine;
using System.Collections.Generic;
using BrivaRix.CallaVik.ClimberPlaySDK;

namespace CallaVik {
	namespace Data {
		/// <summary>
		/// Result of setting up a level. The chapter bounds default to -1, which marks a bound that
		/// was not set; RewardLevelIdArray holds the reward level ids and RewardLevelPos every cell
		/// position of those levels.
		/// </summary>
		public class PlayInitResultData {
			public int				LevelId						= 1;
			public bool				AllCellFull					= false;
			public bool				MakeFinishAnim				= false;
			public int				RewardCoinNumber			= 0;

			public List<WordCellData> NowLevelMap				= new List<WordCellData>();
			public List<WordCellData> RoundLevelMap				= new List<WordCellData>();
			public List<KeyboardData> KeyboardMap				= new List<KeyboardData>();

			public Vector2			MapCenter					= Vector2.zero;

			public List<Vector2Int> RewardLevelPos				= new List<Vector2Int>();	// 奖励位置
			public List<int>		RewardLevelIdArray			= new List<int>();
			/// <summary>
			/// LastLevelPos and NowLevelPos are the climb heights that feed the height gauge's
			/// current and target values.
			/// </summary>
			public int				NowLevelPos					= 0;
			public int				LastLevelPos				= 0;

			public int				LastChapterBeginPos			= -1;
			public int				LastChapterEndPos			= -1;
			public int				NowChapterBeginPos			= -1;
			public int				NowChapterEndPos			= -1;
			public int				NextChapterBeginPos			= -1;
			public int				NextChapterEndPos			= -1;

			public string			ThemeInfo					= string.Empty;
		}

		/// <summary>
		/// Each result type carries the full current cell map and keyboard, so the view can redraw
		/// from it without diffs.
		/// </summary>
		public class PlayRefreshResultData {
			public List<WordCellData> NowLevelMap				= new List<WordCellData>();
			public List<KeyboardData> KeyboardMap				= new List<KeyboardData>();
		}

		/// <summary>
		/// State reports whether the action was accepted; the other fields are meaningful only when
		/// it is true.
		/// </summary>
		public class UseKeyResultData {
			public bool				State						= false;
			public bool				AllCellFull					= false;
			public bool				MakeFinishAnim				= false;

			public int				Combo						= 0;

			public List<WordCellData> NowLevelMap				= new List<WordCellData>();
			public List<KeyboardData> KeyboardMap				= new List<KeyboardData>();
		}

		public class CancelCardResultData {
			public bool				State						= false;
			public bool				MakeCloseFullAnim			= false;

			public List<WordCellData> NowLevelMap				= new List<WordCellData>();
			public List<KeyboardData> KeyboardMap				= new List<KeyboardData>();
		}

		public class HintResultData {
			public bool				State						= false;
			public bool				AllCellFull					= false;
			public bool				MakeFinishAnim				= false;

			public int				Combo						= 0;

			/// <summary>
			/// Ids of the keyboard key and card a hint moved; -1 means that side was not
			/// touched.
			/// </summary>
			public int				rebackKeyboard				= -1;
			public int				chooseKeyboard				= -1;

			public int				rebackCard					= -1;
			public int				chooseCard					= -1;

			public List<WordCellData> NowLevelMap				= new List<WordCellData>();
			public List<KeyboardData> KeyboardMap				= new List<KeyboardData>();
		}

		public class DiscardResultData {
			public bool				State						= false;

			public List<WordCellData> NowLevelMap				= new List<WordCellData>();
			public List<KeyboardData> KeyboardMap				= new List<KeyboardData>();
		}

		public class CleanInputResultData {
			public List<WordCellData> NowLevelMap 				= new List<WordCellData>();
			public List<KeyboardData> KeyboardMap				= new List<KeyboardData>();
		}

		public class ShuffleKeyboardResultData {
			public List<KeyboardData> KeyboardMap				= new List<KeyboardData>();
		}
	}
}
