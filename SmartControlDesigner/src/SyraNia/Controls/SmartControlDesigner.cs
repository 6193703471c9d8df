/*
 * Provides design-time editing of a control's regions: selecting a region, dragging its eight
 * handles to resize it, and dragging its body to move it, with both snapped to a 5-pixel grid.
 * Mouse-down on the hosted control picks a region and stores one resize or move handler in
 * mouseInputHandler. Each mouse-move runs that handler, and mouse-up commits the result and
 * reports it through the component change service. The selection service and the selectedRegion
 * field are kept in step both ways, and OnPaintAdornments draws the frame and handles around
 * whichever region is selected. Designer verbs, one per entry in the container's VerbNames, create
 * new regions through the designer host.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace SyraNia.Controls
{
    /// <summary>
    /// Design-mode extensions for controls that contain regions.
    /// </summary>
    internal class SmartControlDesigner : ControlDesigner
    {
        #region Constants

        /// <summary>
        /// Width in pixels of the selection band around a region. Drag handles are BORDER_WIDTH - 1
        /// = 6 pixels square, and hit tests inflate a region by twice this value, 14 pixels, on
        /// every side.
        /// </summary>
        private const int BORDER_WIDTH = 7;
        private const int gridCellWidth = 5;
        private const int gridCellHeight = 5;

        #endregion

        #region Fields

        private ISelectionService selectionService = null;
        private DesignerVerbCollection verbs = null;
        private IDesignerHost designerHost = null;
        private IComponentChangeService componentChangeService = null;

        /// <summary>
        /// Region that currently shows adornments and receives resize and move input. It is set by
        /// clicks, by selection-service changes and by OnAddRegion, and is cleared when the
        /// selection moves elsewhere.
        /// </summary>
        private IRegion selectedRegion = null;
        private Brush horizontalBrush = null;
        private Brush verticalBrush = null;

        /// <summary>
        /// True until the first preview frame of a move drag has been drawn. Mouse-up uses it to
        /// decide whether a previewed position exists to apply, and it is reset to true after every
        /// drag.
        /// </summary>
        private bool isFirstMoveFrameDrawing = true;
        private bool isItemMoving = false;
        /// <summary>
        /// True while a reversible preview frame is on screen, so it must be erased by drawing it
        /// again before a new one is drawn.
        /// </summary>
        private bool isMousePositionOverControl = false;

        /// <summary>
        /// Client-coordinate bounds of the most recent move preview frame. On mouse-up these become
        /// the region's new bounds.
        /// </summary>
        private Rectangle lastSelectionFrameBounds;
        private Point lastMousePosition;
        /// <summary>
        /// Bounds of the selected region captured at mouse-down. Mouse-up compares against them to
        /// decide whether to raise a component-changed notification.
        /// </summary>
        private Rectangle oldRegionBounds;
        /// <summary>
        /// Client point where the left button went down. PopupItemMovingHandler ignores moves that
        /// have not left this point, so a plain click draws no frame.
        /// </summary>
        private Point leftMouseDownPosition;

        /// <summary>
        /// Drag action chosen at mouse-down, either one of the eight resize handlers or the move
        /// handler. It is invoked on each mouse-move and cleared on mouse-up.
        /// </summary>
        private MouseInputHandler mouseInputHandler;

        private bool isDisposed = false;

        /// <summary>
        /// Win32 SetCursor, used to change the cursor shape at once during design-time mouse
        /// handling.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", SetLastError = true)]
        private static extern IntPtr SetCursor(IntPtr hCursor);
        #endregion Fields


        #region Constructor

        public SmartControlDesigner()
            : base()
        {
            // The collection starts empty. Initialize fills it from the container's VerbNames, so
            // Verbs returns the same instance from then on.
            verbs = new DesignerVerbCollection();
        }

        #endregion

        #region Properties

        public override DesignerVerbCollection Verbs
        {
            get
            {
                return verbs;
            }
        }

        #endregion


        #region Methods

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Only controls implementing IRegionContainer get verbs. Each verb's text is a
            // VerbNames key, which OnAddRegion later uses to look up the region type to create.
            IRegionContainer control = Control as IRegionContainer;

            if (control != null)
            {
                foreach (string name in control.VerbNames.Keys)
                    verbs.Add(new DesignerVerb(name, OnAddRegion));
            }

            // Any of these services may be missing. Event subscriptions below are skipped for a
            // null service, and Dispose checks the same fields before unsubscribing.
            selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;
            componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (selectionService != null)
            {
                selectionService.SelectionChanged += SelectionServiceSelectionChanged;
            }

            if (componentChangeService != null)
            {
                componentChangeService.ComponentRemoving += ComponentChangeServiceComponentRemoving;
                componentChangeService.ComponentChanged += componentChangeService_ComponentChanged;
            }

            // The designer listens to the control's own mouse events. GetHitTest returning true is
            // what lets these events reach the control at design time.
            Control.MouseDown += Control_MouseDown;
            Control.MouseUp += Control_MouseUp;
            Control.MouseMove += Control_MouseMove;
        }

        /// <summary>
        /// Returns true when the screen point lies within 14 pixels of any region. For example, a
        /// region at (10,10) sized 40x20 accepts client points from (-4,-4) to (63,43), so clicks
        /// on the handles just outside a region still reach the control instead of the standard
        /// designer.
        /// </summary>
        protected override bool GetHitTest(Point point)
        {
            if (Control == null) 
                return false;

            IRegionContainer control = Control as IRegionContainer;

            if (control == null) 
                return false;

            // The designer passes screen coordinates, while region bounds are in client
            // coordinates.
            Point pt = Control.PointToClient(point);
            bool retVal = false;
            int count = control.Regions.Count;

            for (int i = 0; i < count; i++)
            {
                IRegion reg = control.Regions[i];
                Rectangle rect = reg.Bounds;
                rect.Inflate(2 * BORDER_WIDTH, 2 * BORDER_WIDTH);

                if (reg != null && rect.Contains(pt))
                    retVal = true;
            }

            return retVal;
        }

        protected override void Dispose(bool disposing)
        {
            // Guards against running the unsubscription twice when Dispose is called more than
            // once.
            if (isDisposed) 
                return;

            if (disposing)
            {
                if (selectionService != null)
                {
                    selectionService.SelectionChanged -= SelectionServiceSelectionChanged;
                }

                if (componentChangeService != null)
                {
                    componentChangeService.ComponentRemoving -= ComponentChangeServiceComponentRemoving;
                    componentChangeService.ComponentChanged -= componentChangeService_ComponentChanged;
                }

                if (Control != null)
                {
                    // Delegate removal matches on target and method, so these new delegates remove
                    // the handlers added in Initialize.
                    Control.MouseDown -= new MouseEventHandler(Control_MouseDown);
                    Control.MouseUp -= new MouseEventHandler(Control_MouseUp);
                    Control.MouseMove -= new MouseEventHandler(Control_MouseMove);
                }

                if (horizontalBrush != null) horizontalBrush.Dispose();
                if (verticalBrush != null) verticalBrush.Dispose();
            }

            isDisposed = true;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Makes the specified region the selected one in the designer.
        /// </summary>
        /// <param name="region"></param>
        internal void RegionClicked(IRegion region)
        {
            // The selection service works with components, so a region that is not a Component
            // cannot be selected and is rejected before any state changes.
            if (!(region is Component))
                throw new ArgumentException("The selected element should be a descendant of Component.");

            selectedRegion = region;

            SetSelectComponent((Component)region);
        }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            base.OnPaintAdornments(pe);

            if (selectedRegion == null) 
                return;

            Rectangle bounds = selectedRegion.Bounds;

            // A region narrower or shorter than BORDER_WIDTH gets no frame or handles. For a 6x20
            // region nothing is drawn.
            if (bounds.Width < BORDER_WIDTH || bounds.Height < BORDER_WIDTH) /* the region is smaller than the border width in at least one dimension. */
                return;

            DrawDesignBorderForItem(pe.Graphics, bounds);
        }

        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
        }

        protected override void PostFilterProperties(IDictionary properties)
        {
            base.PostFilterProperties(properties);
        }

        private void SelectionServiceSelectionChanged(object sender, EventArgs e)
        {
            // Keeps selectedRegion in step with the designer's primary selection. The field stays
            // set only when the newly selected object is one of this control's own regions;
            // selecting anything else clears it. The invalidate then repaints so the adornments
            // move or disappear.
            IRegion region = selectionService.PrimarySelection as IRegion;
            IRegionContainer cntrl = Control as IRegionContainer;

            if (cntrl == null) 
                return;

            if (region != null && Control != null && cntrl.Regions.Contains(region))
            {
                selectedRegion = region;
            }
            else
                selectedRegion = null;

            Control.Invalidate();
        }

        /// <summary>
        /// Draws an XOR-style frame in screen coordinates, clipped to the control's client area on
        /// screen. Drawing the same rectangle a second time restores the pixels, which is how the
        /// move preview erases its previous frame.
        /// </summary>
        private void DrawReversibleFrame(Rectangle rect, Color backColor, FrameStyle style)
        {
            if (Control != null)
            {
                Rectangle clientRect = Control.ClientRectangle;
                Rectangle clientScreen = new Rectangle(Control.PointToScreen(clientRect.Location), clientRect.Size);
                rect.Intersect(clientScreen);
            }
            ControlPaint.DrawReversibleFrame(rect, backColor, style);
        }

        /// <summary>
        /// Lets the container drop a region that the designer is about to delete. Only removals of
        /// IRegion components are forwarded.
        /// </summary>
        private void ComponentChangeServiceComponentRemoving(object sender, ComponentEventArgs e)
        {
            IRegion region = e.Component as IRegion;
            IRegionContainer cntrl = Control as IRegionContainer;
            if (cntrl == null) return;
            if (region != null)
                cntrl.RegionRemoved(region);
        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (Control == null) return;

            IRegionContainer cntrl = Control as IRegionContainer;
            Point pt = new Point(e.X, e.Y);

            // Same 14-pixel inflated hit test as GetHitTest, here in client coordinates. A left
            // click that hits no region selects the host control itself in the designer.
            int count = cntrl.Regions.Count;
            bool hit = false;

            for (int i = 0; i < count; i++)
            {
                IRegion reg = cntrl.Regions[i];
                Rectangle rect = reg.Bounds;
                rect.Inflate(2 * BORDER_WIDTH, 2 * BORDER_WIDTH);

                if (reg != null && rect.Contains(pt))
                {
                    hit = true;
                    break;
                }
            }

            if (!hit && ((e.Button & MouseButtons.Left) != 0))
            {
                SetSelectComponent(Control);
            }

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Snapshot taken before any new selection below, so mouse-up can tell whether the
                // drag changed the bounds.
                if (selectedRegion != null)
                    oldRegionBounds = selectedRegion.Bounds;

                Point pos = new Point(e.X, e.Y);
                leftMouseDownPosition = pos;
                // PopupItemMovingHandler measures drag distance from lastMousePosition, and
                // nothing else updates it during a drag, so every move offset is relative to this
                // press point.
                lastMousePosition = pos; //for first OnMouseMouve
                IRegion region = GetRegionFromPoint(pos);
                // The handle under the cursor is computed against the region that was selected
                // before this click. That lets a press on a handle lying outside the region's own
                // bounds still start a resize.
                SelectionBorderSide movingSide = selectedRegion != null ? DetermineSelectionBorderMovingSide(selectedRegion.Bounds, pos) : SelectionBorderSide.Unknown;

                // First case: the press is on the selected region or on one of its handles. The
                // side picks the resize handler, and the body of the region starts a move. A press
                // that is on neither leaves no handler.
                if ((selectedRegion != null) && (selectedRegion == region || (movingSide != SelectionBorderSide.Unknown)))
                {
                    switch (movingSide)
                    {
                        case SelectionBorderSide.LeftTop:
                            mouseInputHandler = new MouseInputHandler(LeftTopCornerMovingHandler);
                            break;

                        case SelectionBorderSide.Top:
                            mouseInputHandler = new MouseInputHandler(TopSideMovingHandler);
                            break;

                        case SelectionBorderSide.RightTop:
                            mouseInputHandler = new MouseInputHandler(RightTopCornerMovingHandler);
                            break;

                        case SelectionBorderSide.Right:
                            mouseInputHandler = new MouseInputHandler(RightSideMovingHandler);
                            break;

                        case SelectionBorderSide.RightBottom:
                            mouseInputHandler = new MouseInputHandler(RightBottomCornerMovingHandler);
                            break;

                        case SelectionBorderSide.Bottom:
                            mouseInputHandler = new MouseInputHandler(BottomSideMovingHandler);
                            break;

                        case SelectionBorderSide.LeftBottom:
                            mouseInputHandler = new MouseInputHandler(LeftBottomCornerMovingHandler);
                            break;

                        case SelectionBorderSide.Left:
                            mouseInputHandler = new MouseInputHandler(LeftSideMovingHandler);
                            break;

                        default: //not on border

                            if (selectedRegion.Bounds.Contains(pos))
                            {
                                isItemMoving = true;
                                SetCursor(Cursors.SizeAll.Handle);
                                mouseInputHandler = new MouseInputHandler(PopupItemMovingHandler);
                            }
                            else
                                mouseInputHandler = null;

                            break;
                    }
                }
                else if ((selectedRegion != null && region != null && selectedRegion != region)  || (selectedRegion == null && region != null))
                {
                    RegionClicked(region);

                    if (selectedRegion.Bounds.Contains(pos))
                    {
                        isItemMoving = true;
                        mouseInputHandler = new MouseInputHandler(PopupItemMovingHandler);
                    }
                }
                else if ((selectedRegion != null && region == null && movingSide == SelectionBorderSide.Unknown) || (selectedRegion == null && region == null))
                {
                    selectedRegion = null;
                }
            }
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            if (Control == null) 
                return;

            if (isItemMoving)
            {
                // Erases the last preview frame by drawing it again, before the region is
                // repainted at its new place.
                if (isMousePositionOverControl && !isFirstMoveFrameDrawing)
                {
                    DrawReversibleFrame(
                        new Rectangle(Control.PointToScreen(lastSelectionFrameBounds.Location), lastSelectionFrameBounds.Size),
                        SystemColors.Control, FrameStyle.Thick);
                }

                // The previewed position is applied only when a frame was drawn in this drag and
                // the button is released inside the client area.
                if (!isFirstMoveFrameDrawing && Control.ClientRectangle.Contains(e.X, e.Y))
                {
                    // lastSelectionFrameBounds already holds the snapped, previewed location in
                    // client coordinates, so it is assigned directly.
                    selectedRegion.Bounds = lastSelectionFrameBounds;
                }

                isFirstMoveFrameDrawing = true;
                isItemMoving = false;
            }

            // Reports a change only when the bounds differ from the mouse-down snapshot. Member
            // and values are null, so componentChangeService_ComponentChanged does not invalidate
            // for this event; the Invalidate at the end of this method repaints instead.
            if (selectedRegion != null && oldRegionBounds != selectedRegion.Bounds)
            {
                lastSelectionFrameBounds = selectedRegion.Bounds;

                Component component = selectedRegion as Component;
                if (component != null)
                {
                    componentChangeService.OnComponentChanged(component, null, null, null);
                }
            }

            // Ends the drag, so later mouse-moves only update the cursor.
            mouseInputHandler = null;

            Control.Invalidate();
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            if (Control == null) 
                return;

            // dockStyle is a local fixed at None, so every case below sets its resize cursor.
            DockStyle dockStyle = DockStyle.None;

            Point pos = new Point(e.X, e.Y);
            IRegion region = GetRegionFromPoint(pos);
            SelectionBorderSide movingSide = selectedRegion != null ? DetermineSelectionBorderMovingSide(selectedRegion.Bounds, pos) : SelectionBorderSide.Unknown;

            // Cursor feedback is shown only while the left button is up; during a drag the active
            // handler sets the cursor itself. Hovering over a handle of the selected region shows
            // a resize cursor, hovering over any region shows the move cursor, and anything else
            // shows the arrow.
            if (selectedRegion != null && (selectedRegion == region || (movingSide != SelectionBorderSide.Unknown)))
            {
                if ((Control.MouseButtons & MouseButtons.Left) != MouseButtons.Left)
                {
                    switch (movingSide)
                    {
                        case SelectionBorderSide.Left:
                            if (dockStyle == DockStyle.None || dockStyle == DockStyle.Right)
                            {
                                SetCursor(Cursors.SizeWE.Handle);
                            }
                            break;

                        case SelectionBorderSide.Right:
                            if (dockStyle == DockStyle.None || dockStyle == DockStyle.Left)
                            {
                                SetCursor(Cursors.SizeWE.Handle);
                            }
                            break;

                        case SelectionBorderSide.Top:
                            if (dockStyle == DockStyle.None || dockStyle == DockStyle.Bottom)
                            {
                                SetCursor(Cursors.SizeNS.Handle);
                            }
                            break;

                        case SelectionBorderSide.Bottom:
                            if (dockStyle == DockStyle.None || dockStyle == DockStyle.Top)
                            {
                                SetCursor(Cursors.SizeNS.Handle);
                            }
                            break;

                        case SelectionBorderSide.LeftTop:
                        case SelectionBorderSide.RightBottom:
                            if (dockStyle == DockStyle.None)
                            {
                                SetCursor(Cursors.SizeNWSE.Handle);
                            }
                            break;

                        case SelectionBorderSide.RightTop:
                        case SelectionBorderSide.LeftBottom:
                            if (dockStyle == DockStyle.None)
                            {
                                SetCursor(Cursors.SizeNESW.Handle);
                            }
                            break;

                        default: //not on border

                            if (selectedRegion.Bounds.Contains(pos))
                            {
                                SetCursor(Cursors.SizeAll.Handle);
                            }
                            else
                            {
                                SetCursor(Cursors.Arrow.Handle);
                            }
                            break;
                    }
                }
            }
            else if (region != null)
            {
                SetCursor(Cursors.SizeAll.Handle);
            }
            else
            {
                SetCursor(Cursors.Arrow.Handle);
            }

            if (mouseInputHandler != null)
            {
                // The handler receives the current client point. Resize handlers change the
                // region's bounds at once, while the move handler only draws a preview frame.
                mouseInputHandler(pos);

                // Delegate inequality compares target and method, so this is false exactly while
                // the move handler is active. The move preview lives in a reversible frame on
                // screen, so no repaint is requested for it; resizes are repainted after each
                // step.
                if (mouseInputHandler != new MouseInputHandler(PopupItemMovingHandler))
                    Control.Invalidate();
            }
        }

        /// <summary>
        /// Tells to the Control that it has been selected.
        /// </summary>
        /// <param name="comp"></param>
        private void SetSelectComponent(Component comp)
        {
            if (comp == null) 
                return;

            // The selection service takes a collection, so the single component is wrapped in a
            // one-element array. This replaces the previous selection.
            Component[] comps = new Component[1];
            comps[0] = comp;

            if (selectionService != null)
                selectionService.SetSelectedComponents(comps);
        }

        /// <summary>
        /// Tells to the Control that it has been selected.
        /// </summary>
        private void SetSelectControl()
        {
            if (Control != null)
                SetSelectComponent(Control);
        }

        /// <summary>
        /// Returns the region at the specified client point.
        /// </summary>
        /// <param name="clientPoint"></param>
        /// <returns></returns>
        private IRegion GetRegionFromPoint(Point clientPoint)
        {
            if (Control == null)
                return null;

            // Uses plain region bounds with no border inflation, so a point on a handle outside
            // the region returns null here.
            return SelectRegion(clientPoint.X, clientPoint.Y);
        }

        /// <summary>
        /// Selects the region at the specified x and y coordinates of the control.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public IRegion SelectRegion(int x, int y)
        {
            // This local shadows the field of the same name, so the method only finds a region and
            // never changes the designer's selection. Regions are scanned from the end, so when
            // regions overlap, the one later in the list wins.
            IRegion selectedRegion = null;
            IRegionContainer cntrl = Control as IRegionContainer;
            IRegion[] regions = cntrl.Regions.ToArray();

            for (int i = regions.Length - 1; i >= 0; i--)
            {
                if (regions[i].Bounds.Contains(x, y))
                {
                    selectedRegion = regions[i];
                    break;
                }
            }

            return selectedRegion;
        }

        /// <summary>
        /// Custom drawing to represent selected area.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        private void DrawDesignBorderForItem(Graphics g, Rectangle rect)
        {
            if (g == null || selectedRegion == null) 
                return;

            // Draw the selection frame around the edges of the control.
            // The rectangle needs to be one pixel wider and taller than the
            // control does.
            
            rect.Width += 1;
            rect.Height += 1;

            DockStyle dockStyle = DockStyle.None;

            // Draw the selection frame.
            Rectangle outer = rect;
            // DrawSelectionFrame fills the band between outer and rect, so the band is
            // BORDER_WIDTH pixels wide on every side.
            outer.Inflate(BORDER_WIDTH, BORDER_WIDTH);

            ControlPaint.DrawSelectionFrame(g, false, outer, rect, SystemColors.Control);

            // Draw the drag handles.
            using (Brush fillBrush = new SolidBrush(SystemColors.Window))
            {
                using (Pen borderPen = new Pen(Color.Black, 1.0f))
                {
                    // Each handle is 6x6 and is placed inside the band, touching the region. Side
                    // handles are centred by subtracting 2 from the midpoint. The same placement
                    // is repeated in DetermineSelectionBorderMovingSide, so the drawn handles and
                    // the clickable areas line up.
                    RectangleF dragHandle = new RectangleF(rect.Left - BORDER_WIDTH + 1, rect.Top - BORDER_WIDTH + 1, BORDER_WIDTH - 1, BORDER_WIDTH - 1);

                    //Left-Top corner
                    if (dockStyle == DockStyle.None)
                    {
                        g.FillRectangle(fillBrush, Rectangle.Truncate(dragHandle));
                        g.DrawRectangle(borderPen, Rectangle.Truncate(dragHandle));
                    }

                    //Top side
                    if (dockStyle == DockStyle.None || dockStyle == DockStyle.Bottom)
                    {
                        dragHandle.Location = new Point(rect.Left + rect.Width / 2 - 2, rect.Top - BORDER_WIDTH + 1);
                        g.FillRectangle(fillBrush, Rectangle.Truncate(dragHandle));
                        g.DrawRectangle(borderPen, Rectangle.Truncate(dragHandle));
                    }

                    //Right-Top corner
                    if (dockStyle == DockStyle.None)
                    {
                        dragHandle.Location = new Point(rect.Right, rect.Top - BORDER_WIDTH + 1);
                        g.FillRectangle(fillBrush, Rectangle.Truncate(dragHandle));
                        g.DrawRectangle(borderPen, Rectangle.Truncate(dragHandle));
                    }

                    //Right side
                    if (dockStyle == DockStyle.None || dockStyle == DockStyle.Left)
                    {
                        dragHandle.Location = new Point(rect.Right, rect.Top + rect.Height / 2 - 2);
                        g.FillRectangle(fillBrush, Rectangle.Truncate(dragHandle));
                        g.DrawRectangle(borderPen, Rectangle.Truncate(dragHandle));
                    }

                    //Right-Bottom corner
                    if (dockStyle == DockStyle.None)
                    {
                        dragHandle.Location = new Point(rect.Right, rect.Bottom);
                        g.FillRectangle(fillBrush, Rectangle.Truncate(dragHandle));
                        g.DrawRectangle(borderPen, Rectangle.Truncate(dragHandle));
                    }

                    //Bottom side
                    if (dockStyle == DockStyle.None || dockStyle == DockStyle.Top)
                    {
                        dragHandle.Location = new Point(rect.Left + rect.Width / 2 - 2, rect.Bottom);
                        g.FillRectangle(fillBrush, Rectangle.Truncate(dragHandle));
                        g.DrawRectangle(borderPen, Rectangle.Truncate(dragHandle));
                    }

                    //Left-Bottom corner
                    if (dockStyle == DockStyle.None)
                    {
                        dragHandle.Location = new Point(rect.Left - BORDER_WIDTH + 1, rect.Bottom);
                        g.FillRectangle(fillBrush, Rectangle.Truncate(dragHandle));
                        g.DrawRectangle(borderPen, Rectangle.Truncate(dragHandle));
                    }

                    //Left side
                    if (dockStyle == DockStyle.None || dockStyle == DockStyle.Right)
                    {
                        dragHandle.Location = new Point(rect.Left - BORDER_WIDTH + 1, rect.Top + rect.Height / 2 - 2);
                        g.FillRectangle(fillBrush, Rectangle.Truncate(dragHandle));
                        g.DrawRectangle(borderPen, Rectangle.Truncate(dragHandle));
                    }

                }
            }
        }

        /// <summary>
        /// Determines index of a border side (starting from 1 as 0 means that nothing found).
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private SelectionBorderSide DetermineSelectionBorderMovingSide(Rectangle rect, Point point)
        {
            // Builds the eight handle rectangles in the same order as the SelectionBorderSide
            // values after Unknown, so index i maps to value i + 1. For rect (10,10,40,20) the
            // Left-Top handle is (4,4,6,6) and the Top handle sits at (28,4). The loop does not
            // break, so if handles overlap, as they can on very small regions, the later side
            // wins. A point on no handle returns Unknown.
            SelectionBorderSide side = SelectionBorderSide.Unknown;

            Rectangle[] rects = new Rectangle[8];

            Rectangle r = new Rectangle(rect.Left - BORDER_WIDTH + 1, rect.Top - BORDER_WIDTH + 1, BORDER_WIDTH - 1, BORDER_WIDTH - 1);
            rects[0] = r; //Left-Top corner

            r.Location = new Point(rect.Left + rect.Width / 2 - 2, rect.Top - BORDER_WIDTH + 1);
            rects[1] = r; //Top side

            r.Location = new Point(rect.Right, rect.Top - BORDER_WIDTH + 1);
            rects[2] = r; //Right-Top corner

            r.Location = new Point(rect.Right, rect.Top + rect.Height / 2 - 2);
            rects[3] = r; //Right side

            r.Location = new Point(rect.Right, rect.Bottom);
            rects[4] = r; //Right-Bottom corner

            r.Location = new Point(rect.Left + rect.Width / 2 - 2, rect.Bottom);
            rects[5] = r; //Bottom side

            r.Location = new Point(rect.Left - BORDER_WIDTH + 1, rect.Bottom);
            rects[6] = r; //Left-Bottom corner

            r.Location = new Point(rect.Left - BORDER_WIDTH + 1, rect.Top + rect.Height / 2 - 2);
            rects[7] = r; //Left side

            for (int i = 0; i < rects.Length; i++)
            {
                if (rects[i].Contains(point))
                {
                    side = (SelectionBorderSide)(i + 1);
                }
            }

            return side;
        }


        /// <summary>
        /// Initializes two brushes: one for horizontal selection lines, another one for vertical.
        /// </summary>
        private void CreateTexturedBrushes()
        {
            //Creates texture for horizontal lines
            using (Bitmap bmp = new Bitmap(8, 8))
            using(Graphics graph = Graphics.FromImage(bmp))
            {
                using (SolidBrush solidBrush = new SolidBrush(SystemColors.Control))
                    graph.FillRectangle(solidBrush, 0, 0, bmp.Width, bmp.Height);

                // Horizontal texture: even rows get dark pixels at columns 0 and 4, odd rows at
                // columns 2 and 6, on an 8x8 tile filled with the control colour.
                for (int i = 0; i < bmp.Height; i++)
                {
                    int start = (i % 2 == 0) ? 0 : 2;

                    for (int j = start; j < bmp.Width; j += 4)
                    {
                        bmp.SetPixel(j, i, SystemColors.ControlDark);
                    }
                }

                horizontalBrush = new TextureBrush(bmp);
            }

            //Creates texture for vertical lines
            using (Bitmap bmp = new Bitmap(8, 8))
            using(Graphics graph = Graphics.FromImage(bmp))
            {
                using (SolidBrush solidBrush = new SolidBrush(SystemColors.Control))
                    graph.FillRectangle(solidBrush, 0, 0, bmp.Width, bmp.Height);

                // Vertical texture, the transpose of the one above: even columns get dark pixels
                // at rows 0 and 4, odd columns at rows 2 and 6.
                for (int i = 0; i < bmp.Width; i++)
                {
                    int start = (i % 2 == 0) ? 0 : 2;

                    for (int j = start; j < bmp.Height; j += 4)
                    {
                        bmp.SetPixel(i, j, SystemColors.ControlDark);
                    }
                }

                verticalBrush = new TextureBrush(bmp);
            }
        }

        private Point CalcNewPointOfBoundingRect(Point mousePosition)
        {
            // This formula for calclation gives us the nearest point in grid.
            bool add = (mousePosition.X % 5) > 2;
            // Rounds to the nearest multiple of 5, rounding a remainder of 3 or 4 up and 0 to 2
            // down. For example, X = 13 gives remainder 3, so (2 + 1) * 5 = 15, and X = 12 gives
            // 10.
            int x = (mousePosition.X / 5 + (add ? 1 : 0)) * 5;
            add = (mousePosition.Y % 5) > 2;
            int y = (mousePosition.Y / 5 + (add ? 1 : 0)) * 5;

            return new Point(x, y);
        }

        #region MouseInputHandlers

        /// <summary>
        /// Signature shared by all drag handlers. Each gets the current client mouse point and
        /// updates the selected region or the move preview.
        /// </summary>
        private delegate void MouseInputHandler(Point newPosition);

        /// <summary> Border sides enumeration </summary>
        protected enum SelectionBorderSide : int
        {
            /// <summary>
            /// Unknown must stay first and the rest must keep this order, because
            /// DetermineSelectionBorderMovingSide casts array index + 1 to this enum.
            /// </summary>
            Unknown,
            LeftTop,
            Top,
            RightTop,
            Right,
            RightBottom,
            Bottom,
            LeftBottom,
            Left
        }

        /// <summary>
        /// MouseInputHandler implementation for moving Left-Top corner tracker handle.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void LeftTopCornerMovingHandler(Point newPosition)
        {
            // Each resize handler runs on every mouse-move while its handle is dragged, and each
            // one snaps the mouse point to the grid first.
            if (selectedRegion == null)
                return;

            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None)
                return;

            SetCursor(Cursors.SizeNWSE.Handle);
            Point newLocation = CalcNewPointOfBoundingRect(newPosition);

            // Skips work while the snapped point equals the current location, which happens on
            // many small mouse moves within one grid cell.
            if (newLocation != selectedRegion.Bounds.Location)
            {
                /* 
                 * While dragging the north-west corner (adjusting the Location and Size), the 
                 * location must remain on the opposite corner of the connector and therefore
                 * the size must decrease as the location moves south-east, or the size must
                 * increase as the location moves north-west.
                 */
                int deltaX = newLocation.X - selectedRegion.Bounds.Location.X;
                // Right and bottom stay fixed. For bounds (20,30,100,50) snapped to (30,40):
                // deltaX = 10 and deltaY = 10, giving (30,40,90,40), so right stays at 120 and
                // bottom at 80.
                int deltaY = newLocation.Y - selectedRegion.Bounds.Location.Y;
                Size newSize = new Size(selectedRegion.Bounds.Width - deltaX, selectedRegion.Bounds.Height - deltaY);
                selectedRegion.Bounds = new Rectangle(newLocation, newSize);
            }
        }

        /// <summary>
        /// MouseInputHandler implementation for moving Top side tracker handle.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void TopSideMovingHandler(Point newPosition)
        {
            if (selectedRegion == null)
                return;

            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None && dockStyle != DockStyle.Bottom)
                return;

            SetCursor(Cursors.SizeNS.Handle);
            Point newLocation = CalcNewPointOfBoundingRect(newPosition);

            // While dragging the north (top) border, the control's size (Height) must increase
            // Bottom stays fixed. For Y = 30, Height = 50, snapped to 40: deltaY = 10, giving
            // Height 40, and the bottom stays at 80.
            int deltaY = newLocation.Y - selectedRegion.Bounds.Location.Y;
            Size newSize = new Size(selectedRegion.Bounds.Width, selectedRegion.Bounds.Height - deltaY);
            selectedRegion.Bounds = new Rectangle(new Point(selectedRegion.Bounds.Location.X, newLocation.Y), newSize);
        }

        /// <summary>
        /// MouseInputHandler implementation for moving Right-Top corner tracker handle.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void RightTopCornerMovingHandler(Point newPosition)
        {
            if (selectedRegion == null)
                return;

            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None)
                return;

            SetCursor(Cursors.SizeNESW.Handle);
            Point newLocation = CalcNewPointOfBoundingRect(newPosition);

            // While dragging the north-east corner, the size mbust increase(decrease when right boundary of selection frame is less than current cursor X coordinates), 
            // and the location must increase in Y
            // Left and bottom stay fixed. Width follows the snapped X relative to Right, and the
            // top moves to the snapped Y.
            int deltaX = newLocation.X - selectedRegion.Bounds.Right;
            // For bounds (20,30,100,50), whose right edge is at 120, snapped to (135,40): deltaX =
            // 15 and deltaY = 10, giving (20,40,115,40) with the bottom still at 80.
            int deltaY = newLocation.Y - selectedRegion.Bounds.Location.Y;
            Size newSize = new Size(selectedRegion.Bounds.Width + deltaX, selectedRegion.Bounds.Height - deltaY);
            selectedRegion.Bounds = new Rectangle(new Point(selectedRegion.Bounds.Location.X, newLocation.Y), newSize);
        }

        /// <summary>
        /// MouseInputHandler implementation for moving Right side tracker handle.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void RightSideMovingHandler(Point newPosition)
        {
            if (selectedRegion == null)
                return;

            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None && dockStyle != DockStyle.Left)
                return;

            SetCursor(Cursors.SizeWE.Handle);
            Point newLocation = CalcNewPointOfBoundingRect(newPosition);

            // While dragging the east (right) border, only the control's size (Width) must change
            // For Right = 120 snapped to 135: deltaX = 15, so Width grows by 15. Location is
            // unchanged.
            int deltaX = newLocation.X - selectedRegion.Bounds.Right;
            Size newSize = new Size(selectedRegion.Bounds.Width + deltaX, selectedRegion.Bounds.Height);
            selectedRegion.Bounds = new Rectangle(selectedRegion.Bounds.Location, newSize);
        }

        /// <summary>
        /// MouseInputHandler implementation for moving RightBottom corner tracker handle.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void RightBottomCornerMovingHandler(Point newPosition)
        {
            if (selectedRegion == null)
                return;

            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None)
                return;

            SetCursor(Cursors.SizeNWSE.Handle);
            Point newLocation = CalcNewPointOfBoundingRect(newPosition);

            // While dragging the south-east (bottom-right) corner, the control's size must
            // grow or shrink (size.Width and size.Height must increase or decrease)
            // Location stays fixed, and Right and Bottom move to the snapped point.
            int deltaX = newLocation.X - selectedRegion.Bounds.Right;
            // For bounds (20,30,100,50) snapped to (135,90): deltaX = 15 against Right 120 and
            // deltaY = 10 against Bottom 80, giving (20,30,115,60).
            int deltaY = newLocation.Y - selectedRegion.Bounds.Bottom;
            Size newSize = new Size(selectedRegion.Bounds.Width + deltaX, selectedRegion.Bounds.Height + deltaY);
            selectedRegion.Bounds = new Rectangle(selectedRegion.Bounds.Location, newSize);
        }

        /// <summary>
        /// MouseInputHandler implementation for moving Bottom side tracker handle.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void BottomSideMovingHandler(Point newPosition)
        {
            if (selectedRegion == null)
                return;

            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None && dockStyle != DockStyle.Top)
                return;

            SetCursor(Cursors.SizeNS.Handle);
            Point newLocation = CalcNewPointOfBoundingRect(newPosition);

            // While dragging the south (bottom) border, only the control's size(Height) must change

            int deltaY = newLocation.Y - selectedRegion.Bounds.Bottom;

            Size newSize = new Size(selectedRegion.Bounds.Width, selectedRegion.Bounds.Height + deltaY);

            selectedRegion.Bounds = new Rectangle(selectedRegion.Bounds.Location, newSize);
        }

        /// <summary>
        /// MouseInputHandler implementation for moving Left-Bottom corner tracker handle.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void LeftBottomCornerMovingHandler(Point newPosition)
        {
            if (selectedRegion == null)
                return;

            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None)
                return;

            SetCursor(Cursors.SizeNESW.Handle);
            Point newLocation = CalcNewPointOfBoundingRect(newPosition);

            // While dragging the south-west corner, the anchor "x" must not change, the size must grow
            // or shrink(control's size.Width must decrease or increase), and the location must increase in "x" to move
            // the control to the left while growing or decrease in X to move the control to the right while shrinking.      
            // Right and top stay fixed. X moves by deltaX while Width shrinks by the same amount,
            // and Bottom follows the snapped Y.
            int deltaX = newLocation.X - selectedRegion.Bounds.Location.X;
            // For bounds (20,30,100,50) snapped to (30,90): deltaX = 10 and deltaY = 10, giving
            // (30,30,90,60), so the right edge stays at 120.
            int deltaY = newLocation.Y - selectedRegion.Bounds.Bottom;
            Size newSize = new Size(selectedRegion.Bounds.Width - deltaX, selectedRegion.Bounds.Height + deltaY);

            selectedRegion.Bounds = new Rectangle(new Point(selectedRegion.Bounds.Location.X + deltaX, selectedRegion.Bounds.Location.Y), newSize);
        }

        /// <summary>
        /// MouseInputHandler implementation for moving Left side tracker handle.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void LeftSideMovingHandler(Point newPosition)
        {
            if (selectedRegion == null)
                return;

            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None && dockStyle != DockStyle.Right)
                return;

            SetCursor(Cursors.SizeWE.Handle);
            Point newLocation = CalcNewPointOfBoundingRect(newPosition);

            // While dragging the west (left) border, the anchor "x" must not change, only control's size(Width) must grow
            // or shrink, and the location must increase in "x" for a growing control or decrease in X for a shrinking control.      
            // Right stays fixed. For X = 20, Width = 100, snapped to 30: the region becomes X =
            // 30, Width = 90.
            int deltaX = newLocation.X - selectedRegion.Bounds.Location.X;
            Size newSize = new Size(selectedRegion.Bounds.Width - deltaX, selectedRegion.Bounds.Height);
            selectedRegion.Bounds = new Rectangle(new Point(selectedRegion.Bounds.Location.X + deltaX, selectedRegion.Bounds.Location.Y), newSize);
        }

        /// <summary>
        /// MouseInputHandler implementation for item moving runs to support drag-drop snapped to grid.
        /// </summary>
        /// <param name="newPosition">new position of tracker</param>
        private void PopupItemMovingHandler(Point newPosition)
        {
            DockStyle dockStyle = DockStyle.None;

            if (dockStyle != DockStyle.None)
            {
                SetCursor(Cursors.No.Handle);

                if (selectedRegion != null)
                    lastSelectionFrameBounds = selectedRegion.Bounds;

                return;
            }

            // A move event at the exact press point before any frame exists only records the
            // current bounds. A click without dragging therefore leaves lastSelectionFrameBounds
            // equal to the region's bounds and draws nothing.
            if (leftMouseDownPosition == newPosition && isFirstMoveFrameDrawing)
            {
                if (selectedRegion != null)
                    lastSelectionFrameBounds = selectedRegion.Bounds;

                return;
            }

            // Leaving the client area shows the No cursor and erases the preview. Mouse-up then
            // keeps the old bounds, because the release point is outside.
            bool frameMovingAllowed = Control.ClientRectangle.Contains(newPosition);

            SetCursor(frameMovingAllowed ? Cursors.SizeAll.Handle : Cursors.No.Handle);

            // Erasing previous selection frame drawing, if one is on screen
            if (isMousePositionOverControl && !isFirstMoveFrameDrawing)
                DrawReversibleFrame(new Rectangle(Control.PointToScreen(lastSelectionFrameBounds.Location), lastSelectionFrameBounds.Size),
                    SystemColors.Control, FrameStyle.Thick);

            if (!frameMovingAllowed)
            {
                isMousePositionOverControl = false;
                return;
            }

            // The total drag offset from the press point is added to the region's unchanged
            // location, and the result is snapped. For a region at (20,30), pressed at (50,50) and
            // moved to (63,58): the offset is (13,8), the location becomes (33,38), and it snaps
            // to (35,40).
            int deltaX = newPosition.X - lastMousePosition.X;
            int deltaY = newPosition.Y - lastMousePosition.Y;
            Point newLocation = selectedRegion.Bounds.Location;
            newLocation.Offset(deltaX, deltaY);
            Rectangle newBounds = new Rectangle(CalcNewPointOfBoundingRect(newLocation), selectedRegion.Bounds.Size);

            lastSelectionFrameBounds = newBounds;

            DrawReversibleFrame(new Rectangle(Control.PointToScreen(lastSelectionFrameBounds.Location), lastSelectionFrameBounds.Size),
                SystemColors.Control, FrameStyle.Thick);
            // Both flags record that a frame is now on screen, so the next call erases it and
            // mouse-up may apply it.
            isMousePositionOverControl = true;
            isFirstMoveFrameDrawing = false;
        }

        private void componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (Control == null) 
                return;

            // Repaints when the host control or one of its regions changes, but only for changes
            // naming a member. Property edits therefore show at once, while the null-member notice
            // from Control_MouseUp relies on that method's own Invalidate.
            bool doInvalidate = (e.Component == Control);

            if (!doInvalidate)
            {
                IRegionContainer rc = Control as IRegionContainer;

                if (rc != null)
                {
                    for (int i = 0; i < rc.Regions.Count; i++)
                    {
                        if (rc.Regions[i] == e.Component)
                        {
                            doInvalidate = true;
                            break;
                        }
                    }
                }
            }

            if (!doInvalidate) 
                return;

            if ((e.Member != null) && (Control != null)) 
                Control.Invalidate();
        }

        #endregion

        #endregion

        #region EventSubscribersToContexMenuItems
        /// <summary>
        /// Runs for every verb built in Initialize. The verb's text is the VerbNames key that gives
        /// the region type. CreateComponent adds the new region to the design surface before the
        /// container is told about it.
        /// </summary>
        private void OnAddRegion(object sender, EventArgs args)
        {
            IRegionContainer control = Control as IRegionContainer;
            if (control == null) return;
            Type regionType = control.VerbNames[((DesignerVerb)sender).Text];
            IRegion region = designerHost.CreateComponent(regionType) as IRegion;
            // Each new region gets a ZOrder one below the last region in the list. For example, if
            // the last region has 100, the new one gets 99, and the first region ever added gets
            // int.MaxValue - 2.
            int zOrder = int.MaxValue - 1;
            int cnt = control.Regions.Count;
            if (cnt != 0)
                zOrder = control.Regions[cnt - 1].ZOrder;
            region.ZOrder = zOrder - 1;
            control.RegionAdded(region);

            //Offsets the new region randomly within control's boundaries regarding the sizes of both region and control.
            Random rand = new Random();
            // The new region is 100x100. Its X is random in [0, Width - 100); when the control is
            // too narrow, the limit becomes 0 and Random.Next(0) returns 0. Y is picked the same
            // way using Height - 62.
            region.Bounds = new Rectangle(new Point(rand.Next(Math.Max(0, Control.Width - 100)), rand.Next(Math.Max(0, Control.Height - 62))), new Size(100, 100));

            // The region is selected in the designer and also stored as selectedRegion, so its
            // handles are drawn on the next paint.
            SetSelectComponent(region as Component);
            selectedRegion = region;
        }
        #endregion
    }
}
