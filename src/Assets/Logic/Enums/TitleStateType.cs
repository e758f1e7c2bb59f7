/*
 * Which title screen is shown: the main, learn or credits screen.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
	public enum TitleStateType
	{
		MainScreen = 0,
		LearnScreen,
		CreditsScreen
	}
}
