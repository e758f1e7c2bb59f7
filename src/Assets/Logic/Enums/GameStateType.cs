/*
 * Top-level game phases: the title screen, play, and the won and lost endings.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
	public enum GameStateType
	{
        Title = 0,
		GamePlay = 1,
        WonGame = 2,
        LostGame = 3,
	}
}
