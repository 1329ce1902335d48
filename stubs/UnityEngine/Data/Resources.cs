// Stand-in for the engine's (Unity's) UnityEngine.Resources (a blank asset for any path), GUI and
// GUIUtility (immediate-mode drawing: nothing is drawn).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T) == typeof(Texture) ? typeof(Texture2D) : typeof(T);
            T asset = (T)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
}
