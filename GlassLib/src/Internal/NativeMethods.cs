/*
 * Declares the Win32 entry points and constants the library uses for Desktop Window Manager,
 * theme, GDI and window calls, and funnels their HRESULTs through one check. Callers such as the
 * composition and window-attribute helpers first test Dwm.IsFeatureAvailable, then pass each
 * call's return value straight into SUCCEEDED. That method stays silent, reports the failure
 * through Dwm.AlertUnhandledException, or throws a DwmException, depending on
 * Dwm.ThrowExceptionTypes. When it does not throw, the caller carries on with whatever value its
 * variable holds.
 */
using System;
using System.Runtime.InteropServices;

using GlassLib.DwmHelpers;

	namespace GlassLib.Internal
	{
		/// <summary>
		/// Only a private constructor is declared, so every member is used statically.
		/// </summary>
		internal class NativeMethods
		{
			/// <summary>
			/// HRESULT for success; SUCCEEDED treats any value at or above zero as success, not
			/// just this one.
			/// </summary>
			public const int S_OK					= 0x0;

			/// <summary>
			/// Library names shared by the DllImport attributes below; the runtime resolves each to
			/// its system DLL.
			/// </summary>
			public const string DwmApi				= "DwmApi";
			public const string UxTheme				= "UxTheme";
			public const string User32				= "User32";
			public const string Gdi32				= "Gdi32";

			/// <summary>
			/// Window message identifiers.
			/// </summary>
			public const int WM_THEMECHANGED		= 0x31A;
			public const int WM_DWMCOMPOSITIONCHANGED		= 0x031E;
			public const int WM_DWMNCRENDERINGCHANGED		= 0x031F;
			public const int WM_DWMCOLORIZATIONCOLORCHANGED = 0x0320;
			public const int WM_DWMWINDOWMAXIMIZEDCHANGE	= 0x0321;
			public const int WM_NCHITTEST					= 0x84;			

			/// <summary>
			/// Theme part and state ids, passed as iPartId and iStateId to the theme drawing calls.
			/// </summary>
			public const int WP_FRAMEBOTTOM			= 9;
			public const int FS_ACTIVE				= 1;
			public const int FS_INACTIVE			= 2;
			
			/// <summary>
			/// Flag bits for the dwFlags argument of keybd_event; they can be OR-ed together.
			/// </summary>
			public const int KEYEVENTF_EXTENDEDKEY	= 0x0001;
			public const int KEYEVENTF_KEYUP		= 0x0002;

			/// <summary>
			/// Hit-test and boolean results are kept as IntPtr because window-procedure results are
			/// pointer-sized.
			/// </summary>
			public static readonly IntPtr HTTRANSPARENT = new IntPtr(-1);
			public static readonly IntPtr HTCLIENT		= new IntPtr(1);
			public static readonly IntPtr HTCAPTION		= new IntPtr(2);
			public static readonly IntPtr FALSE = new IntPtr(0);
			public static readonly IntPtr TRUE = new IntPtr(1);
	
			/// <summary>
			/// Laid out sequentially as two 32-bit integers, matching the Win32 POINT that
			/// MapWindowPoints reads and rewrites by reference.
			/// </summary>
			public struct POINT
			{
				public int x;
				public int y;
			};


			/// <summary>
			/// Each DWM function returns an HRESULT as int; MarshalAs Bool marshals a .NET bool as
			/// the 4-byte Win32 BOOL.
			/// </summary>
			[DllImport(DwmApi)]
			public static extern int DwmIsCompositionEnabled([MarshalAs(UnmanagedType.Bool)] out bool pfEnabled);

			[DllImport(DwmApi)]
			public static extern int DwmEnableComposition([MarshalAs(UnmanagedType.Bool)] bool fEnable);

			[DllImport(DwmApi)]
			public static extern int DwmGetColorizationColor(out uint pcrColorization, [MarshalAs(UnmanagedType.Bool)] out bool pfOpaqueBlend);

			/// <summary>
			/// Imported by ordinal through EntryPoint rather than by name, so the declared
			/// signature must match the export exactly; the runtime cannot check it.
			/// </summary>
			[DllImport(DwmApi, EntryPoint="#104")]
			public static extern int DwmpSetColorizationColor(uint pcrColorization, [MarshalAs(UnmanagedType.Bool)] bool fOpaqueBlend, [MarshalAs(UnmanagedType.Bool)] bool fUnknown);

			[DllImport(DwmApi, EntryPoint = "#105")]
			public static extern int DwmpStartOrStopFlip3D([MarshalAs(UnmanagedType.Bool)] bool fStart);

			[DllImport(DwmApi, EntryPoint="#106")]
			public static extern int DwmpIsCompositionCapable([MarshalAs(UnmanagedType.Bool)] ref bool fCapable1, [MarshalAs(UnmanagedType.Bool)] ref bool fCapable2);

			[DllImport(DwmApi, EntryPoint="#103")]
			public static extern int DwmpRestartComposition();


			[DllImport(DwmApi)]
			public static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref DwmMargins pMargins);

			[DllImport(DwmApi)]
			public static extern int DwmRegisterThumbnail(IntPtr hwndDestination, IntPtr hwndSource, out IntPtr phThumbnailId);

			[DllImport(DwmApi)]
			public static extern int DwmQueryThumbnailSourceSize(IntPtr hThumbnail, out DwmSize pSize);

			[DllImport(DwmApi)]
			public static extern int DwmUpdateThumbnailProperties(IntPtr hThumbnailId, ref ThumbnailProperties ptnProperties);

			[DllImport(DwmApi)]
			public static extern int DwmUnregisterThumbnail(IntPtr hThumbnailId);
		

			[DllImport(DwmApi)]
			public static extern int DwmEnableBlurBehindWindow(IntPtr hwnd, ref BlurBehind pBlurBehind);


			/// <summary>
			/// This overload receives a pointer-sized value directly, as WindowAttributes.GetValue
			/// does with a size of 4; the next one takes a caller-supplied buffer pointer instead.
			/// </summary>
			[DllImport(DwmApi)]
			public static extern int DwmGetWindowAttribute(IntPtr hwnd, [MarshalAs(UnmanagedType.I4)] WindowAttribute dwAttribute, out IntPtr pvAttribute, int cbAttribute);
		
			[DllImport(DwmApi)]
			public static extern int DwmGetWindowAttribute(IntPtr hwnd, [MarshalAs(UnmanagedType.I4)] WindowAttribute dwAttribute, IntPtr pvAttribute, int cbAttribute);
		
			/// <summary>
			/// The value goes by reference so the native side reads it from memory; cbAttribute
			/// tells it how many bytes to read.
			/// </summary>
			[DllImport(DwmApi)]
			public static extern int DwmSetWindowAttribute(IntPtr hwnd, [MarshalAs(UnmanagedType.I4)] WindowAttribute dwAttribute, ref IntPtr pvAttribute, int cbAttribute);

			[DllImport(DwmApi)]
			public static extern int DwmDefWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, out IntPtr plResult);


			/// <summary>
			/// Region handles returned by CreateRectRgn are GDI objects and are released with
			/// DeleteObject.
			/// </summary>
			[DllImport(Gdi32)]	
			public static extern IntPtr CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
	
			[DllImport(Gdi32)]	
			public static extern int GetRegionData(IntPtr hRgn, int dwCount, IntPtr lpRgnData);

			[DllImport(Gdi32)]
			public static extern int DeleteObject(IntPtr hObject);


			/// <summary>
			/// These return a nonzero int on success, not an HRESULT.
			/// </summary>
			[DllImport(User32)]	
			public static extern int GetWindowRect(IntPtr hWnd, out DwmRect lpRect);
	
			[DllImport(User32)]	
			public static extern int GetClientRect(IntPtr hWnd, out DwmRect lpRect);

			[DllImport(User32)]	
			public static extern int MapWindowPoints(IntPtr hwndFrom, IntPtr hwndTo, ref POINT lpPoints, int cPoints);


			[DllImport(User32)]	
			public static extern int RedrawWindow(IntPtr hwnd, IntPtr rcUpdate, IntPtr hrgnUpdate, int flags);

			[DllImport(User32)]
			public static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, IntPtr dwExtraInfo);


			[DllImport(DwmApi)]
			public static extern int DwmSetPresentParameters(IntPtr hwnd, ref PresentParameters pPresentParams);

			[DllImport(DwmApi)]
			public static extern int DwmGetCompositionTimingInfo(IntPtr hwnd, out TimingInfo pTimingInfo);


			[DllImport(DwmApi)]
			public static extern int DwmEnableMMCSS([MarshalAs(UnmanagedType.Bool)] bool fEnableMMCSS);


			[DllImport(DwmApi)]
			public static extern int DwmSetDxFrameDuration(IntPtr hwnd, int cRefreshes);

			[DllImport(DwmApi)]
			public static extern int DwmModifyPreviousDxFrameDuration(IntPtr hwnd, int cRefreshes, [MarshalAs(UnmanagedType.Bool)] bool fRelative);
		

			/// <summary>
			/// The returned theme handle is given to the drawing calls below and released with
			/// CloseThemeData.
			/// </summary>
			[DllImport(UxTheme)]
			public static extern IntPtr OpenThemeData(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] string classList);

			[DllImport(UxTheme)]		
			public static extern IntPtr CloseThemeData(IntPtr hTheme);

			[DllImport(UxTheme)]
			public static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref DwmRect pRect, IntPtr pClipRect);

			[DllImport(UxTheme)]
			public static extern int DrawThemeTextEx(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, [MarshalAs(UnmanagedType.LPWStr)] string pszText, int cchText, uint dwTextFlags, ref DwmRect pRect, ref DttOpts pOptions);
		
			
			/// <summary>
			/// The exception object is built on every call, even on success, but used only when
			/// hRes is negative. For example, a negative result with the DesktopWindowManager flag
			/// set in Dwm.ThrowExceptionTypes throws unless AlertUnhandledException returns true;
			/// with the flag clear, the alert is raised, its result is ignored and nothing is
			/// thrown.
			/// </summary>
			public static void SUCCEEDED(int hRes)
			{
				// Get an exception object for this HResult.
				DwmException e = new DwmException(Marshal.GetExceptionForHR(hRes));

				// Unsuccessful?
				if (hRes < 0)
				{
					// Do we have to check the exception mode that was last set?
					if ((Dwm.ThrowExceptionTypes & DwmExceptionTypes.DesktopWindowManager) != 0)
					{
						// Do we have an alert handler we have to use?
						if (!Dwm.AlertUnhandledException(e))
							throw e;
					}

					// Inform the library user of the exception occurrance.
					else Dwm.AlertUnhandledException(e);
				}
			}


			// Cannot create instance, static class.
			private NativeMethods()
			{
			}
		}
	}
