/*
 * How a native device connects; stored as a ushort, with Unknown as zero.
 */
namespace InControl
{
	public enum NativeDeviceTransportType : ushort
	{
		Unknown			= 0,
		USB				= 1,
		Bluetooth		= 2
	}
}
