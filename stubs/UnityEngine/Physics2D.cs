/*
 * Stand-in for the Unity engine (UnityEngine): 2D colliders, named layers and the area query. A
 * collider's box is centred on its object's position plus its offset; only objects active in the
 * scene take part.
 */
using System;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public struct LayerMask
    {
        // The engine's built-in layers; the project names its own through Engine.NameLayer.
        internal static readonly string[] layerNames = new string[32];

        static LayerMask()
        {
            layerNames[0] = "Default";
            layerNames[1] = "TransparentFX";
            layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water";
            layerNames[5] = "UI";
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }
    }

    public static class Physics2D
    {
        // The first collider whose box meets the rectangle between the two corners, on a layer in
        // the mask; null when there is none.
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            float minX = Math.Min(pointA.x, pointB.x);
            float maxX = Math.Max(pointA.x, pointB.x);
            float minY = Math.Min(pointA.y, pointB.y);
            float maxY = Math.Max(pointA.y, pointB.y);

            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if ((layerMask & (1 << gameObject.layer)) == 0 || !gameObject.activeInHierarchy)
                    continue;
                Collider2D collider = gameObject.GetComponent<Collider2D>();
                if (collider == null)
                    continue;

                Vector2 centre = (Vector2)gameObject.transform.position + collider.offset;
                Vector2 half = collider is BoxCollider2D box ? box.size * 0.5f : Vector2.zero;
                if (centre.x - half.x <= maxX && centre.x + half.x >= minX
                    && centre.y - half.y <= maxY && centre.y + half.y >= minY)
                    return collider;
            }
            return null;
        }
    }
}
