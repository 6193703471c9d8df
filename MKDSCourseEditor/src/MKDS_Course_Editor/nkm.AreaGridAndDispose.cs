/*
 * Copies an area's edited values from the property grid back into the course data, then refreshes
 * that area's list row and its on-screen position. The grid object, the data item, the list row
 * and the editor control's entry are all found by the same index, lastarea. The form's Dispose
 * override is also here.
 */
using System;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    public partial class nkm : Form
    {
        /// <summary>
        /// Runs whenever the grid's selected row changes, so moving between fields commits the
        /// values typed so far.
        /// </summary>
        private void propertyGrid18_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e) {
            // A lastarea of -1 means no area is selected, so nothing is written.
            if (lastarea != -1) {
                // The grid's SelectedObject must be an AREAObject here. Each field is copied from
                // the grid object into m.AREA.Items at the same index.
                m.AREA.Items[lastarea].TransX = (propertyGrid18.SelectedObject as AREAObject).X;
                m.AREA.Items[lastarea].TransY = (propertyGrid18.SelectedObject as AREAObject).Y;
                m.AREA.Items[lastarea].TransZ = (propertyGrid18.SelectedObject as AREAObject).Z;
                m.AREA.Items[lastarea].Setting1 = (propertyGrid18.SelectedObject as AREAObject).Unknown1;
                m.AREA.Items[lastarea].Setting2 = (propertyGrid18.SelectedObject as AREAObject).Unknown2;
                m.AREA.Items[lastarea].Setting3 = (propertyGrid18.SelectedObject as AREAObject).Unknown3;
                // Each Unknown value is formatted as lowercase hex padded to eight digits and
                // handed to stringtobyte. For example, 255 becomes "000000ff".
                m.AREA.Items[lastarea].Setting4 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown4));
                m.AREA.Items[lastarea].Setting5 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown5));
                m.AREA.Items[lastarea].Setting6 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown6));
                m.AREA.Items[lastarea].Setting7 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown7));
                m.AREA.Items[lastarea].Setting8 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown8));
                m.AREA.Items[lastarea].Setting9 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown9));
                m.AREA.Items[lastarea].Setting10 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown10));
                m.AREA.Items[lastarea].Setting11 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown11));
                m.AREA.Items[lastarea].Setting12 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown12));
                m.AREA.Items[lastarea].Setting13 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown13));
                // Unknown14 is padded to only six digits, unlike its neighbours. A value above six
                // hex digits still prints in full, because x6 sets a minimum width, not a maximum.
                m.AREA.Items[lastarea].Setting14 = stringtobyte(string.Format("{0:x6}", (propertyGrid18.SelectedObject as AREAObject).Unknown14));
                m.AREA.Items[lastarea].LinkedCame = (propertyGrid18.SelectedObject as AREAObject).LinkedCame;
                m.AREA.Items[lastarea].Setting15 = stringtobyte(string.Format("{0:x8}", (propertyGrid18.SelectedObject as AREAObject).Unknown15));


                // The list row is refilled from the stored item rather than from the grid, so it
                // shows exactly what was saved. Sub-item 0 is not touched.
                listView18.Items[lastarea].SubItems[1].Text = m.AREA.Items[lastarea].TransX.ToString();
                listView18.Items[lastarea].SubItems[2].Text = m.AREA.Items[lastarea].TransY.ToString();
                listView18.Items[lastarea].SubItems[3].Text = m.AREA.Items[lastarea].TransZ.ToString();
                listView18.Items[lastarea].SubItems[4].Text = m.AREA.Items[lastarea].Setting1.ToString();
                listView18.Items[lastarea].SubItems[5].Text = m.AREA.Items[lastarea].Setting2.ToString();
                listView18.Items[lastarea].SubItems[6].Text = m.AREA.Items[lastarea].Setting3.ToString();
                // BitConverter.ToString writes bytes as uppercase pairs joined by dashes, and
                // Replace removes the dashes. For example, 00-00-00-FF shows as 000000FF.
                listView18.Items[lastarea].SubItems[7].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting4).Replace("-", "");
                listView18.Items[lastarea].SubItems[8].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting5).Replace("-", "");
                listView18.Items[lastarea].SubItems[9].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting6).Replace("-", "");
                listView18.Items[lastarea].SubItems[10].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting7).Replace("-", "");
                listView18.Items[lastarea].SubItems[11].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting8).Replace("-", "");
                listView18.Items[lastarea].SubItems[12].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting9).Replace("-", "");
                listView18.Items[lastarea].SubItems[13].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting10).Replace("-", "");
                listView18.Items[lastarea].SubItems[14].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting11).Replace("-", "");
                listView18.Items[lastarea].SubItems[15].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting12).Replace("-", "");
                listView18.Items[lastarea].SubItems[16].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting13).Replace("-", "");
                listView18.Items[lastarea].SubItems[17].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting14).Replace("-", "");
                listView18.Items[lastarea].SubItems[18].Text = m.AREA.Items[lastarea].LinkedCame.ToString();
                listView18.Items[lastarea].SubItems[19].Text = BitConverter.ToString(m.AREA.Items[lastarea].Setting15).Replace("-", "");

                // Only the position is pushed to the editor control, so the view moves the area
                // without a full reload. The control's AREA list is assumed to share the same
                // indices as m.AREA.Items.
                nkmEditorControl1.AREA[lastarea].X = m.AREA.Items[lastarea].TransX;
                nkmEditorControl1.AREA[lastarea].Y = m.AREA.Items[lastarea].TransY;
                nkmEditorControl1.AREA[lastarea].Z = m.AREA.Items[lastarea].TransZ;
            }
        }


        /// <summary>
        /// This is the standard form disposal pattern. Managed components are released only when
        /// disposing is true, not when called from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is null when the form has no designer-created components, so this check
            // avoids a null call.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // The base call runs last and always runs, so the form's own handle and controls are
            // released.
            base.Dispose(disposing);
        }
    }
}
