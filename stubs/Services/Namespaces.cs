// Stand-in for the maker's libraries that the game's files import but use nothing of.
namespace HiBaseDLL { internal static class NamespaceMarker { } }
namespace HiQFramework { internal static class NamespaceMarker { } }
namespace SelbeRix.BigLambda { internal static class NamespaceMarker { } }
namespace SelbeRix.Framework.Rest { internal static class NamespaceMarker { } }
