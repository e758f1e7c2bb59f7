/*
 * Plain data record for one enemy. It holds the scene object and renderer, the enemy type, state
 * and facing, and position, velocity and animation frame. It also holds health, a lane ID starting
 * at -1, a shooting timer, a score value and an extra-fast flag.
 */
using UnityEngine;
using Assets.Logic.Enums;

namespace Assets.Logic.GameObjects
{  
    public class EnemyObject
    {
        public GameObject gameObject;
        public Transform transform;
        public int TransformID = 0;
        public SpriteRenderer renderer = null;

        // Type of enemy
        public EnemyType eType = EnemyType.None;

        // State type
        public EnemyStateType eState = EnemyStateType.Inactive;

        // Facing type (left or right)
        public FacingType eFacing = FacingType.left;

        // Position and stuff
        public Vector2 v2Position = new Vector2(0.0f, 0.0f);
        public Vector2 v2Velocity = new Vector2(0.0f, 0.0f);
        public float frame = 0.0f;

        public int health = 0;
        public int laneID = -1;
        public float shootTimer = 0.0f;      

        public int scoreValue = 0;
        public bool isExtraFast = false;

    }
}
