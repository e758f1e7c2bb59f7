/*
 * Plain data record for one decorative sprite. It holds the sprite's scene object, transform and
 * renderer, its decoration type and tint, and the state, position, velocity, timer and animation
 * frame that the game code updates.
 */
using UnityEngine;
using Assets.Logic.Enums;

namespace Assets.Logic.GameObjects
{  
    public class DecorativeObject
    {
        public GameObject gameObject;
        public Transform transform;
        public int TransformID = 0;
        public SpriteRenderer renderer = null;

        // Decoration type configs
        public Color color = Color.white;
        public DecorationType eType = DecorationType.None;

        // Stuff that changes
        public DecorationStateType eState = DecorationStateType.Inactive;
        public Vector2 v2Position = new Vector2(0.0f, 0.0f);
        public Vector2 v2Velocity = new Vector2(0.0f, 0.0f);
        public float stateTimer = 0.0f;
        public float frame = 0.0f;
    }
}
