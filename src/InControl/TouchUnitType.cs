/*
 * Units a touch value can be given in: percent or pixels.
 */
namespace InControl
{
	public enum TouchUnitType
	{
		Percent,
		Pixels
	}
}
