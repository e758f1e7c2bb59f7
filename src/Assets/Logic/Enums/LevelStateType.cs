/*
 * Level phases: the level announcement fades in, then fades out, then gameplay.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
	public enum LevelStateType
	{
		IntroduceLevelFadeIn = 0,
        IntroduceLevelFadeOut,
		GamePlay
	}
}
