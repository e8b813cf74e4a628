// Stand-in for the Facebook SDK types the game names: the login callback and its result.
namespace Facebook.Unity
{
    public interface IResult { }

    public interface ILoginResult : IResult { }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}

// Imported by a game file, nothing taken from it.
namespace Facebook.MiniJSON { internal static class MiniJsonNamespace { } }
