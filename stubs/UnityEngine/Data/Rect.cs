// Stand-in for the engine's (Unity's) UnityEngine.Rect, AnimationCurve and Keyframe.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
            Array.Sort(this.keys, (p, q) => p.time.CompareTo(q.time));
        }

        // Straight lines between the keys; before the first and after the last key the end value holds.
        public float Evaluate(float time)
        {
            // Unity joins keys with cubic Hermite segments shaped by each key's tangents, so its
            // values between keys differ from these straight lines.
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe p = keys[i - 1], q = keys[i];
                    float span = q.time - p.time;
                    return span <= 0f ? q.value : p.value + (q.value - p.value) * (time - p.time) / span;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
