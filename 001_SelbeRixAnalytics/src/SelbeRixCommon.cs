// Stand-in: the maker's SelbeRix.Common types that the analytics interface and the game name.
// The maker's library is not rebuilt; these carry only the names and values the code uses.
namespace SelbeRix.Common
{
	/// <summary>Store or channel the build ships on.</summary>
	public enum DistChannels
	{
			googlePlay = 0,
			appStore = 1,
			Apple = appStore,
			Amazon_Kindle = 2,
			jiudao = 3
	}

	/// <summary>Keys of the parameters an analytics event carries.</summary>
	public enum ParamKey
	{
			levelId = 1,
			levelName = 2,
			beginType = 3,
			endType = 4,
			coin = 5,
			count = 6,
			source = 7,
			itemId = 8,
			notifyId = 9,
			maxLevelId = 10,
			duration = 11
	}

	public enum FacebookFunc
	{
			login = 1,
			logout = 2
	}

	public enum ViewEventType
	{
			show = 1,
			close = 2
	}

	public enum SyncOperation
	{
			upload = 1,
			download = 2
	}

	public enum PrivacyState
	{
			unknown = 0,
			agreed = 1,
			refused = 2
	}

	/// <summary>What the device tells an analytics backend about itself.</summary>
	public interface IDeviceService
	{
	}

	/// <summary>What the game tells an analytics backend about the player's progress.</summary>
	public interface IGameTrackData
	{
	}
}
