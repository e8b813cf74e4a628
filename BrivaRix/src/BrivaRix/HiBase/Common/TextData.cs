using UnityEngine;

namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// One entry of the text table: the text (a string.Format template) and the style of the label
    /// that shows it.
    /// </summary>
    public class TextData
    {
        public string Value { get; set; }

        public Font TextFont { get; set; }

        public int FontSize { get; set; }

        public Color FontColor { get; set; }
    }
}
