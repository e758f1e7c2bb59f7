/*
 * Plain data record for the player's submarine. It holds the scene object and renderer, state and
 * facing, position, size, animation frame and health. It also holds the projectile type fired,
 * which starts as PlayerProjectile, timers for state, attacks and air use, a spawn flash count, and whether
 * a diver is being carried.
 */
using UnityEngine;
using Assets.Logic.Enums;

namespace Assets.Logic.GameObjects
{  
    public class PlayerObject
    {
        public GameObject gameObject;
        public Transform transform;
        public SpriteRenderer renderer = null;

        // State type and direction
        public PlayerStateType eState = PlayerStateType.Inactive;
        public FacingType eFacing = FacingType.left;       

        // Position and stuff
        public Vector2 v2Position = new Vector2(0.0f, 0.0f);
        public ProjectileType eCurProjectileType = ProjectileType.PlayerProjectile;
        public Vector2 v2Size = new Vector2(0.0f, 0.0f);
        public float frame = 0.0f;
        public int health = 0;
        public float stateTimer = 0.0f;
        public int spawnFlashCount = 0;
        public float attackTimer = 0.0f;
        public bool carryingDiver = false;
        public float airUseTimer = 0.0f;
    }

}
