/// <summary>
/// Class with only an empty constructor; it holds no state and does nothing.
/// </summary>
internal class EmptyHelper
{
	public EmptyHelper()
	{
	}
}
