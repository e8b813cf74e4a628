using System.IO;
using System.Text;

/// <summary>
/// File checksums.
/// </summary>
public static class MD5
{
    /// <summary>
    /// The MD5 of the file as 32 lowercase hex digits.
    /// </summary>
    public static string GetMD5ByMD5CryptoService(string filePath)
    {
        using (FileStream file = File.OpenRead(filePath))
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            byte[] hash = md5.ComputeHash(file);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
