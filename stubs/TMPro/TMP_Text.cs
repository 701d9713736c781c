// Stand-in for TextMesh Pro's text components and font asset (TMPro package): TMP_Text and TextMeshProUGUI hold
// the text and its settings; nothing is drawn (the preferred height is worked out plainly from the lines).
using System;
using UnityEngine;
using UnityEngine.TextCore;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1 }

    /// <summary>
    /// Numbered 0, 1, 2 here; in TextMesh Pro these names carry combined horizontal and vertical
    /// flag values, so stored or cast numbers differ.
    /// </summary>
    public enum TextAlignmentOptions { TopLeft, Center, MidlineLeft }

    public enum TextOverflowModes { Overflow, Ellipsis }

    public class TMP_FontAsset : ScriptableObject
    {
        // placeholder metrics of a font with no art
        [SerializeField] private FaceInfo m_FaceInfo = new FaceInfo { pointSize = 90, lineHeight = 110f };

        public FaceInfo faceInfo { get => m_FaceInfo; set => m_FaceInfo = value; }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle;
        [SerializeField] protected TextAlignmentOptions m_textAlignment;
        [SerializeField] protected TextOverflowModes m_overflowMode;
        [SerializeField] protected float m_lineSpacing;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected bool m_autoSizeTextContainer;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public TextOverflowModes overflowMode { get => m_overflowMode; set => m_overflowMode = value; }
        public float lineSpacing { get => m_lineSpacing; set => m_lineSpacing = value; }
        public bool enableWordWrapping { get => m_enableWordWrapping; set => m_enableWordWrapping = value; }
        public Vector4 margin { get => m_margin; set => m_margin = value; }
        public bool autoSizeTextContainer { get => m_autoSizeTextContainer; set => m_autoSizeTextContainer = value; }

        // one font size (plus the line spacing, in hundredths of it) per line
        public float preferredHeight =>
            (m_text.Length == 0 ? 0f : m_text.Split('\n').Length * m_fontSize * (1f + m_lineSpacing / 100f)) + m_margin.y + m_margin.w;

        public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;

        /// <summary>
        /// Does nothing here; TextMesh Pro rebuilds the text mesh and its text info at once on this
        /// call.
        /// </summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.TextCore
{
    [Serializable]
    public struct FaceInfo
    {
        [SerializeField] private int m_PointSize;
        [SerializeField] private float m_LineHeight;

        public int pointSize { get => m_PointSize; set => m_PointSize = value; }
        public float lineHeight { get => m_LineHeight; set => m_LineHeight = value; }
    }
}
