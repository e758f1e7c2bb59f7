/*
 * Names the stages a decoration passes through and the kinds of decoration, both counted from
 * zero.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // State of decoration.
	public enum DecorationStateType
	{
        Inactive = 0,
        WaitingToForm,
        Forming,
        Rising,
        Fading
	}

	public enum DecorationType
	{
		None = -1,
		Plant1 = 0,
		Plant2,
		RisingBubble,
		ShrinkingBubble,
		WaterSurface
	}
}
