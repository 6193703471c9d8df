using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;
using GlassLib.Rendering;

namespace GlassLib
{

	#region Glass Bar Item -- Individual Button
	/// <summary>
	/// Represents a single item on a GlassBar
	/// </summary>
	[ToolboxBitmap(typeof(GlassBarItem), "GlassLib.Images.GTItem.png")]
	[ToolboxItem(false)]
	[TypeConverter(typeof(System.ComponentModel.TypeConverter))]
	public class GlassBarItem : System.ComponentModel.Component
	{
		#region Constructors
		public GlassBarItem() : this(null, null, null, false, false, false) { }
		public GlassBarItem(string text) : this(text, null, null, false, false, false) { }
		public GlassBarItem(string text, Image icon) : this(text, icon, null, false, false, false) { }
		public GlassBarItem(string text, Image icon, Image overlay) : this(text, icon, overlay, false, false, false) { }
		internal GlassBarItem(string text, Image icon, bool isMainButton, bool isFlipped) : this(text, icon, null, true, isMainButton, isFlipped) { }
		/// <summary>
		/// Special items are never Normal. isMainButton makes a PrimaryCommand; otherwise the item
		/// is the left secondary command unless isFlipped, which makes it the right one.
		/// </summary>
		internal GlassBarItem(string text, Image icon, Image overlayOnHover, bool isSpecial,
		                      bool isMainButton, bool isFlipped)
		{
			// A 40 ms tick with steps of 0.25 fades in over 4 ticks (about 160 ms). Steps of 0.2
			// fade out over 5 ticks (about 200 ms).
			m_tmrTransition = new Timer();
			m_tmrTransition.Interval = 40;
			m_tmrTransition.Tick += OnTransitionTimerTicked;

			if (isSpecial)
			{
				m_fIsNormal = false;
				if (isMainButton)
					m_fIsMain = true;
				else
				{
					m_fIsLeft = !isFlipped;
					m_fIsMain = false;
				}
			}
			else
				m_fIsNormal = true;


			// Text is set before Icon on purpose. The Text setter reassigns Icon, and then the
			// Icon setter grows the rectangle to fit the icon. Owner is still null here, so no
			// transition is started.
			this.Text = text;
			this.Icon = icon;
			this.Overlay = overlayOnHover;
		}
		#endregion

		#region Fields

		private Image m_imgIcon = null;
		private Image m_imgOverlay = null;

		private DrawState m_stateCurrent = DrawState.Normal;
		private DrawState m_stateLast = DrawState.Normal;

		private object m_objTag = null;
		private GlassBar m_gbOwner = null;
		private string m_strOldText = String.Empty;
		private string m_strText = String.Empty;
		private Rectangle m_rClientRect = new Rectangle();
		private bool m_fVisible = true;
		private bool m_fEnabled = true;
		
		private bool m_fEligible = false;  //used by the overflow calculator
		private bool m_fIsMain = false;
		private bool m_fIsNormal = true;
		private bool m_fIsLeft = false;

		internal int Index = -1;

		//Transition stuff
		private float m_flOpacity = 0;
		private Timer m_tmrTransition;
		private bool m_fReverseAnim = false;

		#endregion
		#region Internal Properties

		/// <summary>
		/// Where this button is located.
		/// </summary>
		[Browsable(false)]
		internal Point Location
		{
			get { return m_rClientRect.Location; }
			set { m_rClientRect.Location = value; }
		}

		/// <summary>
		/// How big this button is
		/// </summary>
		[Browsable(false)]
		internal Size Size
		{
			get { return m_rClientRect.Size; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the icon used to represent this item.
		/// </summary>
		[DefaultValue(null)]
		[Category("Appearance")]
		public Image Icon
		{
			get { return m_imgIcon; }
			set
			{
				// The owner is told before and after the change, so it sees both the old and the
				// new layout.
				if (m_gbOwner != null)
					m_gbOwner.PrepareTransition();

				m_imgIcon = value;

				if (m_imgIcon != null)
				{
					//check height of Main Primary Command
					if (this.Kind != GlassBarItemKind.Normal)
						if (this.Kind == GlassBarItemKind.PrimaryCommand)
						{
							// Only a PrimaryCommand grows in height, but every kind grows in
							// width. The rectangle never shrinks, not even when the icon is
							// replaced by a smaller one or by null.
							if (m_imgIcon.Height > m_rClientRect.Height)
								m_rClientRect.Height = m_imgIcon.Height;
						}

					//check width of any button
					if (m_imgIcon.Width > m_rClientRect.Width)
						m_rClientRect.Width = m_imgIcon.Width;
				}

				if (m_gbOwner != null)
					m_gbOwner.DoTransition();
			}
		}

		/// <summary>
		/// Gets or sets the icon that will be overlayed over Icon on Hot and Pressed state.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(null)]
		public Image Overlay
		{
			get { return m_imgOverlay; }
			set
			{
				if (m_imgOverlay != value)
				{
					m_imgOverlay = value;
					this.AlertChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text of this item.
		/// </summary>
		[Category("Appearance"), DefaultValue("")]
		public string Text
		{
			get { return m_strText; }
			set
			{
				if (m_strText != value)
				{
					m_strText = value;
					// A separator always has a width of 3. For any other text, reassigning Icon
					// runs the size check again.
					if (this.IsSeparator)
						m_rClientRect.Width = 3;
					else
						Icon = Icon;
				}
			}
		}

		/// <summary>
		/// Gets the actual rectangle dimensions of the item
		/// </summary>
		[Browsable(false)]
		public Rectangle ClientRectangle
		{
			get { return m_rClientRect; }
		}

		/// <summary>
		/// Gets or Sets the current draw state of this item.
		/// </summary>
		[Browsable(false)]
		internal DrawState CurrentState
		{
			get { return m_stateCurrent; }
			set
			{
				if (m_stateCurrent != value)
				{
					//is this the right direction on the fade transition?
					switch (m_stateCurrent)
					{
						case DrawState.Normal:
							m_fReverseAnim = (value == DrawState.Pushed);
							break;
						case DrawState.Hot:
							m_fReverseAnim = (value == DrawState.Normal);
							break;
						case DrawState.Pushed:
							m_fReverseAnim = true;
							break;
					}

					m_stateLast = m_stateCurrent;
					m_stateCurrent = value;

					//Redraw Frame(s)
					if (Owner != null && Owner.UseAnimations)
						m_tmrTransition.Enabled = true;

					AlertChanged();

				}

			}
		}

		/// <summary>
		/// Gets the kind of item this is.
		/// </summary>
		[Browsable(false)] //Rather useless to WinForms Designer
		public GlassBarItemKind Kind
		{
			get
			{
				if (m_fIsNormal)
					return GlassBarItemKind.Normal;
				else if (m_fIsMain)
					return GlassBarItemKind.PrimaryCommand;
				else if (m_fIsLeft)
					return GlassBarItemKind.LeftSecondaryCommand;
				else
					return GlassBarItemKind.RightSecondaryCommand;
			}
		}


		/// <summary>
		/// Gets or sets whether this item should be drawn as a separator instead.
		/// </summary>
		[DefaultValue(false), Category("Appearance")]
		public bool IsSeparator
		{
			// An item is a separator exactly when Text is "-". Setting Text to "-" directly has
			// the same effect.
			get { return (m_strText == "-"); }
			set
			{
				if (value == true)
				{
					if (!this.IsSeparator)
					{
						// The old text is saved only when the item is not already a separator, so
						// setting true twice does not overwrite the saved text with "-". The whole
						// bar is invalidated because the item's width changes.
						m_strOldText = this.Text;
						this.Text = "-";
					}
					this.AlertChanged(false);
				}
				else if (this.IsSeparator)
					this.Text = m_strOldText;
			}
		}

		/// <summary>
		/// Tells if this item can appear in the main bar or must go into overflow.
		/// Internal use only.
		/// </summary>
		[Browsable(false)]
		internal bool Eligible
		{
			// The setter writes only the eligible flag. The getter is true only if the flag is set
			// and the item is also visible, enabled and indexed (Index is -1 until the item is
			// indexed).
			get { return (m_fEligible && Visible && Enabled && (this.Index > -1)); }
			set
			{
				m_fEligible = value;
			}
		}
		[Browsable(false)]
		public bool CanFocus { get {return !IsSeparator;} }

		/// <summary>
		/// Gets or sets whether this item should be drawn on the Toolbar
		/// </summary>
		[DefaultValue(true), Category("Appearance")]
		public bool Visible
		{
			get {return m_fVisible;}
			set
			{
				if (m_fVisible != value)
				{
					if (m_gbOwner != null)
						m_gbOwner.PrepareTransition();
					
					m_fVisible = value;
					
					if (m_gbOwner != null)
						m_gbOwner.DoTransition();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether this item should be clickable or not.
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool Enabled
		{
			get { return m_fEnabled; }
			set
			{
				if (m_fEnabled != value)
				{
					m_fEnabled = value;

					// Turning Enabled on always returns the item to Normal, whatever state it was
					// in before. This goes through CurrentState, so it fades like any other state
					// change.
					if (m_fEnabled)
						CurrentState = DrawState.Normal;
					else
						CurrentState = DrawState.Disabled;
					
					AlertChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets arbitrary object associated with this item.
		/// </summary>
		[Category("Data"), DefaultValue(""), TypeConverter(typeof(StringConverter))]
		public object Tag
		{
			get { return m_objTag; }
			set { m_objTag = value; }
		}

		/// <summary>
		/// Gets the GlassBar this item belongs to.
		/// </summary>
		[Category("Toolbar")]
		[DefaultValue(null)]
		public GlassBar Owner
		{
			get { return m_gbOwner; }
			set
			{
				if (m_gbOwner != value)
				{
					m_gbOwner = value;

					// A new owner replaces Size with the renderer's measurement, which discards
					// any growth caused by the icon. Location is kept.
					if (m_gbOwner != null)
						if (m_gbOwner.Renderer != null)
							m_rClientRect.Size = m_gbOwner.Renderer.MeasureItemBackground(this.Kind);
				}
			}
		}

		#endregion

		#region Methods
		public void Draw(Graphics graphics)
		{
			if (Owner == null || Owner.Renderer == null)
				return;

			GlassBarRenderer renderer = Owner.Renderer;


			if (this.IsSeparator)
			{
				renderer.DrawItemSeparator(graphics, this.m_rClientRect);
				return;
			}

			float newOpacity = 1.0f;

			if (m_tmrTransition.Enabled)
			{
				//draw the old image first
				float oldOpacity = CalculateOldImageOpacity();
				// The two opacities always add up to 1. Fading forward at m_flOpacity 0.25 gives
				// an old opacity of 0.75 and a new opacity of 0.25. Fading in reverse at 0.8 gives
				// an old opacity of 0.8 and a new opacity of 0.2.
				newOpacity = Math.Abs(1 - oldOpacity);
				renderer.DrawItemBackground(graphics, this.Kind, 
				     m_stateLast, oldOpacity, this.ClientRectangle);
			}
			renderer.DrawItemBackground(graphics, this.Kind, m_stateCurrent,
			    newOpacity, this.ClientRectangle);

			if (m_imgIcon != null)
			{
				Point center = CalculateCenter(this.ClientRectangle, m_imgIcon.Size);
				if (m_stateCurrent == DrawState.Pushed)
				{
					// When pushed, the icon moves 1 px down. A secondary command's icon also moves
					// 1 px sideways, in the opposite direction for left and right.
					center.Y += 1;
					if (this.Kind == GlassBarItemKind.LeftSecondaryCommand)
						center.X += 1;
					else if (this.Kind == GlassBarItemKind.RightSecondaryCommand)
						center.X -= 1;
				}

				renderer.DrawImage(graphics, m_imgIcon, this.m_stateCurrent,
				    new Rectangle(center, m_imgIcon.Size));
			}

			if (m_imgOverlay != null)
			{
				// The overlay shows only in the Hot and Pushed states, and it fades with the new
				// state. The icon is drawn without any opacity.
				if (m_stateCurrent == DrawState.Hot || m_stateCurrent == DrawState.Pushed)
				{
					Point center = CalculateCenter(this.ClientRectangle, m_imgOverlay.Size);
					renderer.DrawImage(graphics, m_imgOverlay, this.m_stateCurrent, newOpacity,
					    new Rectangle(center, m_imgOverlay.Size));
				}
			}
		}

		private float CalculateOldImageOpacity()
		{
			// The value is clamped so that the returned opacity always stays within 0..1.
			if (m_flOpacity > 1.0f)
				m_flOpacity = 1.0f;
			if (m_flOpacity < 0.0f)
				m_flOpacity = 0.0f;

			if (!m_fReverseAnim)
				return 1.0f - this.m_flOpacity;
			else
				return m_flOpacity;
		}

		protected Point CalculateCenter(Rectangle bounds, Size size)
		{
			// This returns the top-left corner that centers size inside bounds. For example, with
			// X=10, Width=40 and an image width of 16: 10 - (16-40)/2 = 22. Odd differences
			// truncate toward zero, so (16-39)/2 gives -11.
			return new Point(bounds.X - ((size.Width - bounds.Width) / 2),
			                 bounds.Y - ((size.Height - bounds.Height) / 2));
		}

		protected void AlertChanged() { AlertChanged(true);	}
		protected void AlertChanged(bool onlyThis)
		{
			if (m_gbOwner != null)
			{
				if (onlyThis)
					m_gbOwner.Invalidate(this.ClientRectangle);
				else
					m_gbOwner.Invalidate();
			}
		}

		private void OnTransitionTimerTicked(object sender, EventArgs e)
		{
			bool completed = false;

			m_flOpacity += (m_fReverseAnim) ? -0.2f : 0.25f;

			if (m_flOpacity >= 1.0f && !m_fReverseAnim)
				completed = true;
			else if (m_flOpacity < 0.01f && m_fReverseAnim)
				completed = true;

			if (completed)
			{
				if (m_fReverseAnim)
					m_flOpacity = 0.0f;
				else
					m_flOpacity = 1.0f;
			}

			// The last repaint is queued before the timer stops. That paint therefore sees the
			// timer off and draws only the current state.
			AlertChanged();

			if (completed)
				this.m_tmrTransition.Enabled = false;
		}
		#endregion

		public override string ToString()
		{
			// An empty or null Text shows as "{No Title}".
			if (this.IsSeparator)
				return "{Separator}";
			else
				if (Text != null && Text.Length > 0)
					return Text;
				else
					return "{No Title}";
		}
	}
	#endregion
}
