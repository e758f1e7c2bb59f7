/*
 * Stages of a ladder counted from Inactive at zero, so an unset value reads as Inactive.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // State of a ladder.
	public enum LadderStateType
	{
        Inactive = 0,
		Descend,
		Waiting,
		Ascend,
        AscendWithoutDiver
	}
}
