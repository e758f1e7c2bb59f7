/*
 * Options for native input, in a sequential struct so the fields keep their declared order in
 * memory.
 */
using System.Runtime.InteropServices;

namespace InControl
{
	[StructLayout(LayoutKind.Sequential)]
	public struct NativeInputOptions
	{
		public ushort updateRate;
		public bool enableXInput;
		public bool preventSleep;
	}
}
