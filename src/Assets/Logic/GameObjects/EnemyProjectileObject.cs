/*
 * Plain data record for one enemy projectile. It holds its scene object and renderer, its
 * projectile type and state, both starting at their None and Inactive values, and its position,
 * velocity and size.
 */
using UnityEngine;
using Assets.Logic.Enums;

namespace Assets.Logic.GameObjects
{  
    public class EnemyProjectileObject
    {
        public GameObject gameObject;
        public Transform transform;
        public SpriteRenderer renderer = null;

        // Enemy projectile Type
        public ProjectileType eType = ProjectileType.None;

        // Projectile state type
        public ProjectileStateType eState = ProjectileStateType.Inactive;

        // Positions and stuff
        public Vector2 v2Position = new Vector2(0.0f, 0.0f);
        public Vector2 v2Velocity = new Vector2(0.0f, 0.0f);
        public Vector2 v2Size = new Vector2(0.0f, 0.0f);
    }
}
