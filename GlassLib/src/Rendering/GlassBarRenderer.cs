using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel.Design;
using GlassLib.Internal;

	namespace GlassLib.Rendering
	{
		/// <summary>
		/// Encapsulates the logic for rendering a <see cref="GlassBar"/> and its items.
		/// </summary>
		/// <remarks>
		/// The renderer is responsible for drawing every part of a <see cref="GlassBar"/> 
		/// that is not a child to the tool bar. For example, it draws the background gardient
		/// and separator lines.
		/// </remarks>
		public abstract class GlassBarRenderer
			: Component // For design-time support.
		{
			/// <summary>
			/// The control this renderer owns.
			/// </summary>
			private GlassBar glassBarOwner;

			/// <summary>
			/// Gets or sets the toolbar that owns this renderer.
			/// </summary>
			[Browsable(false)]
			public GlassBar GlassBarControl
			{
				get { return glassBarOwner; }

				// Only the reference is stored. Assigning an owner does not invalidate the old
				// toolbar or the new one.
				set { 
					// If we're not the same...
					if (glassBarOwner != value) 
					{
						// Change.
						glassBarOwner = value;
					}
				}
			}

			/// <summary>
			/// Gets or sets a gray-scale color matrix to use for rendering image states.
			/// </summary>
			[Browsable(false)]
			public ColorMatrix GreyscaleColorMatrix
			{
				get { return m_cmGreyscale; }
				// The constructor's default weights 0.299, 0.587 and 0.114 sum to 1, so white
				// stays white, and it scales alpha to 0.3. DrawImage uses this matrix for every
				// disabled draw.
				set { m_cmGreyscale = value; }
			}


			/// <summary>
			/// Gets or sets the twidth of item separators.
			/// </summary>
			/// <value>The default is 1.</value>
			[DefaultValue(1)]
			[Category("Separator")]
			public int SeparatorWidth
			{
				get { return m_cxWidthSeparator; }
				// Repaints only on an actual change, and any value is accepted.
				set { 
					// If we're not really changing...
					if (m_cxWidthSeparator != value)
					{
						// Change.
						m_cxWidthSeparator = value;

						// Inform that we've changed.
						AlertChanged();
					}
				}
			}

			/// <summary>
			/// Gets or sets the middle-stretchable piece of the background image.
			/// </summary>
			[DefaultValue(null)]
			[Category("Background Image Parts")]
			public Image MainPiece
			{
				get { return m_imgMain; }
				// Images are compared by reference, so assigning the same Image again does not
				// repaint. The renderer never disposes the image being replaced.
				set {
					// If we're not the same...
					if (m_imgMain != value)
					{
						// Change.
						m_imgMain = value;

						// Inform that we changed.
						AlertChanged();
					}
				}
			}
			

			/// <summary>
			/// Gets or sets an image containing states for left-side button images.
			/// </summary>
			[DefaultValue(null)]
			[Category("Image Kind States")]
			public Image LeftSecondaryStates
			{
				get { return m_imgWideItemLeft; }
				set {
					// If we're not the same...
					if (m_imgWideItemLeft != value)
					{
						// Change.
						m_imgWideItemLeft = value;

						// Inform that we changed.
						AlertChanged();
					}
				}
			}

			/// <summary>
			/// Gets or sets an image containing states for right-side button images.
			/// </summary>
			[Category("Image Kind States")]
			[DefaultValue(null)]
			public Image RightSecondaryStates
			{
				get { return m_imgWideItemRight;  }
				set {
					// If we're not the same...
					if (m_imgWideItemRight != value)
					{
						// Change.
						m_imgWideItemRight = value;

						// Inform that we changed.
						AlertChanged();
					}
				}
			}

			/// <summary>
			/// Gets or sets an image containing states for center (main) button images.
			/// </summary>
			[Category("Image Kind States")]
			[DefaultValue(null)]
			public Image MainStates
			{
				get { return m_imgMainItem; }
				set {
					// If we're not the same...
					if (m_imgMainItem != value)
					{
						// Change.
						m_imgMainItem = value;

						// Inform that we changed.
						AlertChanged();
					}
				}
			}

			/// <summary>
			/// Gets or sets an image containing states for normal command button images.
			/// </summary>
			[DefaultValue(null)]
			[Category("Image Kind States")]
			public Image NormalStates
			{
				get { return m_imgItem; }
				set {
					// If we're not the same...
					if (m_imgItem != value)
					{
						// Change.
						m_imgItem = value;

						// Inform that we changed.
						AlertChanged();
					}
				}
			}
			

			/// <summary>
			/// Gets or sets an animation strip, to be drawn during a loading state.
			/// </summary>
			[Category("Side Animation")]
			[DefaultValue(null)]
			public Image AnimationStrip
			{
				get { return m_imgLoadingAnim; }
				set {
					// If we're not the same...
					if (m_imgLoadingAnim != value)
					{
						// Change.
						m_imgLoadingAnim = value;

						// Inform that we changed.
						AlertChanged();
					}
				}
			}

			/// <summary>
			/// Gets the amount of frames in the <see cref="AnimationStrip"/>.
			/// </summary>
			[Category("Side Animation")]
			[DefaultValue(null)]
			public int AnimationFrameCount
			{
				// Assumes square frames stacked vertically: a 16x128 strip gives 8 frames. Integer
				// division drops a partial frame. AnimationStrip must be set, or this throws.
				get { return (AnimationStrip.Height / AnimationStrip.Width); }
			}


			

			/// <summary>
			/// The width of item separators.
			/// </summary>
			private int m_cxWidthSeparator = 1;


			/// <summary>
			/// FromArgb takes alpha first. The dark pair strokes inner edges, the light pair outer
			/// edges, and crFill is the flat fill.
			/// </summary>
			protected Color crTopDarkShade = Color.FromArgb(132, 97, 98, 104);
			protected Color crBtmDarkShade = Color.FromArgb(102, 121, 116, 128);
			protected Color crTopLiteShade = Color.FromArgb(66, 217, 213, 226);
			protected Color crBtmLiteShade = Color.FromArgb(85, 226, 223, 230);
			protected Color crFill = Color.FromArgb(65, 219, 231, 239);
						

			/// <summary>
			/// The image(s) to use when drawing the background.
			/// </summary>
			private Image m_imgMain;
			private Image m_imgWideItemLeft;
			private Image m_imgWideItemRight;
			private Image m_imgMainItem;
			private Image m_imgItem;
			/// <summary>
			/// The animation image to use while drawing loading states.
			/// </summary>
			private Image m_imgLoadingAnim;


			/// <summary>
			/// The gray-scale color matrix.
			/// </summary>
			private ColorMatrix m_cmGreyscale;


			/// <summary>
			/// Initializes a new instance of the GlassBarRenderer class.
			/// </summary>
			public GlassBarRenderer()
			{
				// Create a greyscale colour matrix.
				GreyscaleColorMatrix = new ColorMatrix(new float[][] 
					{ 
						new float[] {0.299F, 0.299F, 0.299F, 0, 0}, 
						new float[] {0.587F, 0.587F, 0.587F, 0, 0}, 
						new float[] {0.114F, 0.114F, 0.114F, 0, 0}, 
						new float[] {     0, 	    0,     0, 0.3F, 0}, 
						new float[] {     0,  	    0,     0, 0,  1}
					}
				);
			}

		
			#region Static Helpers

				/// <summary>
				/// Looks up "GlassLib.Images." + fn in this assembly and returns null when no such
				/// resource exists. The stream is left open because Image.FromStream needs it for
				/// as long as the image lives.
				/// </summary>
				internal static Image GetImage(string fn)
				{
					// Get the strip.
					System.IO.Stream stm = typeof(GlassBar).Assembly.GetManifestResourceStream("GlassLib.Images." + fn);

					// If we don't have a strip...
					if (stm == null)
						return null;

					// Build the drawing window.
					return Image.FromStream(stm);
				}
			

			#endregion

			#region Core

				/// <summary>
				/// Nothing repaints while no owner is attached.
				/// </summary>
				protected void AlertChanged()
				{
					// If we have an owner...
					if (glassBarOwner != null)
						// Invalidate.
						glassBarOwner.Invalidate();
				}

			#endregion

			#region Core Drawing Links

				public virtual void DrawImage(Graphics graphics, Image image, DrawState state, Rectangle bounds)
				{
					DrawImage(graphics, image, state, 1.0F, bounds);
				}

				/// <summary>
				/// Disabled takes precedence: the greyscale matrix replaces the opacity one, so
				/// opacity is ignored in that case. The whole image is scaled into bounds.
				/// </summary>
				public virtual void DrawImage(Graphics graphics, Image image, DrawState state, Single opacity, Rectangle bounds)
				{
					// If there's no image, there's nothing to draw...
					if (image == null)
						return;

					// Create image attributes for drawing (currently only to handle drawstate.)
					ImageAttributes iaDraw = new ImageAttributes();
					
					// Drawing as disabled?
					if ((state&DrawState.Disabled)==DrawState.Disabled)
						iaDraw.SetColorMatrix(GreyscaleColorMatrix);
					else {
						
						// Create the opacity colour matrix.
						ColorMatrix m = new ColorMatrix();
						
						// All colours have to be unchanged...
						m.Matrix00 = 1.0F;
						// The diagonal keeps the colour. Matrix33 below scales alpha, so opacity
						// 0.5 turns a pixel's alpha of 200 into 100.
						m.Matrix11 = 1.0F;
						m.Matrix22 = 1.0F;
						// All except for the opacity.
						m.Matrix33 = opacity;
						// Leave the alpha unchanged.
						m.Matrix44 = 1.0F;
						
						// Set it.
						iaDraw.SetColorMatrix(m);
					}

					// Draw the image.
					graphics.DrawImage(
						image, 
						bounds, 0, 0, 
						image.Width, image.Height, // Use the entire image.
						GraphicsUnit.Pixel, 
						iaDraw
					);

					// Release resources.
					iaDraw.Dispose();
				}					

				/// <summary>
				/// Paints only when composition is off. With composition on, nothing is drawn so
				/// the glass shows through. A border colour with alpha 0 is skipped.
				/// </summary>
				public virtual void DrawBarBackground(Graphics graphics, Boolean transiting, Boolean activeBorder, Boolean compositionEnabled, Boolean docked, Rectangle bounds)
				{
					// If we don't have composition eenabled...
					if (!compositionEnabled)
					{
						// If the border is active...
						if (activeBorder)
						{
							// If our active border colour is actually supposed to be drawn..
							if (UxTheme.m_crBorderActive.A > 0)
								// Draw it.
								graphics.FillRectangle(UxTheme.m_sbBorderActive, bounds);
						}
						else  
						{
							// If our inactive border colour is actually supposed to be drawn..
							if (UxTheme.m_crBorderInactive.A > 0)
								// Draw it.
								graphics.FillRectangle(UxTheme.m_sbBorderInactive, bounds);
						}
					}				
				} 

				public virtual void DrawFocusRectangle(Graphics graphics, GlassBarItem item)
				{
					// Draw the focus rectangle.
					ControlPaint.DrawFocusRectangle(graphics, item.ClientRectangle);
				}
			#endregion
			
			#region Item Drawing Links

				/// <summary>
				/// Unknown kinds give null. Measuring then returns Size.Empty, and drawing skips
				/// the item.
				/// </summary>
				public virtual Image GetStatesForKind(GlassBarItemKind kind)
				{
					// Depending on the kind...
					switch (kind)
					{
							// Normal.
						case GlassBarItemKind.Normal:
							return NormalStates;

						case GlassBarItemKind.PrimaryCommand:
							return MainStates;

						case GlassBarItemKind.LeftSecondaryCommand:
							return LeftSecondaryStates;

						case GlassBarItemKind.RightSecondaryCommand:
							return RightSecondaryStates;

						default:
							return null;
					}
				}

				/// <summary>
				/// Example: bounds 10,0,8,33 with the default width 1 gives a 1x27 line at x 10, y
				/// 2. Half of SeparatorWidth is added to X, which is 0 for width 1.
				/// </summary>
				public virtual void DrawItemSeparator(Graphics graphics, Rectangle bounds)
				{
					// Move down 2 pixels and reduce the height by 6 pixels.
					bounds.Y += 2;
					// Leaves 2 pixels above and 4 below the line.
					bounds.Height -= 6;

					// Set the width to the desired separator width.
					bounds.Width = SeparatorWidth;

					// Move the X co-ordinates so we're in the middle of the bounds area.
					bounds.X += bounds.Width / 2;

					// Create a strole brush and draw.
					using (Brush br = CreateBarStrokeBrush(bounds.Size))
						// Draw the separator.
						graphics.FillRectangle(br, bounds);
				}

				/// <summary>
				/// Each state image holds four states stacked vertically, so a 120-high image
				/// measures 30 per state.
				/// </summary>
				public virtual Size MeasureItemBackground(GlassBarItemKind kind)
				{
					// Get the image.
					Image img = GetStatesForKind(kind);

					// If we don't have one, there's nothing to measure...
					return (img == null ? Size.Empty :
						// Measure and return.
						new Size(img.Width, img.Height / 4));
				}

				/// <summary>
				/// Fixed sizes, independent of the images: ends 16x33, centre 40x51, thumb 1x33.
				/// </summary>
				public virtual Size MeasureBarPart(BarPart part)
				{
					// Depending on what part this is...
					switch (part)
					{
						case BarPart.Left:
						case BarPart.Right:
							return new Size(16, 33);
					
						case BarPart.Center:
							return new Size(40, 51);

						case BarPart.Thumb:
							return new Size(1, 33);

						default:
							return Size.Empty;
					}
				}

				/// <summary>
				/// The source row is bounds.Height times the state value. With height 30 and state
				/// 2 it reads rows 60 to 89, so bounds.Height must equal one state's height.
				/// </summary>
				public virtual void DrawItemBackground(Graphics graphics, GlassBarItemKind kind, DrawState state, Single opacity, Rectangle bounds)
				{
					// Get the image to use.
					Image imgItem = GetStatesForKind(kind);

					// If not null...
					if (imgItem != null)
					{
						// Create the attributes for drawing the image.
						ImageAttributes ia = new ImageAttributes();
						
						// Create the opacity colour matrix.
						ColorMatrix m = new ColorMatrix();
						
						// All colours have to be unchanged...
						m.Matrix00 = 1.0F;
						m.Matrix11 = 1.0F;
						m.Matrix22 = 1.0F;
						// All except for the opacity.
						m.Matrix33 = opacity;
						// Leave the alpha unchanged.
						m.Matrix44 = 1.0F;
						
						// Set it.
						ia.SetColorMatrix(m);
						
						// Draw the image.
						graphics.DrawImage(
							imgItem, 
							bounds, 0, bounds.Height * (Int32)state, 
							imgItem.Width, bounds.Height, // Use the state's part of the image strip.
							GraphicsUnit.Pixel, 
							ia
						);

						// Release resources.
						ia.Dispose();
					}
				}

				/// <summary>
				/// Cross-fades: translucency 0.25 draws the first image at 0.75 and the second at
				/// 0.25, both at the origin in their own size. Both images must be non-null, since
				/// their Size is read before DrawImage checks for null.
				/// </summary>
				public virtual void DrawImageBlend(Graphics graphics, Image imageOne, Image imageTwo, Single translucency)
				{
					// Draw the first image.
					DrawImage(graphics, imageOne, DrawState.Normal, 1.0F - translucency, new Rectangle(Point.Empty, imageOne.Size));

					// Draw the second image.
					DrawImage(graphics, imageTwo, DrawState.Normal, translucency, new Rectangle(Point.Empty, imageTwo.Size));
				}

				/// <summary>
				/// Parts not listed draw nothing.
				/// </summary>
				public virtual void DrawBarPart(Graphics graphics, Rectangle bounds, BarPart part)
				{
					// Depending on what part this is...
					switch (part)
					{
						case BarPart.Left:
							// Call the internal method.
							InternalDrawBarPart(graphics, bounds, false);
							break;

						case BarPart.Right:
							// Call the internal method.
							InternalDrawBarPart(graphics, bounds, true);
							break;

						case BarPart.Center:
							// A null MainPiece draws nothing.
							DrawImage(graphics, MainPiece, DrawState.Normal, bounds);
							break;

						case BarPart.Thumb:
							// Create the draw bounds.
							Rectangle rBoundsDraw = bounds;
							// The fill skips the top row and the bottom two rows. The stroke lines
							// below cover them.
							rBoundsDraw.Y++;
							rBoundsDraw.Height -= 3;

							// Create the fill brush.
							using (Brush bFill = CreateBarFillBrush(rBoundsDraw.Size))
								// Draw the fill.
								graphics.FillRectangle(bFill, rBoundsDraw);

							// Draw the stroke.
							DrawLine(graphics, crTopDarkShade, bounds.Left, bounds.Top + 1, bounds.Right, bounds.Top + 1);							
							// Bottom is exclusive, so Bottom - 1 is the last row. Light lines sit
							// on the outer rows, dark lines one pixel inside.
							DrawLine(graphics, crBtmDarkShade, bounds.Left, bounds.Bottom - 2, bounds.Right, bounds.Bottom - 2);							
							DrawLine(graphics, crTopLiteShade, bounds.Left, bounds.Top + 0, bounds.Right, bounds.Top + 0);							
							DrawLine(graphics, crBtmLiteShade, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);							
							break;
					}
				}

			#endregion

			#region Item Drawing Implementations

				/// <summary>
				/// Draws a half-circle end cap. Width is set to the reduced height, so height 33
				/// gives a 32x32 square. GDI+ angles run clockwise with y pointing down, so a start
				/// of 90 gives the left half and 270 the right half. For the right half, the square
				/// first moves left by half its width, 16 for a 32 square.
				/// </summary>
				private void InternalDrawBarPart(Graphics graphics, Rectangle bounds, Boolean isRight)
				{
					// Vars.
					Single flAngle = 90.0F;

					// Set to the draw X coordinates.
					--bounds.X;

					// Reduce the height.
					--bounds.Height;

					// Make it square.
					bounds.Width = (bounds.Height);

					// If we're right...
					if (isRight)
					{
						// Set to 270 degrees.
						flAngle = 270.0F;

						// Reduce the bounds by half its size.
						bounds.X -= (bounds.Width / 2);
					}


					// Get just the inner bounds.
					Rectangle rInner = bounds;
					// The inner arc is inset one pixel from the top and left, so the outer stroke
					// encloses it.
					++rInner.X;
					++rInner.Y;
					rInner.Height -= 2;

					// Draw the inner portion.
					using (Brush b = CreateBarFillBrush(rInner.Size))
						graphics.FillPie(b, rInner, flAngle, 180.0F);

					// Draw stroke.
					using (Brush bs = CreateBarStrokeBrush(rInner.Size))
					using (Pen p = new Pen(bs))
						graphics.DrawArc(p, rInner, flAngle, 180.0F);

					// Draw outer stroke.
					using (Brush bo = CreateBarOuterStrokeBrush(bounds.Size))
					using (Pen p2 = new Pen(bo))
						graphics.DrawArc(p2, bounds, flAngle, 180.0F);
				}

			#endregion

			#region Helpers

			/// <summary>
			/// Creates and disposes a pen on every call.
			/// </summary>
			protected static void DrawLine(Graphics graphics, Color color, int left, int top, int right, int bottom)
			{
				// Create the pen.
				using (Pen pn = new Pen(color))
					// Draw the line.
					graphics.DrawLine(pn, left, top, right, bottom);
			}

			/// <summary>
			/// The caller owns the returned brush and must dispose it. The gradient is laid out
			/// over a rectangle at 0,0 of the given size and tiles beyond it.
			/// </summary>
			protected virtual Brush CreateBarStrokeBrush(Size size)
			{
				// Create the brush.
				return new LinearGradientBrush(new Rectangle(0, 0, size.Width, size.Height), crTopDarkShade, crBtmDarkShade, LinearGradientMode.Vertical);
			}

			protected virtual Brush CreateBarOuterStrokeBrush(Size size)
			{
				// Create the brush.
				return new LinearGradientBrush(new Rectangle(0, 0, size.Width, size.Height), crTopLiteShade, crBtmLiteShade, LinearGradientMode.Vertical);
			}

			/// <summary>
			/// Ignores size and returns a flat crFill brush, which the caller must dispose.
			/// </summary>
			protected virtual Brush CreateBarFillBrush(Size size)
			{
				// Create the brush.
				return new SolidBrush(crFill);
			}

			#endregion
		}

		
		/// <summary>
		/// Represents the default <see cref="GlassBarRenderer"/>.
		/// </summary>
		[ToolboxItem(true)]
		public class DefaultGlassBarRenderer 
			: GlassBarRenderer
		{
			/// <summary>
			/// Creates a new DefaultGlassBarRenderer.
			/// </summary>
			public DefaultGlassBarRenderer()
			{
				// Background.
				MainPiece = GetImage("Tlb_Main.png");

				// Wide items.
				LeftSecondaryStates = GlassBarRenderer.GetImage("Tlb_WideItemLeft.png");
				// The right-side states are the left image mirrored. Each GetImage call builds a
				// new Image, so flipping this one leaves LeftSecondaryStates unchanged. The
				// resource must exist, since a null result cannot be flipped.
				RightSecondaryStates = GlassBarRenderer.GetImage("Tlb_WideItemLeft.png");
				RightSecondaryStates.RotateFlip(RotateFlipType.RotateNoneFlipX);

				// Main item.
				MainStates = GetImage("Tlb_MainItem.png");
				
				// Normal item.
				NormalStates = GetImage("Tlb_Item.png");

				// Animation.
				AnimationStrip = GetImage("Tlb_LoadingAnim.png");
			}
		}
	}
