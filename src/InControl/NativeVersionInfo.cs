/*
 * Four-part version number, laid out sequentially for exchange with native code.
 */
using System.Runtime.InteropServices;

namespace InControl
{
	[StructLayout( LayoutKind.Sequential )]
	public struct NativeVersionInfo
	{
		public uint major;
		public uint minor;
		public uint patch;
		public uint build;
	}
}
