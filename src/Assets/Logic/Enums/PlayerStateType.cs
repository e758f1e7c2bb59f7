/*
 * Player states, numbered explicitly; zero is Inactive, so an unset value is Inactive.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // State of a player.
	public enum PlayerStateType
	{
        Inactive = 0,
		Spawning = 1,
		Normal = 2
	}
}
