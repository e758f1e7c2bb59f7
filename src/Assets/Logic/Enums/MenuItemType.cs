/*
 * None, at -1, stands outside the title menu items, which count from zero.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // List of actions available on the title screen menu.
	public enum MenuItemType
	{
        None = -1,
		Start = 0,
		Learn,
		Credits,
		Quit
	}
}
