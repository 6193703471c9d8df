using System;

using GlassLib.Internal;

	namespace GlassLib.DwmHelpers
	{
		internal class WindowAttributes
		{
			/// <summary>
			/// Attributes are exchanged as 4-byte values. Without DWM this returns IntPtr.Zero,
			/// which cannot be told apart from a real zero.
			/// </summary>
			public static IntPtr GetValue(IntPtr hwnd, WindowAttribute wa)
			{
				// If we can't call this...
				if (!Dwm.IsFeatureAvailable())
					// There can't be a value.
					return IntPtr.Zero;

				// Storage.
				IntPtr dwReturn = IntPtr.Zero;

				// Get the value.
				NativeMethods.SUCCEEDED(NativeMethods.DwmGetWindowAttribute(hwnd, wa, out dwReturn, 4));

				// Return.
				return dwReturn;
			}

			/// <summary>
			/// Without DWM the value is dropped without notice.
			/// </summary>
			public static void SetValue(IntPtr hwnd, WindowAttribute wa, IntPtr value)
			{
				// If we can't call this...
				if (!Dwm.IsFeatureAvailable())
					// There can't be a value.
					return;
				
				// Set the value.
				NativeMethods.SUCCEEDED(NativeMethods.DwmSetWindowAttribute(hwnd, wa, ref value, 4));
			}
		}

}
