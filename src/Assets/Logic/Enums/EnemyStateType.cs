/*
 * Enemy states and enemy kinds; Inactive is -1, below Dead, so every other state is zero or
 * greater.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // State of an enemy.
	public enum EnemyStateType
	{
		Inactive = -1,
        Dead = 0,
        None = 0,
        EnterPlayfield = 1,
		MoveLeft = 2,
		MoveRight = 3,
	}

	public enum EnemyType
	{
		None = -1,
		sub1 = 0,
        shark = 1, 
        jellyfish = 2,
        stingray = 3,
        special = 4
	}

}
