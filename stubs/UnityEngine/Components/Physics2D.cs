// Stand-in for UnityEngine.Physics2D and its colliders: there is no physics world, so nothing is hit.
namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public static class Physics2D
    {
        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results) { return 0; }
    }
}
