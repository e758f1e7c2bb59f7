/*
 * Plain data record for one diver. It holds the scene object and renderer, state and facing,
 * position, velocity and size, a timer, animation frame and health, and the transform ID of a
 * linked danger object.
 */
using UnityEngine;
using Assets.Logic.Enums;

namespace Assets.Logic.GameObjects
{  
    public class DiverObject
    {
        public GameObject gameObject;
        public Transform transform;
        /// <summary>
        /// TransformID defaults to 0, while dangerTransformID below defaults to -1.
        /// </summary>
        public int TransformID = 0;
        public SpriteRenderer renderer = null;

        // State type
        public DiverStateType eState = DiverStateType.Inactive;

        // Facing type (left or right)
        public FacingType eFacing = FacingType.left;
 
        // Positions and stuff
        public Vector2 v2Position = new Vector2(0.0f, 0.0f);
        public Vector2 v2Velocity = new Vector2(0.0f, 0.0f);
        public Vector2 v2Size = new Vector2(0.0f, 0.0f);

        public float stateTimer = 0.0f;
        public float frame = 0.0f;
        public int health = 0;

        // The danger object that this diver has associated with
        public int dangerTransformID = -1;
    }
}
