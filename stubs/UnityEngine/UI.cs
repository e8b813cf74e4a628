// Stand-in for UnityEngine.UI: the UI components keep their state; buttons, toggles and input
// fields raise their events as Unity's do, so the driver can tap them.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>The common part of Text, Image and RawImage.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        private Material mat;

        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>Each graphic has its own material, made on first use.</summary>
        public Material material
        {
            get => mat ??= new Material { name = "Default UI Material" };
            set => mat = value;
        }

        /// <summary>Sets the rect's size to the art's size; blank art has none, so the size stays.</summary>
        protected void SetSize(float width, float height)
        {
            RectTransform rt = rectTransform;
            if (rt != null && width > 0 && height > 0) rt.sizeDelta = new Vector2(width, height);
        }
    }

    public class Text : Graphic
    {
        private string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;

        /// <summary>Width of the longest line, taking a character as half the font size wide.</summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in value.Split('\n')) longest = System.Math.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }

        /// <summary>Height of the lines, wrapped at the rect's width when it has one.</summary>
        public float preferredHeight
        {
            get
            {
                RectTransform rt = rectTransform;
                float width = rt != null ? rt.rect.width : 0f;
                int perLine = width > 0 ? System.Math.Max(1, (int)(width / (fontSize * 0.5f))) : int.MaxValue;
                int lines = 0;
                foreach (string line in value.Split('\n')) lines += System.Math.Max(1, (line.Length + perLine - 1) / perLine);
                return lines * fontSize * 1.2f;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        public void SetNativeSize()
        {
            if (sprite == null) return;
            SetSize(sprite.rect.width > 0 ? sprite.rect.width : sprite.texture.width,
                    sprite.rect.height > 0 ? sprite.rect.height : sprite.texture.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);

        public void SetNativeSize()
        {
            if (texture != null) SetSize(texture.width * uvRect.width, texture.height * uvRect.height);
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool on;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>Setting a new value raises onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        private string value = "";

        public string text
        {
            get => value;
            set => this.value = value ?? "";
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;

        /// <summary>Kept as set; the content is not moved.</summary>
        public Vector2 normalizedPosition { get; set; }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }

    public class CanvasScaler : MonoBehaviour
    {
        /// <summary>The game's design size, 750 x 1334 (the code scales by 1334 / Screen.height).</summary>
        public Vector2 referenceResolution { get; set; } = new Vector2(750, 1334);
    }

    public class Shadow : MonoBehaviour { }
}
