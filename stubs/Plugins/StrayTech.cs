// Stand-in for the StrayTech utility library: the segment projection and the child look-ups that
// AsLedgeGrab uses on ledge triggers.
using UnityEngine;

namespace StrayTech
{
    public static class SimpleMaths
    {
        /// <summary>The point of segment a-b nearest to p.</summary>
        public static Vector3 ProjectPointOnLineSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len2 = Vector3.Dot(ab, ab);
            if (len2 <= 0f) return a;
            float t = System.Math.Clamp(Vector3.Dot(p - a, ab) / len2, 0f, 1f);
            return a + ab * t;
        }
    }

    public static class GameObjectExtensions
    {
        /// <summary>The direct children of the object, in hierarchy order.</summary>
        public static GameObject[] GetAllChildren(this GameObject gameObject)
        {
            Transform t = gameObject.transform;
            var children = new GameObject[t.childCount];
            for (int i = 0; i < children.Length; i++) children[i] = t.GetChild(i).gameObject;
            return children;
        }

        /// <summary>The first child of the object, or null if it has none.</summary>
        public static GameObject GetFirstChild(this GameObject gameObject)
        {
            Transform t = gameObject.transform;
            return t.childCount > 0 ? t.GetChild(0).gameObject : null;
        }
    }
}
