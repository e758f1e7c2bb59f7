/*
 * Plain data record for one particle: scene object, renderer, particle type, tint, state, and a
 * velocity kept as a Vector3, unlike the Vector2 velocities of the other records.
 */
using UnityEngine;
using Assets.Logic.Enums;

namespace Assets.Logic.GameObjects
{  
    public class ParticleObject
    {
        public GameObject gameObject;
        public Transform transform;
        public SpriteRenderer renderer = null;
        public ParticleType eType = ParticleType.None;
        public Color color = Color.white;              
        public ParticleStateType eState = ParticleStateType.Inactive;
        public Vector3 v3Velocity = new Vector3(0,0,0);
    }
}
