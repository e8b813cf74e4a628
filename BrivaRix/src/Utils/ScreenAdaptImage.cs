using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    /// <summary>
    /// Scales a full-screen image to cover the whole canvas whatever the screen's shape, keeping
    /// its aspect.
    /// </summary>
    public class ScreenAdaptImage : MonoBehaviour
    {
        private void Start()
        {
            RectTransform image = transform as RectTransform;
            RectTransform canvas = GetComponentInParent<CanvasScaler>().transform as RectTransform;
            float scale = Mathf.Max(canvas.sizeDelta.x / image.sizeDelta.x, canvas.sizeDelta.y / image.sizeDelta.y);
            image.localScale = new Vector3(scale, scale, 1f);
        }
    }
}
