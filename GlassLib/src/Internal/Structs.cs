/*
 * Mirrors native DWM and visual-style text structures with sequential layouts so they can be
 * marshaled directly to unmanaged calls. Each struct carries a flags field that tells the native
 * side which of its other fields to read: ThumbnailProperties pairs with ThumbnailPropertiesFlags,
 * BlurBehind with BlurBehindFlags, and DttOpts with DttFlags. Bool fields marshal as 4-byte Win32
 * BOOLs and flag fields as unsigned 32-bit values, so reordering fields or changing their types
 * breaks the native layout.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;

using GlassLib.Rendering;

namespace GlassLib.Internal
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct ThumbnailProperties
	{
		[MarshalAs(UnmanagedType.U4)] public ThumbnailPropertiesFlags dwFlags;
		public DwmRect rcDestination;
		public DwmRect rcSource;
		/// <summary>
		/// A single byte, so opacity runs from 0 (transparent) to 255 (opaque); it applies only
		/// when dwFlags includes Opacity.
		/// </summary>
		public byte opacity;
		[MarshalAs(UnmanagedType.Bool)] public bool fVisible;
		[MarshalAs(UnmanagedType.Bool)] public bool fSourceClientAreaOnly;
	}

	[Flags]
	internal enum ThumbnailPropertiesFlags
	{
		DestinationRectangle = 1,
		SourceRectangle = 2,
		Opacity = 4,
		Visible = 8,
		SourceClientAreaOnly = 16
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct BlurBehind
	{
		[MarshalAs(UnmanagedType.U4)] public BlurBehindFlags dwFlags;
		[MarshalAs(UnmanagedType.Bool)] public bool fEnable;
		/// <summary>
		/// Region handle that limits the blur; it is read only when dwFlags includes BlurRegion.
		/// </summary>
		public IntPtr hRgnBlur;
		[MarshalAs(UnmanagedType.Bool)] public bool fTransitionOnMaximized;
	}

	#region Visual Styles

	internal enum DttFlags : uint
	{
		DTT_TEXTCOLOR = 0x1,
		DTT_BORDERCOLOR = 0x2,
		DTT_SHADOWCOLOR = 0x4,
		DTT_SHADOWTYPE = 0x8,
		DTT_SHADOWOFFSET = 0x10,
		DTT_BORDERSIZE = 0x20,
		DTT_FONTPROP = 0x40,
		DTT_COLORPROP = 0x80,
		DTT_STATEID = 0x100,
		DTT_CALCRECT = 0x200,
		DTT_APPLYOVERLAY = 0x400,
		DTT_GLOWSIZE = 0x800,
		DTT_CALLBACK = 0x1000,
		DTT_COMPOSITED = 0x2000,
		DTT_VALIDBITS = 0x2FFF
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct DttOpts
	{
		/// <summary>
		/// Must hold the marshaled size of this struct before it is passed to native code.
		/// </summary>
		public int dwSize;
		[MarshalAs(UnmanagedType.U4)]
		public DttFlags dwFlags;
		public uint crText;
		public uint crBorder;
		public uint crShadow;
		public int iTextShadowType;
		public int ptShadowOffsetX;
		public int ptShadowOffsetY;
		public int iBorderSize;
		public int iFontPropId;
		public int iColorPropId;
		public int iStateId;
		[MarshalAsAttribute(UnmanagedType.Bool)]
		public bool fApplyOverlay;
		public int iGlowSize;
		/// <summary>
		/// The callback pointer and its argument stay raw IntPtr values; the callback is used only
		/// when dwFlags includes DTT_CALLBACK.
		/// </summary>
		public IntPtr pfnDrawTextCallback;
		public IntPtr lParam;
	}

	#endregion

	#region Desktop Window Manager Live Preview support

	[StructLayout(LayoutKind.Sequential)]
	internal struct PresentParameters
	{
		/// <summary>
		/// Like dwSize in DttOpts, cbSize must be set to the marshaled struct size.
		/// </summary>
		public int cbSize;
		[MarshalAs(UnmanagedType.Bool)] public bool fQueue;
		public long cRefreshStart;
		public int cBuffer;
		[MarshalAs(UnmanagedType.Bool)] public bool fUseSourceRate;
		public Ratio rateSource;
		public int cRefreshesPerFrame;
		/// <summary>
		/// Marshaled as a signed 32-bit value, which is the enum's default underlying type.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)] public SourceFrameSamplingType eSampling;
	}

	/// <summary>
	/// Pack = 1 drops alignment padding, so after the 4-byte cbSize and the 8-byte Ratio, the first
	/// long starts at offset 12 rather than 16.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct TimingInfo
	{
		/// <summary>
		/// The size of this struct in bytes, as reported by Marshal.SizeOf. The native struct is
		/// byte-packed, 292 bytes.
		/// </summary>
		public uint cbSize;
		public Ratio rateRefresh;
		public long qpcRefreshPeriod;
		public Ratio rateCompose;
		public long qpcVBlank;
		public long cRefresh;
		public int cDXRefresh;
		public long qpcCompose;
		public long cFrame;
		public int cDXPresent;
		public long cRefreshFrame;
		public long cFrameSubmitted;
		public int cDXPresentSubmitted;
		public long cFrameConfirmed;
		public int cDXPresentConfirmed;
		public long cRefreshConfirmed;
		public int cDXRefreshConfirmed;
		public long cFramesLate;
		public int cFramesOutstanding;
		public long cFrameDisplayed;
		public long qpcFrameDisplayed;
		public long cRefreshFrameDisplayed;
		public long cFrameComplete;
		public long qpcFrameComplete;
		public long cFramePending;
		public long qpcFramePending;
		public long cFramesDisplayed;
		public long cFramesComplete;
		public long cFramesPending;
		public long cFramesAvailable;
		public long cFramesDropped;
		public long cFramesMissed;
		public long cRefreshNextDisplayed;
		public long cRefreshNextPresented;
		public long cRefreshesDisplayed;
		public long cRefreshesPresented;
		public long cRefreshStarted;
		public long cPixelsReceived;
		public long cPixelsDrawn;
		public long cBuffersEmpty;
	}
	#endregion
}
