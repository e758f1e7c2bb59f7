/*
 * Level phases: an introduction for each of two levels, then gameplay.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
	public enum LevelStateType
	{
		IntroduceLevel1 = 0,
        IntroduceLevel2,
		GamePlay
	}
}
