/*
 * Nine anchors for a touch control, one per cell of a three-by-three grid of left, center and
 * right by top, center and bottom.
 */
namespace InControl
{
	public enum TouchControlAnchor
	{
		TopLeft,
		CenterLeft,
		BottomLeft,
		TopCenter,
		Center,
		BottomCenter,
		TopRight,
		CenterRight,
		BottomRight
	}
}
