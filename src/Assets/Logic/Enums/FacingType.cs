/*
 * Facing direction whose left and right values, -1 and 1, match the sign of the x axis.
 */
namespace Assets.Logic.Enums
{
    // Directon entity is facing.
    public enum FacingType
    {
        left = -1,
        unused = 0,
        right = 1
    }
}
