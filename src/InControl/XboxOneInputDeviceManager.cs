/*
 * Creates eight XboxOneInputDevice objects when constructed. On each Update it compares every
 * device's IsConnected with the last value it recorded, and attaches or detaches that device with
 * InputManager only when the value has changed. Enable registers the manager with InputManager
 * only when running on the XboxOne platform.
 */
using System.Collections.Generic;
using UnityEngine;


namespace InControl
{
	public class XboxOneInputDeviceManager : InputDeviceManager
	{
		const int maxDevices = 8;

		/// <summary>
		/// Holds the last connection state seen for each slot. It starts all false, so any device
		/// already connected is attached on the first Update.
		/// </summary>
		bool[] deviceConnected = new bool[ maxDevices ];


		public XboxOneInputDeviceManager()
		{
			// Device indices run 1 through 8, while positions in devices and deviceConnected run 0
			// through 7.
			for (uint i = 1; i <= maxDevices; i++)
			{
				var device = new XboxOneInputDevice( i );
				devices.Add( device );
			}

			// Runs one pass at once so devices that are already connected are attached during
			// construction.
			Update( 0, 0.0f );
		}


		public override void Update( ulong updateTick, float deltaTime )
		{
			for (int i = 0; i < maxDevices; i++)
			{
				var device = devices[i] as XboxOneInputDevice;
				if (device.IsConnected != deviceConnected[i])
				{
					if (device.IsConnected)
					{
						InputManager.AttachDevice( device );
					}
					else
					{
						InputManager.DetachDevice( device );
					}

					// Recording the new state means a device that stays connected is attached only
					// once, not on every tick.
					deviceConnected[i] = device.IsConnected;
				}
			}
		}


		public override void Destroy()
		{
		}


		public static bool CheckPlatformSupport( ICollection<string> errors )
		{
			if (Application.platform != RuntimePlatform.XboxOne)
			{
				return false;
			}

			return true;
		}

		internal static bool Enable()
		{
			var errors = new List<string>();
			if (CheckPlatformSupport( errors ))
			{
				InputManager.AddDeviceManager<XboxOneInputDeviceManager>();
				return true;
			}
			else
			{
				foreach (var error in errors)
				{
					Logger.LogError( error );
				}

				return false;
			}
		}
	}
}
