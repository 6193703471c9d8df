using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using GlassLib.Internal;
using GlassLib.Rendering;
using GlassLib.Controls;

namespace GlassLib
{
	/// <summary>
	/// Represents a Vista glass bar.
	/// </summary>
	[DefaultEvent("ItemClicked")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(GlassBar), "GlassLib.Images.GT.png")]
	public partial class GlassBar : UserControl
	{
		#region Field Declarations
		GlassBarRenderer	m_gbrRenderer = new DefaultGlassBarRenderer();

		int					m_cxLoadingAnimOffset;
		bool				m_fDrawFocusRect			= true;
		static int			s_cxLoadingAnimOffset		= 15;
		bool				m_fLoaded					= false;
		Form				m_frmParent					= null;
		bool				m_fMinimizeToolBar			= true;
		int					m_cMinimumButtons			= -1;
		Padding				m_padMargins				= new Padding(10, 0, 10, 0);
		bool				m_fCompositionEnabled		= false;
		bool				m_fUpdating					= false;
		int					m_cxyWidthHeightLast;
		bool				m_fSuspendActions			= false;
		bool				m_fUseAnimations			= true;
		int					m_iMultiplier				= 1;

		GlassBarItemCollection	m_gbicItems;
		GlassBarItem		m_gbiMainCmd;
		GlassBarItem		m_gbiSecBtnLeft;
		GlassBarItem		m_gbiSecBtnRight;
		GlassBarItem		m_gbiLastHovered			= null;
		GlassBarItem		m_gbiLastClicked			= null;
		GlassBarItem		m_gbiLastCues				= null;

		int					m_cLoadingAnimFrame			= 0;

		Image				m_imgTransitionA			= null;
		Image				m_imgTransitionB			= null;
		float				m_flTransitionOpacity		= 0.0f;

		Image				m_imgMainIcon				= null;
		Image				m_imgLeftIcon				= null;
		Image				m_imgRightIcon				= null;

		bool				m_fHasKeyDown				= false;
		#endregion

		/// <summary>
		/// Creates a new instance of a <see cref="GlassBar">GlassBar</see> object.
		/// </summary>
		public GlassBar()
		{
			InitializeComponent();

			Dock = DockStyle.Bottom;
			SetStyle(
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint,
				true);
			// Keeps ManipulateSpecialItem from recording transitions while the buttons are first
			// created. The first call creates the main button, the second the two secondaries.
			m_fUpdating = true;
			ManipulateSpecialItem(true, true);
			ManipulateSpecialItem(true, false);
			m_fUpdating = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer	components = null;
		private System.Windows.Forms.Timer		tmrLoadingAnim;
		private System.Windows.Forms.ToolTip	toolTip;

		private void InitializeComponent()
		{
			this.components				= new System.ComponentModel.Container();
			this.tmrLoadingAnim			= new System.Windows.Forms.Timer(this.components);
			this.toolTip				= new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// tmrLoadingAnim
			// 
			this.tmrLoadingAnim.Interval = 40;
			this.tmrLoadingAnim.Tick	+= new System.EventHandler(OnAnimationTimerTicked);
			// 
			// toolTip
			// 
			this.toolTip.ShowAlways		= true;
			// 
			// GlassBar
			// 
			this.AutoScaleDimensions	= new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode			= System.Windows.Forms.AutoScaleMode.Font;
			this.Name					= "GlassBar";
			this.DoubleBuffered			= true;
			this.Size					= new System.Drawing.Size(280, 56);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Overload that sums from the first item; cItems is an end index, not a count.
		/// </summary>
		private int GetItemsWidth(int cItems)
		{
			return GetItemsWidth(0, cItems);
		}

		/// <summary>
		/// Sums the widths of visible items from index idx up to, but not including, index cItems.
		/// Each visible item adds one separator. For example, two visible items 40 wide with a
		/// 2-pixel separator give 84. Hidden items add nothing.
		/// </summary>
		private int GetItemsWidth(int idx, int cItems)
		{
			int ret = 0;
			for (int i = idx; i < cItems; i++)
			{
				if (Items[i].Visible)
				{
					ret += Renderer.SeparatorWidth + Items[i].ClientRectangle.Width;
				}
			}
			return ret;
		}

		/// <summary>
		/// Extends the form's glass frame on the docked side by the bar's thickness and picks a
		/// matching background colour. Does nothing while no parent form is known.
		/// </summary>
		private void UpdateUiForDwm()
		{
			if (m_frmParent != null)
			{
				m_fCompositionEnabled = Dwm.Glass[m_frmParent].Enabled;

				DwmMargins dmrg = Dwm.Glass[m_frmParent].Margins;
				switch (Dock)
				{
					case DockStyle.Top:
						dmrg.TopHeight		= ClientSize.Height;
						break;
					case DockStyle.Bottom:
						dmrg.BottomHeight	= ClientSize.Height;
						break;
					case DockStyle.Left:
						dmrg.LeftWidth		= ClientSize.Width;
						break;
					case DockStyle.Right:
						dmrg.RightWidth		= ClientSize.Width;
						break;
					case DockStyle.Fill:
						// Fill turns the whole window into glass.
						dmrg				= DwmMargins.EntireWindow;
						break;
					case DockStyle.None:
						// When undocked, the frame margins are reset and BackColor is left
						// unchanged.
						Dwm.Glass[m_frmParent].Restore();
						return;
				}
				Dwm.Glass[m_frmParent].Margins = dmrg;

				if (m_fCompositionEnabled)
				{
					// With composition on, black areas of the extended frame show the glass.
					// Without it, the bar falls back to the normal control colour.
					BackColor				= Color.Black;
				}
				else
				{
					BackColor				= SystemColors.Control;
				}
			}
		}

		private GlassBarItem GetItem()
		{
			return GetItemAt(this.PointToClient(MousePosition));
		}

		/// <summary>
		/// Hit-tests regular items first, then the main button, then the secondary buttons. Items
		/// pushed out for lack of space (not Eligible) and items with CanFocus false are never hit,
		/// so they get no hover, press or click. Item locations come from the last OnPaint.
		/// Contains with an empty rectangle also counts the right and bottom edges.
		/// </summary>
		private GlassBarItem GetItemAt(Point point)
		{
			Rectangle rect = new Rectangle(point, Size.Empty);
			foreach (GlassBarItem item in Items)
			{
				if (item.Eligible && item.CanFocus)
				{
					if (item.ClientRectangle.Contains(rect))
					{
						return item;
					}
				}
			}
			if (ShowMainCommandButton)
			{
				if (m_gbiMainCmd.ClientRectangle.Contains(rect))
				{
					return m_gbiMainCmd;
				}
			}
			if (ShowSecondaryCommandButtons)
			{
				if (m_gbiSecBtnLeft.ClientRectangle.Contains(rect))
				{
					return m_gbiSecBtnLeft;
				}
			}
			if (ShowSecondaryCommandButtons)
			{
				if (m_gbiSecBtnRight.ClientRectangle.Contains(rect))
				{
					return m_gbiSecBtnRight;
				}
			}
			return null;
		}

		/// <summary>
		/// Renders the control into a new bitmap by calling OnPaint directly. The caller owns the
		/// bitmap; CleanUpTransitionImages disposes it.
		/// </summary>
		private Image TakeScreenshot()
		{
			Image img;
			Graphics g;

			// No bitmap can be created for a surface which is 0 pixels
			// wide or high
			if (ClientSize.Width <= 0 || ClientSize.Height <= 0)
			{
				return null;
			}
			img						= new Bitmap(ClientSize.Width, ClientSize.Height);
			g						= Graphics.FromImage(img);
			OnPaint(new PaintEventArgs(g, new Rectangle(Point.Empty, img.Size)));
			g.Dispose();

			return img;
		}

		private void CleanUpTransitionImages()
		{
			if (m_imgTransitionA != null)
			{
				m_imgTransitionA.Dispose();
				m_imgTransitionA	= null;
			}
			if (m_imgTransitionB != null)
			{
				m_imgTransitionB.Dispose();
				m_imgTransitionB	= null;
			}
		}

		private bool IsTransitionReady
		{
			get
			{
				return (m_imgTransitionA != null && m_imgTransitionB != null);
			}
		}

		/// <summary>
		/// Captures the current look so DoTransition can fade from it. This is skipped before load,
		/// inside BeginUpdate/EndUpdate and with animations off. In those cases m_imgTransitionA
		/// stays null and no fade is drawn.
		/// </summary>
		internal void PrepareTransition()
		{
			if (m_fLoaded && !m_fUpdating && m_fUseAnimations)
			{
				// Old images go first: while both exist OnPaint draws the blend rather than the
				// live layout, so the screenshot would capture a stale fade.
				CleanUpTransitionImages();
				m_imgTransitionA	= TakeScreenshot();
			}
		}

		/// <summary>
		/// Fades from the PrepareTransition snapshot to the new look, then repaints normally.
		/// Refresh paints immediately, so the caller blocks until the fade ends.
		/// </summary>
		internal void DoTransition()
		{
			if (m_fLoaded && !m_fUpdating)
			{
				if (m_fUseAnimations)
				{
					// IsTransitionReady stays false until this assignment completes, so this
					// screenshot shows the new layout rather than a blend.
					m_imgTransitionB = TakeScreenshot();
					m_flTransitionOpacity = 0.01f;
					// Opacity runs 0.01, 0.06 … 0.96, so the blend is painted about 20 times.
					while (m_flTransitionOpacity < 1.0f)
					{
						Refresh();
						m_flTransitionOpacity += 0.05f;
					}
					CleanUpTransitionImages();
				}

				Invalidate();
			}
		}

		/// <summary>
		/// Creates or removes the centre buttons inside a fade. Creating the secondaries also
		/// creates the main button, and removing the main button also removes the secondaries, so
		/// secondaries never exist without it. Recreated buttons take their icons from the cached
		/// fields, but their text starts empty.
		/// </summary>
		private void ManipulateSpecialItem(bool create, bool isMain)
		{
			PrepareTransition();
			if (create)
			{
				if (m_gbiMainCmd == null)
				{
					m_gbiMainCmd
						= new GlassBarItem(
							string.Empty,
							m_imgMainIcon,
							GlassBarRenderer.GetImage("Tlb_MainItemHoverLayer.png"),
							true,
							true,
							false);
					m_gbiMainCmd.Owner = this;
				}
				if (!isMain)
				{
					if (m_gbiSecBtnLeft == null)
					{
						m_gbiSecBtnLeft
							= new GlassBarItem(
								string.Empty,
								m_imgLeftIcon,
								false,
								false);
						m_gbiSecBtnLeft.Owner = this;
					}
					if (m_gbiSecBtnRight == null)
					{
						m_gbiSecBtnRight
							= new GlassBarItem(
								string.Empty,
								m_imgRightIcon,
								false,
								true);
						m_gbiSecBtnRight.Owner = this;
					}
				}
			}
			else
			{
				if (isMain)
				{
					m_gbiMainCmd = null;
				}
				m_gbiSecBtnLeft = null;
				m_gbiSecBtnRight = null;
			}
			DoTransition();
		}

		#region General Control Event Handlers
		/// <summary>
		/// Processes windows messages.
		/// </summary>
		/// <param name="m">The windows <see cref="Message">Message</see> to process.</param>
		[SecurityPermission(
			SecurityAction.LinkDemand,
			Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// Where no button is under the pointer, HTTRANSPARENT makes Windows pass mouse input
			// to the window underneath, so empty bar space behaves like the form behind it. While
			// m_fSuspendActions is set, the bar keeps all mouse input.
			if (m.Msg == NativeMethods.WM_NCHITTEST
				&& !m_fSuspendActions
				&& GetItem() == null)
			{
				m.Result = NativeMethods.HTTRANSPARENT;
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Handles the change of parents for the <see cref="GlassBar">GlassBar</see>.
		/// This method is hooks up the necessary events, so that the Vista Glass effects
		/// are drawn properly and the toolbar gets updated accordingly.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// Handlers are removed from the previous form before the new one is hooked, so
			// reparenting never leaves duplicate subscriptions or keeps the old form attached.
			if (m_frmParent != null)
			{
				m_frmParent.Activated	-= new EventHandler(OnActivateChanged);
				m_frmParent.Deactivate	-= new EventHandler(OnActivateChanged);
				Dwm.Events[m_frmParent].MarginsChanged
										-= new DwmEventHandler(OnMarginsChanged);
			}

			m_frmParent					= Helper.GetParentForm(this);
			if (m_frmParent != null)
			{
				m_frmParent.Activated	+= new EventHandler(OnActivateChanged);
				m_frmParent.Deactivate	+= new EventHandler(OnActivateChanged);
				Dwm.Events[m_frmParent].MarginsChanged
										+= new DwmEventHandler(OnMarginsChanged);
			}
		}

		private void OnMarginsChanged(object sender, DwmEventArgs e)
		{
			DwmMargins dmrg				= Dwm.Glass[m_frmParent].Margins;
			// Only a bar docked at the bottom owns the bottom margin.
			if (Dock == DockStyle.Bottom && dmrg.BottomHeight < Height)
			{
				dmrg.BottomHeight		= Height;
				Dwm.Glass[m_frmParent].Margins = dmrg;
			}
		}

		private void OnActivateChanged(object sender, EventArgs e)
		{
			// Activation changes only trigger a repaint while composition is off.
			if (!m_fCompositionEnabled)
			{
				Invalidate();
			}
		}
		#endregion

		#region Control Event Handlers
		/// <summary>
		/// Handles the <see cref="Control.Paint">Paint</see> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode	= SmoothingMode.AntiAlias;
			Graphics g					= e.Graphics;
			Rectangle rClip				= e.ClipRectangle;

			// Nothing is drawn before OnLoad or without a renderer. The background call below
			// reads m_frmParent, so painting relies on a parent form.
			if (!m_fLoaded || Renderer == null)
			{
				return;
			}

			Renderer.DrawBarBackground(
				g,
				m_fUseAnimations && IsTransitionReady,
				m_frmParent.ContainsFocus,
				m_fCompositionEnabled,
				Dock != DockStyle.None,
				ClientRectangle);

			// Inside BeginUpdate/EndUpdate only the background is drawn, so half-applied changes
			// never show.
			if (m_fUpdating)
			{
				return;
			}

			// During a fade, the blend of the two screenshots replaces the whole layout.
			if (m_fUseAnimations && IsTransitionReady)
			{
				Renderer.DrawImageBlend(g, m_imgTransitionA, m_imgTransitionB, m_flTransitionOpacity);
				return;
			}

			Size sizeLeft				= Renderer.MeasureBarPart(BarPart.Left);
			Size sizeRight				= Renderer.MeasureBarPart(BarPart.Right);
			Size sizeCenter				= Renderer.MeasureBarPart(BarPart.Center);
			Size sizeThumb				= Renderer.MeasureBarPart(BarPart.Thumb);

			// Bar width before items: two end caps plus one separator. The main button adds the
			// centre part and a third cap width. The secondaries add their widths and one
			// separator each. Example: caps 12, separator 2, centre 60, secondaries 20 each give
			// 26 + 12 + 60 + 44 = 142.
			int cxWidth					= sizeLeft.Width * 2 + Renderer.SeparatorWidth;
			int cxMainCmd				= 0;
			int cxSecBtns				= 0;
			if (ShowMainCommandButton)
			{
				cxMainCmd				= sizeCenter.Width;
				cxWidth					+= sizeLeft.Width;
				if (ShowSecondaryCommandButtons)
				{
					cxSecBtns			= m_gbiSecBtnLeft.Size.Width + Renderer.SeparatorWidth;
					cxSecBtns			+= m_gbiSecBtnRight.Size.Width + Renderer.SeparatorWidth;
				}
			}
			cxWidth						+= cxMainCmd;
			cxWidth						+= cxSecBtns;

			int cItemsVisible			= Items.Count;
			// Drops items from the end until the bar plus side margins fits the client width.
			// Example: bar 142, margins 10 + 10, items 40 wide with separator 2, client 400. Then
			// 162 + 42k ≤ 400 keeps 5 items (372).
			if (MinimizeToolBar)
			{
				while (cItemsVisible > 0
					&& (cxWidth + GetItemsWidth(cItemsVisible) + (Margin.Left + Margin.Right)
						> ClientSize.Width))
				{
					cItemsVisible--;
				}
				// If fewer items fit than MinimumButtons, all are hidden. With -1 the limit is
				// Items.Count, so either every item fits or none is shown; 0 never hides them all.
				if (cItemsVisible < (MinimumButtons == -1 ?
							Items.Count : MinimumButtons))
				{
					cItemsVisible		= 0;
				}
			}

			Size	sizeImage			= new Size(
					cxWidth + GetItemsWidth(cItemsVisible),
					ClientSize.Height);
			// xZero centres the bar and goes negative when the bar is wider than the control. The
			// +2 lowers the parts slightly.
			int		xZero				= (ClientSize.Width - sizeImage.Width) / 2;
			int		yZero				= (sizeImage.Height - sizeLeft.Height) / 2 + 2;
			int		yZeroButtons		= (sizeImage.Height - sizeCenter.Height) / 2 + 2;
			int		yZeroSecondaries	= yZero + 4;
			int		cxButtonsIfMain		= 0;
			if (ShowMainCommandButton)
			{
				cxButtonsIfMain			= sizeCenter.Width;
			}
			// cxHalf is the width of each side excluding the main button, so that button sits
			// exactly in the middle.
			int		cxHalf				= (sizeImage.Width - cxButtonsIfMain) / 2;
			if (ShowMainCommandButton)
			{
				Renderer.DrawBarPart(
					g,
					new Rectangle(xZero + cxHalf, yZeroButtons, sizeCenter.Width, sizeCenter.Height),
					BarPart.Center);
			}
			Renderer.DrawBarPart(
				g,
				new Rectangle(xZero, yZero, sizeLeft.Width, sizeLeft.Height),
				BarPart.Left);
			Renderer.DrawBarPart(
				g,
				new Rectangle(xZero + sizeImage.Width - sizeRight.Width - 1, yZero, sizeRight.Width, sizeRight.Height),
				BarPart.Right);
			// Thumb strips stretch between each end cap and the centre.
			Renderer.DrawBarPart(
				g,
				new Rectangle(xZero + sizeLeft.Width, yZero, cxHalf - sizeLeft.Width, sizeThumb.Height),
				BarPart.Thumb);
			Renderer.DrawBarPart(
				g,
				new Rectangle(xZero + cxHalf + cxButtonsIfMain, yZero, cxHalf - sizeLeft.Width, sizeThumb.Height),
				BarPart.Thumb);

			if (ShowMainCommandButton)
			{
				Point pointMainLocation;
				// Centres the main button in the centre part. Locations are recomputed on every
				// paint, and hit-testing uses them.
				pointMainLocation		= new Point((sizeCenter.Width - m_gbiMainCmd.ClientRectangle.Width) / 2, (sizeCenter.Height - m_gbiMainCmd.ClientRectangle.Height) / 2);
				m_gbiMainCmd.Location	= new Point(xZero + cxHalf + pointMainLocation.X, yZeroButtons + pointMainLocation.Y);
				if (m_gbiMainCmd.ClientRectangle.IntersectsWith(rClip))
				{
					m_gbiMainCmd.Draw(g);
				}
				if (ShowSecondaryCommandButtons)
				{
					m_gbiSecBtnLeft.Location	= new Point(xZero + cxHalf - Renderer.LeftSecondaryStates.Width + 1, yZeroSecondaries);
					if (m_gbiSecBtnLeft.ClientRectangle.IntersectsWith(rClip))
					{
						m_gbiSecBtnLeft.Draw(g);
					}
					m_gbiSecBtnRight.Location	= new Point(xZero + cxHalf + cxButtonsIfMain - 1, yZeroSecondaries);
					if (m_gbiSecBtnRight.ClientRectangle.IntersectsWith(rClip))
					{
						m_gbiSecBtnRight.Draw(g);
					}
				}
			}

			// Counts the items placed left of the centre. Without centre buttons, all visible
			// items go left. Otherwise items are counted while their total width stays under
			// cxMaxHalf, then one is taken back so the left group stays clear of the centre. At
			// least one item always goes left.
			int iItemsBeforeHalf		= 0;
			if (cxButtonsIfMain == 0 && cxSecBtns == 0)
			{
				iItemsBeforeHalf		= cItemsVisible;
			}
			else
			{
				int cxMaxHalf			= cxHalf - cxSecBtns / 2 - sizeLeft.Width;
				for (; iItemsBeforeHalf < cItemsVisible
					&& GetItemsWidth(iItemsBeforeHalf) < cxMaxHalf; iItemsBeforeHalf++);
				iItemsBeforeHalf--;
			}
			if (iItemsBeforeHalf <= 0)
			{
				iItemsBeforeHalf		= 1;
			}

			// index numbers visible items in keyboard order. At the first right-hand item, the
			// left secondary, main and right secondary take the next three numbers (the main
			// button alone takes one), and right items shift past them. Example: two left items
			// get 0 and 1, then left button 2, main 3, right button 4, first right item 5.
			int index					= 0;
			int cxWidthOffset			= 0;
			for (int i = 0; i < Items.Count; i++)
			{
				// Items that don't fit are marked not Eligible, which keeps them out of hit-testing
				// and Tab navigation.
				if (i >= cItemsVisible)
				{
					Items[i].Eligible	= false;
				}
				else
				{
					Items[i].Eligible	= true;
					if (i < iItemsBeforeHalf)
					{
						Items[i].Location	= new Point(xZero + sizeLeft.Width + cxWidthOffset, yZeroSecondaries);
						Items[i].Index		= index;
					}
					else
					{
						if (iItemsBeforeHalf == i)
						{
							if (ShowMainCommandButton)
							{
								m_gbiMainCmd.Index = index + (ShowSecondaryCommandButtons ? 1 : 0);
								m_gbiMainCmd.Eligible = true;
								if (ShowSecondaryCommandButtons)
								{
									m_gbiSecBtnLeft.Index = index;
									m_gbiSecBtnRight.Index = index + 2;
									m_gbiSecBtnLeft.Eligible = true;
									m_gbiSecBtnRight.Eligible = true;
								}
							}
							// Right-hand offsets restart at the centre.
							cxWidthOffset	= 0;
						}
						Items[i].Location	= new Point(xZero + cxHalf + cxButtonsIfMain + cxSecBtns / 2 + 2 * Renderer.SeparatorWidth + cxWidthOffset, yZeroSecondaries);
						Items[i].Index		= index + (ShowMainCommandButton ? 1 : 0) + (ShowSecondaryCommandButtons ? 2 : 0);
					}
					// Items with Visible false still take an index, but take no width and are not
					// drawn.
					if (Items[i].Visible)
					{
						cxWidthOffset		+= Renderer.SeparatorWidth + Items[i].ClientRectangle.Width;
						if (Items[i].ClientRectangle.IntersectsWith(rClip))
						{
							Items[i].Draw(g);
						}
					}
					if (Items[i].Eligible)
					{
						index++;
					}
				}
			}

			// Needs keyboard focus, DrawFocusRectangle and the system's focus cues. It is skipped
			// for an item pushed out of view.
			if (ContainsFocus && m_fDrawFocusRect && ShowFocusCues
				&& m_gbiLastCues != null && m_gbiLastCues.Eligible)
			{
				Renderer.DrawFocusRectangle(g, m_gbiLastCues);
			}

			// The strip stacks square frames vertically, each as tall as the strip is wide.
			// Example: width 16 reads frame 3 from y 48.
			Rectangle rLoadingAnim					= new Rectangle(
					m_cxLoadingAnimOffset,
					(sizeImage.Height - Renderer.AnimationStrip.Width) / 2,
					Renderer.AnimationStrip.Width,
					Renderer.AnimationStrip.Width);
			if (tmrLoadingAnim.Enabled == true
				&& rLoadingAnim.IntersectsWith(rClip))
			{
				g.DrawImage(
					Renderer.AnimationStrip,
					rLoadingAnim,
					new Rectangle(
						0,
						m_cLoadingAnimFrame * Renderer.AnimationStrip.Width,
						Renderer.AnimationStrip.Width,
						Renderer.AnimationStrip.Width),
					GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Handles the <see cref="Control.SizeChanged">Resize</see> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (!DesignMode)
			{
				// Glass margins depend only on the bar's thickness. They are re-applied when the
				// height changes for horizontal docking, or the width for Left/Right; changes
				// along the bar are ignored. The stored value starts at 0, so the first nonzero
				// size always triggers.
				bool	fUpdate			= false;
				if (Dock != DockStyle.Left && Dock != DockStyle.Right)
				{
					if (Height != m_cxyWidthHeightLast)
					{
						fUpdate			= true;
						m_cxyWidthHeightLast = Height;
					}
				}
				else
				{
					if (Width != m_cxyWidthHeightLast)
					{
						fUpdate			= true;
						m_cxyWidthHeightLast = Width;
					}
				}
				if (fUpdate)
				{
					UpdateUiForDwm();
				}
			}
		}

		/// <summary>
		/// Handles the change of the Dock property, which ensures that the UI gets resized
		/// properly and the effects of Vista Glass get drawn in the correct location.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			if (!DesignMode)
			{
				UpdateUiForDwm();
			}
		}

		/// <summary>
		/// Handles the <see cref="OnLoad">Load</see> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Set first so painting and transitions are active from here on.
			m_fLoaded						= true;
			Dwm.Glass[m_frmParent].DragExtendedArea
											= true;
			Dwm.Events[m_frmParent].AddHandlers();
			// Composition and non-client rendering changes both re-apply margins and background
			// colour.
			Dwm.Events[m_frmParent].CompositionChanged
											+= new DwmEventHandler(OnCompositionChanged);
			Dwm.Events[m_frmParent].NonClientRenderingChanged
											+= new DwmEventHandler(OnCompositionChanged);
			if (!DesignMode)
			{
				UpdateUiForDwm();
			}
		}

		/// <summary>
		/// Handles the <see cref="OnMouseMove">MouseMove</see> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Hover tracking pauses while the mouse is captured, so a pressed button keeps Pushed
			// during a drag. One control-wide tooltip is swapped per item.
			if (!m_fSuspendActions && !Capture)
			{
				GlassBarItem gbiHovered		= GetItem();

				if (gbiHovered != m_gbiLastHovered)
				{
					if (m_gbiLastHovered != null)
					{
						toolTip.SetToolTip(this, string.Empty);
						m_gbiLastHovered.CurrentState
											= DrawState.Normal;
					}
					if (gbiHovered != null)
					{
						if (gbiHovered.CanFocus)
						{
							toolTip.SetToolTip(this, gbiHovered.Text);
						}
						gbiHovered.CurrentState	= DrawState.Hot;
					}
				}

				m_gbiLastHovered			= gbiHovered;
				if (gbiHovered == null && m_gbiLastCues != null)
				{
					// Mouse is over no item, so the keyboard-selected item is reset.
					m_gbiLastCues.CurrentState = DrawState.Normal;
				}
			}
		}

		/// <summary>
		/// Handles the <see cref="OnMouseDown">MouseDown</see> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (!m_fSuspendActions)
			{
				if (e.Button == MouseButtons.Left)
				{
					GlassBarItem gbiClicked	= GetItem();

					// Pressing a focusable item again re-pushes it; pressing empty space again
					// changes nothing.
					if (gbiClicked != m_gbiLastClicked
						|| (gbiClicked != null && gbiClicked.CanFocus))
					{
						if (m_gbiLastClicked != null)
						{
							m_gbiLastClicked.CurrentState = DrawState.Normal;
						}
						if (m_gbiLastCues != null && m_gbiLastCues != gbiClicked)
						{
							Invalidate(m_gbiLastCues.ClientRectangle);
						}
						if (gbiClicked != null)
						{
							gbiClicked.CurrentState = DrawState.Pushed;
						}
					}
					// The pressed item, or null, also becomes the keyboard selection, so Tab
					// continues from the click.
					m_gbiLastCues			= gbiClicked;
					m_gbiLastClicked		= gbiClicked;
				}
			}
		}

		/// <summary>
		/// Handles the <see cref="OnMouseUp">MouseUp</see> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (e.Button == MouseButtons.Left
				&& m_gbiLastClicked != null
				&& m_gbiLastClicked.CanFocus)
			{
				// ItemClicked fires only when the button is released over the item it was pressed
				// on.
				if (GetItem() == m_gbiLastClicked)
				{
					if (ItemClicked != null)
					{
						ItemClicked(m_gbiLastClicked);
					}
					m_fSuspendActions	= false;
				}
				// Enabled is read after the handler, which may have disabled the item. A disabled
				// item loses the keyboard selection instead of returning to Hot or Normal.
				if (m_gbiLastClicked != null
					&& m_gbiLastClicked.Enabled)
				{
					if (GetItem() == m_gbiLastClicked)
					{
						m_gbiLastClicked.CurrentState = DrawState.Hot;
					}
					else
					{
						m_gbiLastClicked.CurrentState = DrawState.Normal;
					}
				}
				else
				{
					m_gbiLastCues				= null;
				}
				m_gbiLastClicked				= null;
			}
		}

		/// <summary>
		/// Handles the <see cref="OnMouseLeave">MouseLeave</see> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (!m_fSuspendActions)
			{
				if (m_gbiLastHovered != null)
				{
					m_gbiLastHovered.CurrentState
													= DrawState.Normal;
					m_gbiLastHovered				= null;

					toolTip.SetToolTip(this, string.Empty);
				}
				if (m_gbiLastCues != null)
				{
					m_gbiLastCues.CurrentState = DrawState.Normal;
				}
			}
		}

		private void OnCompositionChanged(object sender, DwmEventArgs e)
		{
			if (!DesignMode)
			{
				UpdateUiForDwm();
			}
		}

		private void OnSpecialItemChanged(GlassBarItem item)
		{
			if (item != null)
			{
				Invalidate(item.ClientRectangle);
			}
			else
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Runs every 40 ms; the frame index wraps at AnimationFrameCount. With animations, the
		/// spinner slides 5 pixels per tick. It slides in from -width until it settles at x 15.
		/// After LoadingAnimationEnabled is cleared, it slides out past the left edge, which stops
		/// the timer. Example: width 16 takes 7 ticks each way, about 280 ms. Without animations,
		/// it jumps into place or stops on the next tick.
		/// </summary>
		private void OnAnimationTimerTicked(object sender, EventArgs e)
		{
			m_cLoadingAnimFrame++;
			if (m_cLoadingAnimFrame >= Renderer.AnimationFrameCount)
			{
				m_cLoadingAnimFrame			= 0;
			}

			if (m_fUseAnimations)
			{
				m_cxLoadingAnimOffset += m_iMultiplier * 5;
				if (m_cxLoadingAnimOffset > s_cxLoadingAnimOffset)
				{
					m_cxLoadingAnimOffset = s_cxLoadingAnimOffset;
				}
				else if (m_cxLoadingAnimOffset < -Renderer.AnimationStrip.Width)
				{
					tmrLoadingAnim.Enabled	= false;
				}
			}
			else
			{
				if (m_iMultiplier == 1)
				{
					m_cxLoadingAnimOffset	= s_cxLoadingAnimOffset;
				}
				else
				{
					tmrLoadingAnim.Enabled	= false;
				}
			}

			// The invalidated band starts at x 0, so both the old and new spinner positions are
			// repainted.
			int x						= m_cxLoadingAnimOffset;
			if (m_iMultiplier < 0)
			{
				x						= Renderer.AnimationStrip.Height + m_cxLoadingAnimOffset;
			}

			Invalidate(
				new Rectangle(
					0,
					(Height - Renderer.AnimationStrip.Width) / 2,
					x + Renderer.AnimationStrip.Width,
					Renderer.AnimationStrip.Width));
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the position on the display occupied by the glass bar
		/// control. Accessible only within Visual Designer.
		/// </summary>
		[DefaultValue(typeof(DockStyle), "Bottom")]
		[Category("Toolbar")]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="GlassBar"> GlassBar</see>
		/// uses animations.
		/// If set to <c>false</c>, the toolbar won't use animations when changes to the
		/// interface are being made or when the <see cref="GlassBar"/> starts and stops.
		/// Changes to animations do not apply to the Glass Loading Animation.
		/// </summary>
		[DefaultValue(true)]
		[Category("Toolbar")]
		public bool UseAnimations
		{
			get
			{
				return m_fUseAnimations;
			}
			set
			{
				m_fUseAnimations		= value;
			}
		}

		/// <summary>
		/// Gets a collection  of <see cref="GlassBarItem">GlassBarItem</see> objects
		/// contained by the glass bar control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Toolbar")]
		public GlassBarItemCollection Items
		{
			// Created on first access and owned by this bar.
			get
			{
				if (m_gbicItems == null)
				{
					m_gbicItems				= new GlassBarItemCollection(this);
				}
				return m_gbicItems;
			}
		}

		/// <summary>
		/// Gets or sets an array of margin values for each side of the glass bar control
		/// at which glass bar items will appear.
		/// </summary>
		[DefaultValue(typeof(Padding), "10, 0, 10, 0")]
		[Category("Toolbar")]
		public Padding Margin
		{
			get
			{
				return m_padMargins;
			}
			set
			{
				if (m_padMargins != value)
				{
					m_padMargins		= value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the Vista Glass bar contains the main commands button.
		/// </summary>
		[DefaultValue(true)]
		[Category("Toolbar")]
		public bool ShowMainCommandButton
		{
			get
			{
				return m_gbiMainCmd != null;
			}
			set
			{
				if ((m_gbiMainCmd != null) != value)
				{
					ManipulateSpecialItem(value, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the Vista Glass bar contains the secondary commands buttons.
		/// </summary>
		[Category("Toolbar")]
		[DefaultValue(true)]
		public bool ShowSecondaryCommandButtons
		{
			get
			{
				return m_gbiSecBtnLeft != null;
			}
			set
			{
				if ((m_gbiSecBtnLeft != null) != value)
				{
					ManipulateSpecialItem(value, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the <see cref="GlassBar">GlassBar</see> should be minimize when a
		/// <see cref="GlassBarItem">GlassBarItem</see> object becomes invisible.
		/// </summary>
		[Category("Toolbar")]
		[DefaultValue(true)]
		public bool MinimizeToolBar
		{
			get
			{
				return m_fMinimizeToolBar;
			}
			set
			{
				if (m_fMinimizeToolBar != value)
				{
					m_fMinimizeToolBar	= value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum number of buttons to show, if <see cref="MinimizeToolBar">MinimizeToolBar</see>
		/// is true. Special values are:<br />
		/// -1: Automatic. Don't show any items, if there is no space. Recommended setting.<br />
		/// 0: Show one item in minimal mode.
		/// </summary>
		[DefaultValue(-1)]
		[Category("Toolbar")]
		public int MinimumButtons
		{
			get
			{
				return m_cMinimumButtons;
			}
			set
			{
				// -1 is the lowest valid value.
				if (value < -1)
				{
					throw new ArgumentOutOfRangeException(string.Format("{0} is not a valid value for MinimumItems!", value), innerException: null);
				}
				if (m_cMinimumButtons != value)
				{
					m_cMinimumButtons		= value;
					if (MinimizeToolBar)
					{
						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the main button's glass icon image.
		/// </summary>
		[DefaultValue((Image)null)]
		[Category("Toolbar")]
		public Image MainButtonIcon
		{
			get
			{
				if (ShowMainCommandButton)
				{
					return m_gbiMainCmd.Icon;
				}
				return m_imgMainIcon;
			}
			set
			{
				// Cached so a button recreated later gets its icon back.
				m_imgMainIcon			= value;
				if (ShowMainCommandButton)
				{
					m_gbiMainCmd.Icon	= value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the main button's text label.
		/// </summary>
		[DefaultValue((string)null)]
		[Category("Toolbar")]
		public string MainButtonText
		{
			get
			{
				if (ShowMainCommandButton)
				{
					return m_gbiMainCmd.Text;
				}
				return null;
			}
			set
			{
				// Text lives only on the button; a value set while it is hidden is dropped.
				if (ShowMainCommandButton)
				{
					m_gbiMainCmd.Text	= value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the left secondary button's glass icon image.
		/// </summary>
		[Category("Toolbar")]
		[DefaultValue((Image)null)]
		public Image LeftButtonIcon
		{
			get
			{
				if (ShowSecondaryCommandButtons)
				{
					return m_gbiSecBtnLeft.Icon;
				}
				return m_imgLeftIcon;
			}
			set
			{
				m_imgLeftIcon			= value;
				if (ShowSecondaryCommandButtons)
				{
					m_gbiSecBtnLeft.Icon = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the left secondary button's text label.
		/// </summary>
		[DefaultValue((string)null)]
		[Category("Toolbar")]
		public string LeftButtonText
		{
			get
			{
				if (ShowSecondaryCommandButtons)
				{
					return m_gbiSecBtnLeft.Text;
				}
				return null;
			}
			set
			{
				if (ShowSecondaryCommandButtons)
				{
					m_gbiSecBtnLeft.Text = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the right secondary button's glass icon image.
		/// </summary>
		[DefaultValue((Image)null)]
		[Category("Toolbar")]
		public Image RightButtonIcon
		{
			get
			{
				if (ShowSecondaryCommandButtons)
				{
					return m_gbiSecBtnRight.Icon;
				}
				return m_imgRightIcon;
			}
			set
			{
				m_imgRightIcon			= value;
				if (ShowSecondaryCommandButtons)
				{
					m_gbiSecBtnRight.Icon = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the right secondary button's text label.
		/// </summary>
		[DefaultValue((string)null)]
		[Category("Toolbar")]
		public string RightButtonText
		{
			get
			{
				if (ShowSecondaryCommandButtons)
				{
					return m_gbiSecBtnRight.Text;
				}
				return null;
			}
			set
			{
				if (ShowSecondaryCommandButtons)
				{
					m_gbiSecBtnRight.Text = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the loading animation in the middle of the bar is enabled.
		/// Only valid with composition enabled.
		/// </summary>
		[Category("Toolbar")]
		[DefaultValue(false)]
		public bool LoadingAnimationEnabled
		{
			get
			{
				return tmrLoadingAnim.Enabled;
			}
			set
			{
				// While the spinner slides out the timer still runs, so turning on again then
				// counts as a change too.
				if (tmrLoadingAnim.Enabled != value || (value && m_iMultiplier < 0))
				{
					// Turning on restarts the spinner just off the left edge. Turning off only
					// reverses direction. The timer runs until the spinner has slid out, and the
					// getter stays true until then.
					if (value)
					{
						m_cxLoadingAnimOffset		= -Renderer.AnimationStrip.Width;
						tmrLoadingAnim.Enabled		= value;
						m_iMultiplier				= 1;
					}
					else
					{
						m_iMultiplier = -1;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a focus rectangle should be drawn on the glass bar items.
		/// </summary>
		[Category("Toolbar")]
		[DefaultValue(true)]
		public bool DrawFocusRectangle
		{
			get
			{
				return m_fDrawFocusRect;
			}
			set
			{
				if (m_fDrawFocusRect != value)
				{
					m_fDrawFocusRect		= value;
					if (m_gbiLastCues != null)
					{
						Invalidate(m_gbiLastCues.ClientRectangle);
					}
				}
			}
		}

		/// <summary>
		/// Gets whether the <see cref="GlassBar">GlassBar</see> is in any way vertically
		/// oriented.
		/// </summary>
		public bool Vertical
		{
			get
			{
				return Dock == DockStyle.Left || Dock == DockStyle.Right;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="GlassBarRenderer">GlassBarRenderer</see> derivate
		/// object for customizing the look of the glass bar.
		/// </summary>
		[Category("Toolbar")]
		public GlassBarRenderer Renderer
		{
			get
			{
				return m_gbrRenderer;
			}
			set
			{
				if (m_gbrRenderer != value)
				{
					// The swap runs inside a fade, and the old renderer's back-reference is
					// cleared first. A null renderer makes OnPaint draw nothing.
					PrepareTransition();
					if (m_gbrRenderer != null)
					{
						m_gbrRenderer.GlassBarControl = null;
					}
					m_gbrRenderer			= value;
					if (m_gbrRenderer != null)
					{
						m_gbrRenderer.GlassBarControl = this;
					}
					DoTransition();
				}
			}
		}
		#endregion

		#region Public Events
		/// <summary>
		/// Occurs when a <see cref="GlassBarItem">GlassBarItem</see> is clicked or
		/// activated with the keyboard.
		/// </summary>
		public event GlassBarItemEventHandler ItemClicked;
		#endregion

		#region Public Methods
		/// <summary>
		/// Signals the object that initialization is starting.
		/// </summary>
		public void BeginUpdate()
		{
			// Calls don't nest: with a single flag, the first EndUpdate ends the update and fades
			// to the result.
			if (!m_fUpdating)
			{
				PrepareTransition();
				m_fUpdating				= true;
			}
		}

		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		public void EndUpdate()
		{
			if (m_fUpdating)
			{
				m_fUpdating				= false;
				DoTransition();
			}
		}
		#endregion

		/// <summary>
		/// Describes the horizontal boundaries of a specific text line in a <see cref="StringFormat">StringFormat</see>
		/// object when drawing on a <see cref="Graphics">Graphics</see> surface.
		/// </summary>
		private enum StringFormatValues : int
		{
			/// <summary>
			/// Specifies that text is aligned to the top of the bounding rectangle. This flag is used in the
			/// DrawText method, and is the default value.
			/// </summary>
			DT_TOP				= 0x00000000,
			/// <summary>
			/// Specifies that text is left-aligned in the bounding rectangle. This flag is used in the DrawText method,
			/// and is the default value.
			/// </summary>
			DT_LEFT				= 0x00000000,
			/// <summary>
			/// Specifies that text is aligned horizontally at the center of the bounding rectangle. This flag is used
			/// in the DrawText method.
			/// </summary>
			DT_CENTER			= 0x00000001,
			/// <summary>
			/// Specifies that text is aligned at the right of the bounding rectangle. This flag is used in
			/// the DrawText method.
			/// </summary>
			DT_RIGHT			= 0x00000002,
			/// <summary>
			/// Specifies that text is aligned vertically at the center of the bounding rectangle. This flag is used
			/// in the DrawText method.
			/// </summary>
			DT_VCENTER			= 0x00000004,
			/// <summary>
			/// Specifies that text is aligned at the bottom of the bounding rectangle. This flag is used in the
			/// DrawText method.
			/// </summary>
			DT_BOTTOM			= 0x00000008,
			/// <summary>
			/// Specifies that for display, lines are broken between words rather
			/// than characters. This flag is used in the DrawText method.
			/// </summary>
			DT_WORDBREAK		= 0x00000010,
			/// <summary>
			/// Specifies that for display, a carriage return/line feed sequence will not end the line. This flag is
			/// used in the DrawText method.
			/// </summary>
			DT_SINGLELINE		= 0x00000020,
			/// <summary>
			/// Undocumented.
			/// </summary>
			DT_EXPANDTABS		= 0x00000040,
			/// <summary>
			/// Expands tab characters as eight spaces. This flag is used in the DrawText method.
			/// </summary>
			DT_TABSTOP			= 0x00000080,
			/// <summary>
			/// Specifies that for display, no text is to be clipped. If this flag is not specified, an
			/// application can use text that is outside the bounding rectangle. This flag is used in the
			/// DrawText method.
			/// </summary>
			DT_NOCLIP			= 0x00000100,
			/// <summary>
			/// Undocumented.
			/// </summary>
			DT_EXTERNALLEADING	= 0x00000200,
			/// <summary>
			/// Specifies that the bounding rectangle is modified to accommodate the text. This flag is used in the
			/// DrawText method.
			/// </summary>
			DT_CALCRECT			= 0x00000400,
			/// <summary>
			/// Specifies that for display, the mnemonic-prefix character ( &amp; ) does not cause the next character to
			/// be underlined and the ampersand is not removed. This flag is used in the DrawText method.
			/// </summary>
			DT_NOPREFIX			= 0x00000800,
			/// <summary>
			/// Undocumented.
			/// </summary>
			DT_INTERNAL			= 0x00001000,
			/// <summary>
			/// Undocumented.
			/// </summary>
			DT_EDITCONTROL		= 0x00002000,
			/// <summary>
			/// Undocumented
			/// </summary>
			DT_PATH_ELLIPSIS	= 0x00004000,
			/// <summary>
			/// Specifies that for display, the characters that do not fit will be replaced by an ellipsis. If string
			/// is longer than the bounding rectangle a string containing the characters that fit preceded by an ellipsis
			/// is displayed. This flag is valid only for single line output. This flag will check
			/// whether the text ends with a period and the ellipsis will be appended after this period.
			/// This flag makes limited effect when the height integer of the Font object is greater than the height integer of the RectangleF structure.
			/// This flag is used in the DrawText method.
			/// </summary>
			DT_END_ELLIPSIS		= 0x00008000,
			/// <summary>
			/// This flag modifies the text according the various truncation flags. The calling program must ensure
			/// that the string buffer is large enough to accommodate the replacement character.
			/// </summary>
			DT_MODIFYSTRING		= 0x00010000,
			/// <summary>
			/// Specifies that lines will be displayed from right to left. This should be specified if the text is
			/// displayed with right-to-left reading order, such as when Arabic text is displayed.
			/// </summary>
			DT_RTLREADING		= 0x00020000,
			/// <summary>
			/// Specifies that for display, the characters that do not fit are removed from the string and
			/// replaced by an ellipsis. If a word is too long to fit within the bounding rectangle the word is
			/// truncated and an ellipsis is appended. This flag is valid only for single line output. This flag
			/// checks whether the text ends with a period. If so, the ellipsis will be appended after this period.
			/// Also, if a word is split by wordwrap to fit into the bounding rectangle, an ellipsis is appended.
			/// This flag is used in the DrawText method.
			/// </summary>
			DT_WORD_ELLIPSIS	= 0x00040000,
			/// <summary>
			/// Undocumented.
			/// </summary>
			DT_NOFULLWIDTHCHARBREAK	= 0x00080000,
			/// <summary>
			/// Hides the accelerator character in bitmaps that are drawn to the screen. The character itself is
			/// still used as a key.
			/// </summary>
			DT_HIDEPREFIX		= 0x00100000,
			/// <summary>
			/// Hides the accelerator character in bitmaps that are drawn to the screen. The character itself is
			/// not used as a key.
			/// </summary>
			DT_PREFIXONLY		= 0x00200000,
		}
	}
}
