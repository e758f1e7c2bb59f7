/*
 * Every sound the game can play, for the title screen and gameplay, plus Tune. Values count up
 * from zero in listed order, so adding an entry anywhere but the end shifts the value of each
 * later sound.
 */
using UnityEngine;


namespace Assets.Logic.InSceneSingletons
{	
    // List of all sounds in game
    public enum SoundType
    {	
		Title_CursorMove = 0,
		Title_OptionSelect,
		Gameplay_PlayerShoot,
		Gameplay_PlayerDestroyed,
		Gameplay_EnemyShoot,
		Gameplay_EnemyExplodes,
		Gameplay_PlayerEnemyCollide,
		Gameplay_SealifeKilled,
		Gameplay_rescueDiver,
		Gameplay_AirAlarm,
		Gameplay_RefillAir,
		Gameplay_DiverInDanger,
		Gameplay_HelicopterLadder,
		Gameplay_StartLevel,
		Gameplay_PlayerWon,
		Gameplay_PlayerLost,
		Gameplay_EnemyAppears,
		Gameplay_EarnedExtraSub,
		Tune
	}
}
