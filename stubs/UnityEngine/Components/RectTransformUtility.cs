// Stand-in for UnityEngine.RectTransformUtility: screen point against a RectTransform's world position,
// size and pivot (no rotation or scale; the camera maps screen to world as identity).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 p = rect.position;
            Vector2 size = rect.sizeDelta;
            float x = p.x - rect.pivot.x * size.x;
            float y = p.y - rect.pivot.y * size.y;
            return screenPoint.x >= x && screenPoint.x <= x + size.x && screenPoint.y >= y && screenPoint.y <= y + size.y;
        }
    }
}
