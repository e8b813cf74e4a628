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
			beginType = 3,
			coin = 5,
			source = 7,
			notifyId = 9,
			maxLevelId = 10,
			duration = 11
	}

	public enum FacebookFunc
	{
	}

	public enum ViewEventType
	{
	}

	public enum SyncOperation
	{
	}

	public enum PrivacyState
	{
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
