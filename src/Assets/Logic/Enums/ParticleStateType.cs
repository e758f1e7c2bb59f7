/*
 * Particle states and kinds; Inactive is zero, so a default-initialized state reads as Inactive.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // State of a particle.
	public enum ParticleStateType
	{
        Inactive = 0,
		Moving
	}


	public enum ParticleType
	{
		None = -1,
		Explosion = 0,
		Hit
	}
}
