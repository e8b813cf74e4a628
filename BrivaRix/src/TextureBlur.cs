using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blurs the picture of the RawImage it sits on: a box blur, across then down, into a new texture.
/// </summary>
public class TextureBlur : MonoBehaviour
{
    /// <summary>Pixels on each side that go into the average.</summary>
    private const int Radius = 4;

    public void BlurTexture()
    {
        RawImage image = GetComponent<RawImage>();
        Texture2D source = (Texture2D)image.texture;
        int width = source.width, height = source.height;
        Color[] pixels = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                pixels[y * width + x] = source.GetPixel(x, y);
            }
        }
        pixels = BoxBlur(pixels, width, height, 1, 0);
        pixels = BoxBlur(pixels, width, height, 0, 1);
        Texture2D blurred = new Texture2D(width, height);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                blurred.SetPixel(x, y, pixels[y * width + x]);
            }
        }
        blurred.Apply();
        image.texture = blurred;
    }

    /// <summary>
    /// Each pixel becomes the mean of the pixels up to Radius away along (dx, dy), the edges
    /// clamped.
    /// </summary>
    private Color[] BoxBlur(Color[] pixels, int width, int height, int dx, int dy)
    {
        Color[] result = new Color[pixels.Length];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                float r = 0f, g = 0f, b = 0f, a = 0f;
                for (int i = -Radius; i <= Radius; i++)
                {
                    int sx = Mathf.Clamp(x + i * dx, 0, width - 1);
                    int sy = Mathf.Clamp(y + i * dy, 0, height - 1);
                    Color c = pixels[sy * width + sx];
                    r += c.r;
                    g += c.g;
                    b += c.b;
                    a += c.a;
                }
                float n = 2 * Radius + 1;
                result[y * width + x] = new Color(r / n, g / n, b / n, a / n);
            }
        }
        return result;
    }
}
