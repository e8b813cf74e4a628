// Stand-in for the maker's app identity service: the id every per-app asset is named by.
namespace SelbeRix.App
{
    public static class AppService
    {
        public static string AppId => "BrivaRix";
    }
}
