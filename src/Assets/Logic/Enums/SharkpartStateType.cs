/*
 * States of a sharkpart; Inactive is zero, so an unset value reads as Inactive.
 */
using UnityEngine;


namespace Assets.Logic.Enums
{
    // State of a sharkpart.
	public enum SharkpartStateType
	{
        Inactive = 0,
        Explode,
        FadeAway
	}
}
