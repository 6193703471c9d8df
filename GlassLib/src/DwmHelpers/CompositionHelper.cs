using System;

using GlassLib.Internal;

	namespace GlassLib.DwmHelpers
	{
		/// <summary>
		/// Provides access to the Desktop Window Manager composition settings.
		/// </summary>		
		public sealed class CompositionHelper
		{
			/// <summary>
			/// The value reported when the composition state can't be queried.
			/// </summary>
			private Boolean m_fDummy;

			/// <summary>
			/// Initializes a new instance of the CompositionHelper class.
			/// </summary>
			/// <remarks>
			/// This constructor has been decorated as internal to enforce framework internal usage only.
			/// </remarks>
			internal CompositionHelper()
			{
			}

			/// <summary>
			/// Gets or sets a value indicating whether the Dwm composition is currently in use.
			/// </summary>
			public Boolean Enabled
			{
				// m_fDummy is never assigned, so without DWM this reports false.
				get {
					// Do a dummy call if we can't actually do a real call.
					Boolean fEnabled = m_fDummy;

					// If we can actually call this...	
					if (Dwm.IsFeatureAvailable())
						// Get actual status.
						NativeMethods.SUCCEEDED(NativeMethods.DwmIsCompositionEnabled(out fEnabled));

					// Set.
					return fEnabled;
				}
				// Without DWM the assignment is silently ignored.
				set {
					// If we can actually call this...	
					if (Dwm.IsFeatureAvailable())
						// Call.
						NativeMethods.SUCCEEDED(NativeMethods.DwmEnableComposition(value));
				}
			}			

			/// <summary>
			/// Gets a value indicating whether the Dwm composition is capable.		
			/// </summary>
			public Boolean Capable
			{
				get {
					// Vars.
					Boolean fCap1 = false;
					// Only the second flag is returned; the first is discarded.
					Boolean fCapOut = false;

					// If we can actually call this...	
					if (Dwm.IsFeatureAvailable())
						// Call.
						NativeMethods.SUCCEEDED(NativeMethods.DwmpIsCompositionCapable(ref fCap1, ref fCapOut));
					
					// Return out.
					return fCapOut;
				}
			}
			
			/// <summary>
			/// Cached locally and never read back from the system. It stays false until a set
			/// happens with DWM available.
			/// </summary>
			private Boolean m_fMmCssEnabled;
			public Boolean MMCSSEnabled
			{
				get { return m_fMmCssEnabled; }
				set {

					if (Dwm.IsFeatureAvailable()) {
					
						NativeMethods.SUCCEEDED(NativeMethods.DwmEnableMMCSS(value));

						// Stored after the call even when the call failed but SUCCEEDED did not
						// throw.
						m_fMmCssEnabled = value;
					}
				}
			}

			/// <summary>
			/// Restarts the composition of the Windows Desktop Manager.
			/// </summary>
			public void Restart()
			{
				// If we can actually call this...	
				if (Dwm.IsFeatureAvailable())
					// Call.
					NativeMethods.SUCCEEDED(NativeMethods.DwmpRestartComposition());
			}
		}
	}
