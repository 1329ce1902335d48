// Stand-in for the engine's UnityEngine.UI ScrollRect and layout groups: they hold their settings;
// no layout is computed and nothing scrolls by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private float m_Horizontal;
        private float m_Vertical = 1f;

        // 0..1 positions (vertical 1 = top, horizontal 0 = left, where a new list starts).
        public float horizontalNormalizedPosition { get => m_Horizontal; set => m_Horizontal = Clamp01(value); }
        public float verticalNormalizedPosition { get => m_Vertical; set => m_Vertical = Clamp01(value); }

        private static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private bool m_ChildControlWidth = true;
        public bool childControlWidth { get => m_ChildControlWidth; set => m_ChildControlWidth = value; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
