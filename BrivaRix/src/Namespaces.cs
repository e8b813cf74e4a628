// The game's own namespaces that the files import but that hold none of the types used here.
namespace BrivaRix.Common.Logger { internal static class NamespaceMarker { } }
namespace BrivaRix.Common.ServiceLocator { internal static class NamespaceMarker { } }
namespace BrivaRix.Data { internal static class NamespaceMarker { } }
namespace BrivaRix.Framework.Timer { internal static class NamespaceMarker { } }
namespace BrivaRix.GameCore { internal static class NamespaceMarker { } }
namespace BrivaRix.GameLogic { internal static class NamespaceMarker { } }
namespace BrivaRix.IAPFramework { internal static class NamespaceMarker { } }
namespace BrivaRix.MiniGame { internal static class NamespaceMarker { } }
namespace BrivaRix.NorteFen.Controller { internal static class NamespaceMarker { } }
namespace BrivaRix.NorteFen.Data { internal static class NamespaceMarker { } }
namespace BrivaRix.NorteFen.Service { internal static class NamespaceMarker { } }
namespace BrivaRix.WebRequest { internal static class NamespaceMarker { } }
namespace CallaVik.MusicManager { internal static class NamespaceMarker { } }
namespace Common.Enum { internal static class NamespaceMarker { } }
