using System.IO;

/// <summary>
/// File helpers shared by the SDK and the game.
/// </summary>
public class Tool_File
{
    /// <summary>
    /// Writes text to path, making its folder first; append adds to the end instead of replacing.
    /// </summary>
    public static void WriteText(string path, string text, bool append)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        if (append)
        {
            File.AppendAllText(path, text);
        }
        else
        {
            File.WriteAllText(path, text);
        }
    }
}
