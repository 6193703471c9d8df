/*
 * User control that hosts image and rectangle items, keeping each kind in its own list, and
 * exposes them through the region container interface used by its designer. Paint draws a border
 * and then every item in the merged, z-order-sorted region list. The add and remove callbacks
 * route an item into the matching list by its runtime type. Only the two typed lists are
 * serialized by the designer, and disposing the control disposes every item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SmartControlDesigner;
using SyraNia.Controls;

namespace SmartControlDesigner
{
    [Designer(typeof(global::SyraNia.Controls.SmartControlDesigner))]
    public class UserControl1 : UserControl, IRegionContainer
    {
        private System.ComponentModel.Container components = null;

        public UserControl1()
        {
            InitializeComponent();
            // Double buffering and all painting in WM_PAINT avoid flicker, and ResizeRedraw
            // repaints the whole control on resize.
            this.SetStyle(
            ControlStyles.UserPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
            this.Paint += new PaintEventHandler(UserControl1_Paint);
        }

        #region IRegionContainer
        private List<ImageItem> imagesList = new List<ImageItem>();
        private List<RectItem> rectList = new List<RectItem>();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IRegion> Regions
        {
            get
            {
                // A new merged list is built on each read, so changes to it don't affect the
                // stored lists.
                List<IRegion> regions = new List<IRegion>();
                regions.AddRange(imagesList);
                regions.AddRange(rectList);
                // Sorts by descending z-order: items at 10 and 5 come out 10 then 5, so the lower
                // one paints last and ends up on top. Equal z-orders keep no guaranteed order.
                regions.Sort(delegate(IRegion r1, IRegion r2)
                {
                    if (r1.ZOrder == r2.ZOrder)
                        return 0;
                    else if (r1.ZOrder < r2.ZOrder)
                        return 1;
                    else return -1;
                });
                return regions;
            }
            // Assignments are ignored because the list is always derived from Images and Rects.
            set { }
        }
        /// <summary>
        /// Content serialization writes the list's items rather than replacing the list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<ImageItem> Images
        {
            get { return imagesList; }
            set { imagesList = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<RectItem> Rects
        {
            get { return rectList; }
            set { rectList = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, Type> VerbNames
        {
            get
            {
                Dictionary<string, Type> menu = new Dictionary<string, Type>();
                menu.Add("Add image", typeof(ImageItem));
                menu.Add("Add rect", typeof(RectItem));
                return menu;
            }
        }
        #endregion

        void UserControl1_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.Black, 1))
                e.Graphics.DrawRectangle(pen, Rectangle.Inflate(this.ClientRectangle, -2, -2));
            
            // The cast to Item holds because the merged list only contains image and rect items.
            foreach (Item region in Regions)
            {
                region.Draw(e.Graphics);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                IDisposable disposable;
                // Each item is a Component, so it is disposed along with the control.
                foreach (IRegion region in this.Regions)
                {
                    disposable = region as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {

            this.Name = "UserControl1";

            this.Size = new System.Drawing.Size(304, 288);

        }

        #region IRegionContainer 方法

        /// <summary>
        /// Items of any other type are silently ignored.
        /// </summary>
        public void RegionAdded(IRegion region)
        {
            ImageItem ii = region as ImageItem;
            RectItem ri = region as RectItem;
            if(ii!=null)
                imagesList.Add(ii);
            else if(ri != null)
                rectList.Add(ri);
        }

        public void RegionRemoved(IRegion region)
        {
            ImageItem ii = region as ImageItem;
            RectItem ri = region as RectItem;
            if (ii != null)
                imagesList.Remove(ii);
            else if (ri != null)
                rectList.Remove(ri);
        }
        #endregion
    }
}
