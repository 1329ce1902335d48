// Stand-in for TextMesh Pro (TMPro): the text component as data only; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Serializable]
    public struct VertexGradient
    {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = string.Empty;
        [SerializeField] private VertexGradient m_fontColorGradient;
        public virtual string text { get => m_text; set => m_text = value ?? string.Empty; }
        public VertexGradient colorGradient { get => m_fontColorGradient; set => m_fontColorGradient = value; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
