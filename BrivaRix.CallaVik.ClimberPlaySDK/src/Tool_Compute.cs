using System.Collections.Generic;

/// <summary>
/// Random helpers shared by the SDK and the game.
/// </summary>
public class Tool_Compute
{
    /// <summary>
    /// A random int from min up to, not including, max: GetRandom(65, 91) is a letter 'A'..'Z'.
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// A new list with the items of array in random order; array is unchanged.
    /// </summary>
    public static List<T> RandomArray<T>(List<T> array)
    {
        List<T> result = new List<T>(array);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = GetRandom(0, i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        return result;
    }
}
