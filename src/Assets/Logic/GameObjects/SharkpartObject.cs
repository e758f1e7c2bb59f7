/*
 * Plain data record for one shark part: scene object, renderer, position, velocity, state, and a
 * color that starts fully transparent black.
 */
using UnityEngine;
using Assets.Logic.Enums;

namespace Assets.Logic.GameObjects
{  
    public class SharkpartObject
    {
        public GameObject gameObject;
        public Transform transform;
        public SpriteRenderer renderer = null;
        public Vector2 v2Position = new Vector2(0.0f, 0.0f);
        public Vector2 v2Velocity = new Vector2(0.0f, 0.0f);
        public SharkpartStateType eState = SharkpartStateType.Inactive;
        public Color oColor = new Color(0,0,0,0);

    }
}
