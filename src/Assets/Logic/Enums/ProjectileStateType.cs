/*
 * Projectile states and the two projectile kinds, player and normal enemy, each counted from zero.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // State of a projectile.
	public enum ProjectileStateType
	{
        Inactive = 0,
		Moving,
		Impact
	}

	public enum ProjectileType
	{
		None = -1,
		PlayerProjectile = 0,
		EnemyProjectileNormal
	}
}
