/*
 * Plain data record for a ladder sprite: scene object, transform, renderer, position and animation
 * frame.
 */
using UnityEngine;
using Assets.Logic.Enums;

namespace Assets.Logic.GameObjects
{  
    public class LadderObject
    {
        public GameObject gameObject;
        public Transform transform;
        public SpriteRenderer renderer = null;
        public Vector2 v2Position = new Vector2(0.0f, 0.0f);
        public float frame = 0.0f;
    }
}
