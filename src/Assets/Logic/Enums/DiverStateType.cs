/*
 * Lists a diver's states with explicit numbers, so each name keeps its value if entries are
 * reordered.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // State of a diver.
	public enum DiverStateType
	{
        Inactive = 0,
        SwimAcrossLeft = 1,
        RestGoingLeft = 2,
        SwimAcrossRight = 3,
        RestGoingRight = 4,
        AvoidDangerGoLeft = 5,
        AvoidDangerGoRight = 6,
		InPlayerSub = 7,
	}
}
