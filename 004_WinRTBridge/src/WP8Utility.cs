/*
 * Exposes phone device information, idle-detection control, keyboard creation, message boxes and
 * app exit. Control must be assigned first, as WinRTBridge.Control does. Until then,
 * CreateKeyboard throws on the null grid and the idle-detection setter does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Text;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using BridgeInterface;

namespace WinRTBridge
{
	public sealed class WP8Utility : IWP8Utility
	{
		const string hex = "0123456789abcdef";
		/// <summary>
		/// Marked volatile because the dispatcher callback writes it while other threads read it.
		/// </summary>
		volatile bool enableUserIdleDetection;

		public DrawingSurfaceBackgroundGrid Control
		{
			get;
			set;
		}
		
		public bool EnableUserIdleDetection
		{
			get
			{
				return enableUserIdleDetection;
			}
			// The mode is set on the UI thread, and the field then reads back the actual mode.
			// Until that callback runs, the getter still returns the old value.
			set
			{
				var control = Control;
				if (control != null)
				{
					control.Dispatcher.BeginInvoke(() =>
					{
						PhoneApplicationService.Current.UserIdleDetectionMode = value ? IdleDetectionMode.Enabled : IdleDetectionMode.Disabled;
						enableUserIdleDetection = (PhoneApplicationService.Current.UserIdleDetectionMode == IdleDetectionMode.Enabled);
					});
				}
			}
		}

		public WP8Utility()
		{
			enableUserIdleDetection = (PhoneApplicationService.Current.UserIdleDetectionMode == IdleDetectionMode.Enabled);
		}
		
		public int GetOperatingSystemNumeric()
		{
			var osVersion = Environment.OSVersion.Version;
			// Major 3 and Minor 2 give 302.
			return osVersion.Major * 100 + osVersion.Minor;
		}

		public string GetOperatingSystem()
		{
			var osVersion = Environment.OSVersion.Version;
			var os = new StringBuilder();

			os.AppendFormat("Windows Phone {0}", osVersion.Major);
			if (osVersion.Minor != 0)
			{
				os.AppendFormat(".{0}", osVersion.Minor);
			}
			os.AppendFormat(" ({0})", osVersion);

			return os.ToString();
		}
		
		public long GetDeviceTotalMemory()
		{
			return DeviceStatus.DeviceTotalMemory;
		}

		public long GetApplicationCurrentMemoryUsage()
		{
			return DeviceStatus.ApplicationCurrentMemoryUsage;
		}
		
		/// <summary>
		/// Each byte becomes two lowercase hex digits: 171 gives "ab", since 171 &gt;&gt; 4 = 10
		/// and 171 &amp; 15 = 11. If the property is missing, the result is an empty string.
		/// </summary>
		public string GetDeviceUniqueId()
		{
			object val;
			if (!DeviceExtendedProperties.TryGetValue("DeviceUniqueId", out val))
			{
				return string.Empty;
			}
			var id = (byte[])val;
			var sb = new StringBuilder(id.Length * 2);
			foreach (var n in id)
			{
				sb.Append(hex[n >> 4]);
				sb.Append(hex[n & 15]);
			}
			return sb.ToString();
		}
		
		public string GetDeviceName()
		{
			return DeviceStatus.DeviceName;
		}

		public string GetDeviceManufacturer()
		{
			return DeviceStatus.DeviceManufacturer;
		}

		public float GetDPI()
		{
			object val;
			if (DeviceExtendedProperties.TryGetValue("RawDpiX", out val))
			{
				// The boxed value is unboxed as a double and then narrowed to float; if the
				// property is missing, 0 is returned.
				return (float)(double)val;
			}
			return 0f;
		}
		
		public IWP8Keyboard CreateKeyboard()
		{
			return new WP8Keyboard(Control);
		}
		
		public void DisplayMessageBox(string message, string caption)
		{
			// Runs on the deployment's dispatcher, so this call returns before the message box is
			// dismissed.
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				MessageBox.Show(message, caption, MessageBoxButton.OK);
			});
		}
		
		public void Quit()
		{
			Application.Current.Terminate();
		}
	}
}
