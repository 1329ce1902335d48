// Stand-in for UnityEngine.SpriteRenderer: holds what it would draw; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public bool enabled = true;
    }
}
