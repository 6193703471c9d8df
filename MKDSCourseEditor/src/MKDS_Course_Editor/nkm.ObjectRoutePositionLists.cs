/*
 * Event handlers of the course editor form that keep three parallel lists in step for each section
 * of the course data: the items in m (OBJI, PATH, POIT, KTPS, KTPC, KTPM, KTP2), the markers in
 * nkmEditorControl1, and the rows of a ListView. Choosing a row copies that item into a wrapper
 * object shown in a PropertyGrid and stores its index in a last* field, which is -1 while nothing
 * is chosen. When the grid's selected item changes, the wrapper is written back into the model at
 * that index, the row text is rebuilt from the model, and the map marker is updated. Add buttons
 * hand off to AddItem, delete buttons remove the same index from each list the section has, and
 * the POIT list can also move an entry up or down. Byte-array fields travel through hex text: they
 * are shown as BitConverter hex and stored again from a zero-padded hex string through
 * stringtobyte.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using MKDS_Course_Editor.NKM;
using MKDS_Course_Editor.Properties;

namespace MKDS_Course_Editor
{
    public partial class nkm : Form
    {
        /// <summary>
        /// Deletes the selected object at one index from the model, the map markers and the rows.
        /// The row is removed last because SelectedIndices[0] is read again for each removal, and
        /// dropping the row first would change or clear that selection before the other two lists
        /// are trimmed.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count != 0)
            {
                m.OBJI.Items.RemoveAt(listView1.SelectedIndices[0]);
                nkmEditorControl1.OBJI.RemoveAt(listView1.SelectedIndices[0]);
                listView1.Items.RemoveAt(listView1.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Enables the delete and copy buttons only while a row is selected, and loads that object
        /// into a fresh NKMObject for propertyGrid1. lastobji records which model index the grid
        /// edits; -1 means none, which makes propertyGrid1_SelectedGridItemChanged return at once.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count == 0)
            {
                toolStripButton2.Enabled = false;
                toolStripButton20.Enabled = false;
                propertyGrid1.SelectedObject = null;
                lastobji = -1;
            }
            else
            {
                toolStripButton2.Enabled = true;
                toolStripButton20.Enabled = true;
                // The grid edits this copy, not the model entry; values reach m.OBJI only through
                // propertyGrid1_SelectedGridItemChanged.
                var NKMObject = new NKMObject();
                NKMObject.X = m.OBJI.Items[listView1.SelectedIndices[0]].TransX;
                NKMObject.Y = m.OBJI.Items[listView1.SelectedIndices[0]].TransY;
                NKMObject.Z = m.OBJI.Items[listView1.SelectedIndices[0]].TransZ;
                NKMObject.Xrot = m.OBJI.Items[listView1.SelectedIndices[0]].RotX;
                NKMObject.Yrot = m.OBJI.Items[listView1.SelectedIndices[0]].RotY;
                NKMObject.Zrot = m.OBJI.Items[listView1.SelectedIndices[0]].RotZ;
                NKMObject.Xsca = m.OBJI.Items[listView1.SelectedIndices[0]].ScaleX;
                NKMObject.Ysca = m.OBJI.Items[listView1.SelectedIndices[0]].ScaleY;
                NKMObject.Zsca = m.OBJI.Items[listView1.SelectedIndices[0]].ScaleZ;
                // ObjectID and Setting1 to Setting4 are byte arrays in the model and go in through
                // setter methods; the write-back turns the grid's numbers into bytes again from
                // hex text. The model's TT field appears in the grid as Setting5.
                NKMObject.SetObjectID(m.OBJI.Items[listView1.SelectedIndices[0]].ObjectID);
                NKMObject.RouteID = m.OBJI.Items[listView1.SelectedIndices[0]].RouteID;
                NKMObject.SetSetting1(m.OBJI.Items[listView1.SelectedIndices[0]].Setting1);
                NKMObject.SetSetting2(m.OBJI.Items[listView1.SelectedIndices[0]].Setting2);
                NKMObject.SetSetting3(m.OBJI.Items[listView1.SelectedIndices[0]].Setting3);
                NKMObject.SetSetting4(m.OBJI.Items[listView1.SelectedIndices[0]].Setting4);
                NKMObject.Setting5 = m.OBJI.Items[listView1.SelectedIndices[0]].TT;
                propertyGrid1.SelectedObject = NKMObject;
                lastobji = listView1.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Puts the selected model object on the clipboard under the format name that
        /// toolStripButton21_Click reads. It relies on listView1_SelectedIndexChanged, which
        /// enables this button only while a row is selected.
        /// </summary>
        private void toolStripButton20_Click(object sender, EventArgs e)
        {
            Clipboard.SetData("NKM:OBJI", m.OBJI.Items[listView1.SelectedIndices[0]]);
        }

        /// <summary>
        /// Adds the object copied under "NKM:OBJI" at the end of the objects, with its row and its
        /// map marker. Nothing happens when the clipboard holds no copied object.
        /// </summary>
        private void toolStripButton21_Click(object sender, EventArgs e)
        {
            OBJi o = Clipboard.GetData("NKM:OBJI") as OBJi;
            if (o == null)
                return;
            // Appending to the model, then the rows, then the markers gives the pasted object the
            // same last index in all three lists, which the index-based handlers here depend on.
            m.OBJI.Items.Add(o);
            AddRow(listView1, o.TransX, o.TransY, o.TransZ, o.RotX, o.RotY, o.RotZ, o.ScaleX, o.ScaleY, o.ScaleZ, o.ObjectID, o.RouteID, o.Setting1, o.Setting2, o.Setting3, o.Setting4, o.TT);
            // The marker is found as in Read(); without such a resource it gets none.
            nkmEditorControl1.OBJI.Add(o.TransX, o.TransY, o.TransZ, o.RotY, (Bitmap)Resources.ResourceManager.GetObject("OBJ_" + BitConverter.ToString(o.ObjectID).Replace("-", "")
                + ((o.ObjectID[0] == 0x6D && o.ObjectID[1] == 0) ? "_" + BitConverter.ToInt32(o.Setting1, 0) : "")));
        }

        /// <summary>
        /// Writes the edited NKMObject back into m.OBJI at lastobji, then refreshes that row and
        /// its marker from the stored values. It runs when the selected grid row changes, so an
        /// edit is stored once the user moves to another property.
        /// </summary>
        private void propertyGrid1_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastobji == -1)
                return;

            m.OBJI.Items[lastobji].TransX = ((NKMObject) propertyGrid1.SelectedObject).X;
            m.OBJI.Items[lastobji].TransY = ((NKMObject) propertyGrid1.SelectedObject).Y;
            m.OBJI.Items[lastobji].TransZ = ((NKMObject) propertyGrid1.SelectedObject).Z;
            m.OBJI.Items[lastobji].RotX = ((NKMObject) propertyGrid1.SelectedObject).Xrot;
            m.OBJI.Items[lastobji].RotY = ((NKMObject) propertyGrid1.SelectedObject).Yrot;
            m.OBJI.Items[lastobji].RotZ = ((NKMObject) propertyGrid1.SelectedObject).Zrot;
            m.OBJI.Items[lastobji].ScaleX = ((NKMObject) propertyGrid1.SelectedObject).Xsca;
            m.OBJI.Items[lastobji].ScaleY = ((NKMObject) propertyGrid1.SelectedObject).Ysca;
            m.OBJI.Items[lastobji].ScaleZ = ((NKMObject) propertyGrid1.SelectedObject).Zsca;
            // Numbers go back to bytes through zero-padded lowercase hex: an ObjectID of 0x12
            // becomes "0012" and a Setting1 of 0x12AB becomes "000012ab" before stringtobyte; the
            // width is a minimum, so larger values give more digits.
            m.OBJI.Items[lastobji].ObjectID =
                stringtobyte(string.Format("{0:x4}", ((NKMObject) propertyGrid1.SelectedObject).ObjectID));
            m.OBJI.Items[lastobji].RouteID = ((NKMObject) propertyGrid1.SelectedObject).RouteID;
            m.OBJI.Items[lastobji].Setting1 = stringtobyte(string.Format("{0:x8}", ((NKMObject) propertyGrid1.SelectedObject).Setting1));
            m.OBJI.Items[lastobji].Setting2 = stringtobyte(string.Format("{0:x8}", ((NKMObject) propertyGrid1.SelectedObject).Setting2));
            m.OBJI.Items[lastobji].Setting3 = stringtobyte(string.Format("{0:x8}", ((NKMObject) propertyGrid1.SelectedObject).Setting3));
            m.OBJI.Items[lastobji].Setting4 = stringtobyte(string.Format("{0:x8}", ((NKMObject) propertyGrid1.SelectedObject).Setting4));
            m.OBJI.Items[lastobji].TT = ((NKMObject) propertyGrid1.SelectedObject).Setting5;
            // Row text is rebuilt from the model rather than from the grid object, so it shows the
            // values as stored; byte arrays appear as hex without dashes, for example bytes 00 00
            // 12 AB as "000012AB".
            listView1.Items[lastobji].SubItems[1].Text = m.OBJI.Items[lastobji].TransX.ToString();
            listView1.Items[lastobji].SubItems[2].Text = m.OBJI.Items[lastobji].TransY.ToString();
            listView1.Items[lastobji].SubItems[3].Text = m.OBJI.Items[lastobji].TransZ.ToString();
            listView1.Items[lastobji].SubItems[4].Text = m.OBJI.Items[lastobji].RotX.ToString();
            listView1.Items[lastobji].SubItems[5].Text = m.OBJI.Items[lastobji].RotY.ToString();
            listView1.Items[lastobji].SubItems[6].Text = m.OBJI.Items[lastobji].RotZ.ToString();
            listView1.Items[lastobji].SubItems[7].Text = m.OBJI.Items[lastobji].ScaleX.ToString();
            listView1.Items[lastobji].SubItems[8].Text = m.OBJI.Items[lastobji].ScaleY.ToString();
            listView1.Items[lastobji].SubItems[9].Text = m.OBJI.Items[lastobji].ScaleZ.ToString();
            listView1.Items[lastobji].SubItems[10].Text =
                BitConverter.ToString(m.OBJI.Items[lastobji].ObjectID).Replace("-", "");
            listView1.Items[lastobji].SubItems[11].Text = m.OBJI.Items[lastobji].RouteID.ToString();
            listView1.Items[lastobji].SubItems[12].Text = BitConverter.ToString(m.OBJI.Items[lastobji].Setting1).Replace("-", "");
            listView1.Items[lastobji].SubItems[13].Text = BitConverter.ToString(m.OBJI.Items[lastobji].Setting2).Replace("-", "");
            listView1.Items[lastobji].SubItems[14].Text = BitConverter.ToString(m.OBJI.Items[lastobji].Setting3).Replace("-", "");
            listView1.Items[lastobji].SubItems[15].Text = BitConverter.ToString(m.OBJI.Items[lastobji].Setting4).Replace("-", "");
            listView1.Items[lastobji].SubItems[16].Text = m.OBJI.Items[lastobji].TT.ToString();
            // Only the position and the Y rotation reach the map marker; X and Z rotation and the
            // scale stay in the model alone.
            nkmEditorControl1.OBJI[lastobji].X = m.OBJI.Items[lastobji].TransX;
            nkmEditorControl1.OBJI[lastobji].Y = m.OBJI.Items[lastobji].TransY;
            nkmEditorControl1.OBJI[lastobji].Z = m.OBJI.Items[lastobji].TransZ;
            nkmEditorControl1.OBJI[lastobji].Angle = m.OBJI.Items[lastobji].RotY;
            // The marker bitmap is looked up by resource name: "OBJ_" plus the ObjectID hex, and
            // when the ID bytes are 0x6D then 0x00 also "_" plus Setting1 read by
            // BitConverter.ToInt32 in the machine's byte order. For ObjectID 6D 00 and Setting1 01
            // 00 00 00 on a little-endian machine the name is "OBJ_6D00_1", so changing the ID or
            // that setting can swap the image.
            if (Resources.ResourceManager.GetObject("OBJ_" +
                                       BitConverter.ToString(m.OBJI.Items[lastobji].ObjectID).Replace("-", "") +
                                       ((m.OBJI.Items[lastobji].ObjectID[0] == 0x6D && m.OBJI.Items[lastobji].ObjectID[1] == 0x00)
                                        ? "_" + BitConverter.ToInt32(m.OBJI.Items[lastobji].Setting1, 0)
                                        : "")) != null)
            {
                nkmEditorControl1.OBJI[lastobji].MarkerImage =
                    (Bitmap)
                    Resources.ResourceManager.GetObject("OBJ_" +
                                             BitConverter.ToString(m.OBJI.Items[lastobji].ObjectID).Replace("-", "") + ((m.OBJI.Items[lastobji].ObjectID[0] == 0x6D && m.OBJI.Items[lastobji].ObjectID[1] == 0x00)
                                        ? "_" + BitConverter.ToInt32(m.OBJI.Items[lastobji].Setting1, 0)
                                        : ""));
            }
            else
            {
                // With no resource of that name the marker's image is cleared, so it does not keep
                // the bitmap of the previous ID.
                nkmEditorControl1.OBJI[lastobji].MarkerImage = null;
            }
        }

        /// <summary>
        /// New paths are built by AddItem with ItemType.PATH; the other add buttons here do the
        /// same with their own section's ItemType.
        /// </summary>
        private void toolStripButton11_Click(object sender, EventArgs e)
        {
            AddItem(ItemType.PATH);
        }

        /// <summary>
        /// Removes the selected path from the model and its row; paths have no map markers here, so
        /// only two lists are kept in step. The row goes last so SelectedIndices[0] still names the
        /// same index for the model removal.
        /// </summary>
        private void toolStripButton12_Click(object sender, EventArgs e)
        {
            if (listView2.SelectedIndices.Count != 0)
            {
                m.PATH.Items.RemoveAt(listView2.SelectedIndices[0]);
                listView2.Items.RemoveAt(listView2.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Same pattern as listView1_SelectedIndexChanged for paths: a PATHObject copy goes to
        /// propertyGrid2 and lastpath holds its index, or -1 with the delete button disabled. The
        /// model field NrPoit appears in the grid as NrPoints.
        /// </summary>
        private void listView2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView2.SelectedIndices.Count == 0)
            {
                toolStripButton12.Enabled = false;
                propertyGrid2.SelectedObject = null;
                lastpath = -1;
            }
            else
            {
                toolStripButton12.Enabled = true;
                var PATHObject = new PATHObject();
                PATHObject.Index = m.PATH.Items[listView2.SelectedIndices[0]].Index;
                PATHObject.Loop = m.PATH.Items[listView2.SelectedIndices[0]].Loop;
                PATHObject.NrPoints = m.PATH.Items[listView2.SelectedIndices[0]].NrPoit;
                propertyGrid2.SelectedObject = PATHObject;
                lastpath = listView2.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Stores Index, Loop and the point count back into m.PATH at lastpath and rewrites row
        /// columns 1 to 3; no map state is touched.
        /// </summary>
        private void propertyGrid2_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastpath == -1)
                return;

            m.PATH.Items[lastpath].Index = ((PATHObject) propertyGrid2.SelectedObject).Index;
            m.PATH.Items[lastpath].Loop = ((PATHObject) propertyGrid2.SelectedObject).Loop;
            m.PATH.Items[lastpath].NrPoit = ((PATHObject) propertyGrid2.SelectedObject).NrPoints;
            listView2.Items[lastpath].SubItems[1].Text = m.PATH.Items[lastpath].Index.ToString();
            listView2.Items[lastpath].SubItems[2].Text = m.PATH.Items[lastpath].Loop.ToString();
            listView2.Items[lastpath].SubItems[3].Text = m.PATH.Items[lastpath].NrPoit.ToString();
        }

        /// <summary>
        /// Moves the selected point up one place; index 0 is excluded since nothing is above it.
        /// The model and marker lists are reordered while the row selection still names the old
        /// index; the row is captured and its index saved in i before it is removed, because
        /// removing it drops it from the selection. For a selection at 3, each list takes the entry
        /// out at 3 and reinserts it at 2.
        /// </summary>
        private void toolStripButton17_Click(object sender, EventArgs e)
        {
            if (listView3.SelectedIndices.Count != 0 && listView3.SelectedItems[0].Index != 0)
            {
                var poit = m.POIT.Items[listView3.SelectedIndices[0]];
                m.POIT.Items.RemoveAt(listView3.SelectedIndices[0]);
                m.POIT.Items.Insert(listView3.SelectedIndices[0] - 1, poit);
                var poit1 = nkmEditorControl1.POIT[listView3.SelectedIndices[0]];
                nkmEditorControl1.POIT.RemoveAt(listView3.SelectedIndices[0]);
                nkmEditorControl1.POIT.Insert(listView3.SelectedIndices[0] - 1, poit1);
                ListViewItem item = listView3.SelectedItems[0];
                int i = listView3.SelectedIndices[0];
                listView3.Items.RemoveAt(listView3.SelectedIndices[0]);
                listView3.Items.Insert(i - 1, item);
            }
        }

        /// <summary>
        /// Moves the selected point down one place; the last row is excluded. After the removal at
        /// i the list is one shorter, so inserting at i + 1 puts the entry just past its old
        /// neighbour: with five points and point 2 selected, it ends at index 3 in the model, the
        /// markers and the rows.
        /// </summary>
        private void toolStripButton18_Click(object sender, EventArgs e)
        {
            if (listView3.SelectedIndices.Count != 0 &&
                listView3.SelectedItems[0].Index != listView3.Items.Count - 1)
            {
                var poit = m.POIT.Items[listView3.SelectedIndices[0]];
                m.POIT.Items.RemoveAt(listView3.SelectedIndices[0]);
                m.POIT.Items.Insert(listView3.SelectedIndices[0] + 1, poit);
                var poit1 = nkmEditorControl1.POIT[listView3.SelectedIndices[0]];
                nkmEditorControl1.POIT.RemoveAt(listView3.SelectedIndices[0]);
                nkmEditorControl1.POIT.Insert(listView3.SelectedIndices[0] + 1, poit1);
                ListViewItem item = listView3.SelectedItems[0];
                int i = listView3.SelectedIndices[0];
                listView3.Items.RemoveAt(listView3.SelectedIndices[0]);
                listView3.Items.Insert(i + 1, item);
            }
        }

        private void toolStripButton14_Click(object sender, EventArgs e)
        {
            AddItem(ItemType.POIT);
        }

        /// <summary>
        /// Deletes the selected point from the markers, the model and the rows, in that order; the
        /// row goes last so the selection index stays valid for the first two removals.
        /// </summary>
        private void toolStripButton15_Click(object sender, EventArgs e)
        {
            if (listView3.SelectedIndices.Count != 0)
            {
                nkmEditorControl1.POIT.RemoveAt(listView3.SelectedIndices[0]);
                m.POIT.Items.RemoveAt(listView3.SelectedIndices[0]);
                listView3.Items.RemoveAt(listView3.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Enables delete, move up and move down together while a point is selected and hands a
        /// POITObject copy to propertyGrid3; lastpoit is -1 when nothing is selected.
        /// </summary>
        private void listView3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView3.SelectedIndices.Count == 0)
            {
                toolStripButton15.Enabled = false;
                toolStripButton17.Enabled = false;
                toolStripButton18.Enabled = false;
                propertyGrid3.SelectedObject = null;
                lastpoit = -1;
            }
            else
            {
                toolStripButton15.Enabled = true;
                toolStripButton17.Enabled = true;
                toolStripButton18.Enabled = true;
                var POITObject = new POITObject();
                POITObject.X = m.POIT.Items[listView3.SelectedIndices[0]].X;
                POITObject.Y = m.POIT.Items[listView3.SelectedIndices[0]].Y;
                POITObject.Z = m.POIT.Items[listView3.SelectedIndices[0]].Z;
                POITObject.Duration = m.POIT.Items[listView3.SelectedIndices[0]].Duration;
                // The Setting1 bytes are read as one hex number in array order, so bytes 00 00 12
                // AB give 0x12AB; the write-back formats Unknown1 with {0:x8} for stringtobyte.
                POITObject.Unknown1 = uint.Parse(BitConverter.ToString(m.POIT.Items[listView3.SelectedIndices[0]].Setting1).Replace("-", ""), NumberStyles.HexNumber);
                POITObject.Nr = m.POIT.Items[listView3.SelectedIndices[0]].Nr;
                propertyGrid3.SelectedObject = POITObject;
                lastpoit = listView3.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Writes the POITObject back at lastpoit, refreshes row columns 1 to 6 (Nr in column 4,
        /// Duration in 5, Setting1 hex in 6) and moves the marker; only X, Y and Z reach the
        /// marker.
        /// </summary>
        private void propertyGrid3_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastpoit == -1)
                return;

            m.POIT.Items[lastpoit].X = ((POITObject) propertyGrid3.SelectedObject).X;
            m.POIT.Items[lastpoit].Y = ((POITObject) propertyGrid3.SelectedObject).Y;
            m.POIT.Items[lastpoit].Z = ((POITObject) propertyGrid3.SelectedObject).Z;
            m.POIT.Items[lastpoit].Duration = ((POITObject) propertyGrid3.SelectedObject).Duration;
            m.POIT.Items[lastpoit].Setting1 = stringtobyte(string.Format("{0:x8}", ((POITObject) propertyGrid3.SelectedObject).Unknown1));
            m.POIT.Items[lastpoit].Nr = ((POITObject) propertyGrid3.SelectedObject).Nr;
            listView3.Items[lastpoit].SubItems[1].Text = m.POIT.Items[lastpoit].X.ToString();
            listView3.Items[lastpoit].SubItems[2].Text = m.POIT.Items[lastpoit].Y.ToString();
            listView3.Items[lastpoit].SubItems[3].Text = m.POIT.Items[lastpoit].Z.ToString();
            listView3.Items[lastpoit].SubItems[4].Text = m.POIT.Items[lastpoit].Nr.ToString();
            listView3.Items[lastpoit].SubItems[5].Text = m.POIT.Items[lastpoit].Duration.ToString();
            listView3.Items[lastpoit].SubItems[6].Text = BitConverter.ToString(m.POIT.Items[lastpoit].Setting1).Replace("-", "");
            nkmEditorControl1.POIT[lastpoit].X = m.POIT.Items[lastpoit].X;
            nkmEditorControl1.POIT[lastpoit].Y = m.POIT.Items[lastpoit].Y;
            nkmEditorControl1.POIT[lastpoit].Z = m.POIT.Items[lastpoit].Z;
        }

        /// <summary>
        /// KTPS selection enables its delete button and button 44, and copies position, rotation
        /// and Index into a KTPSObject for propertyGrid5, with lastktps holding the index or -1.
        /// </summary>
        private void listView5_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView5.SelectedIndices.Count == 0)
            {
                toolStripButton5.Enabled = false;
                toolStripButton44.Enabled = false;
                propertyGrid5.SelectedObject = null;
                lastktps = -1;
            }
            else
            {
                toolStripButton5.Enabled = true;
                toolStripButton44.Enabled = true;
                var KTPSObject = new KTPSObject();
                KTPSObject.X = m.KTPS.Items[listView5.SelectedIndices[0]].TransX;
                KTPSObject.Y = m.KTPS.Items[listView5.SelectedIndices[0]].TransY;
                KTPSObject.Z = m.KTPS.Items[listView5.SelectedIndices[0]].TransZ;
                KTPSObject.Xrot = m.KTPS.Items[listView5.SelectedIndices[0]].RotateX;
                KTPSObject.Yrot = m.KTPS.Items[listView5.SelectedIndices[0]].RotateY;
                KTPSObject.Zrot = m.KTPS.Items[listView5.SelectedIndices[0]].RotateZ;
                KTPSObject.Index = m.KTPS.Items[listView5.SelectedIndices[0]].Index;
                propertyGrid5.SelectedObject = KTPSObject;
                lastktps = listView5.SelectedIndices[0];
            }
        }

        private void toolStripButton4_Click_1(object sender, EventArgs e)
        {
            AddItem(ItemType.KTPS);
        }

        /// <summary>
        /// Removes the selected KTPS entry from the model, the markers and the rows, with the row
        /// last so SelectedIndices[0] keeps pointing at the removed index.
        /// </summary>
        private void toolStripButton5_Click_1(object sender, EventArgs e)
        {
            if (listView5.SelectedIndices.Count != 0)
            {
                m.KTPS.Items.RemoveAt(listView5.SelectedIndices[0]);
                nkmEditorControl1.KTPS.RemoveAt(listView5.SelectedIndices[0]);
                listView5.Items.RemoveAt(listView5.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Writes the KTPSObject back at lastktps and updates the row and the marker. Row columns 1
        /// to 6 and 8 are rewritten while column 7 is left as it is; the marker takes the position
        /// and uses RotateY as its angle.
        /// </summary>
        private void propertyGrid5_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastktps == -1)
                return;

            m.KTPS.Items[lastktps].TransX = ((KTPSObject) propertyGrid5.SelectedObject).X;
            m.KTPS.Items[lastktps].TransY = ((KTPSObject) propertyGrid5.SelectedObject).Y;
            m.KTPS.Items[lastktps].TransZ = ((KTPSObject) propertyGrid5.SelectedObject).Z;
            m.KTPS.Items[lastktps].RotateX = ((KTPSObject) propertyGrid5.SelectedObject).Xrot;
            m.KTPS.Items[lastktps].RotateY = ((KTPSObject) propertyGrid5.SelectedObject).Yrot;
            m.KTPS.Items[lastktps].RotateZ = ((KTPSObject) propertyGrid5.SelectedObject).Zrot;
            m.KTPS.Items[lastktps].Index = ((KTPSObject) propertyGrid5.SelectedObject).Index;
            listView5.Items[lastktps].SubItems[1].Text = m.KTPS.Items[lastktps].TransX.ToString();
            listView5.Items[lastktps].SubItems[2].Text = m.KTPS.Items[lastktps].TransY.ToString();
            listView5.Items[lastktps].SubItems[3].Text = m.KTPS.Items[lastktps].TransZ.ToString();
            listView5.Items[lastktps].SubItems[4].Text = m.KTPS.Items[lastktps].RotateX.ToString();
            listView5.Items[lastktps].SubItems[5].Text = m.KTPS.Items[lastktps].RotateY.ToString();
            listView5.Items[lastktps].SubItems[6].Text = m.KTPS.Items[lastktps].RotateZ.ToString();
            listView5.Items[lastktps].SubItems[8].Text = m.KTPS.Items[lastktps].Index.ToString();
            nkmEditorControl1.KTPS[lastktps].X = m.KTPS.Items[lastktps].TransX;
            nkmEditorControl1.KTPS[lastktps].Y = m.KTPS.Items[lastktps].TransY;
            nkmEditorControl1.KTPS[lastktps].Z = m.KTPS.Items[lastktps].TransZ;
            nkmEditorControl1.KTPS[lastktps].Angle = m.KTPS.Items[lastktps].RotateY;
        }

        /// <summary>
        /// KTPC selection works like the KTPS one but with its own KTPCObject, which adds Settings
        /// taken from the Padding bytes.
        /// </summary>
        private void listView8_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView8.SelectedIndices.Count == 0)
            {
                toolStripButton25.Enabled = false;
                propertyGrid8.SelectedObject = null;
                lastktpc = -1;
            }
            else
            {
                toolStripButton25.Enabled = true;
                var KTPCObject = new KTPCObject();
                KTPCObject.X = m.KTPC.Items[listView8.SelectedIndices[0]].TransX;
                KTPCObject.Y = m.KTPC.Items[listView8.SelectedIndices[0]].TransY;
                KTPCObject.Z = m.KTPC.Items[listView8.SelectedIndices[0]].TransZ;
                KTPCObject.Xrot = m.KTPC.Items[listView8.SelectedIndices[0]].RotateX;
                KTPCObject.Yrot = m.KTPC.Items[listView8.SelectedIndices[0]].RotateY;
                KTPCObject.Zrot = m.KTPC.Items[listView8.SelectedIndices[0]].RotateZ;
                KTPCObject.Index = m.KTPC.Items[listView8.SelectedIndices[0]].Index;
                // Padding is parsed as one hex number in byte order, so bytes 01 02 give 0x0102 =
                // 258; ushort.Parse throws if that number is above 0xFFFF.
                KTPCObject.Settings =
                    ushort.Parse(BitConverter.ToString(m.KTPC.Items[listView8.SelectedIndices[0]].Padding).Replace("-", ""),
                        NumberStyles.HexNumber);
                propertyGrid8.SelectedObject = KTPCObject;
                lastktpc = listView8.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Deletes the selected KTPC entry from the markers, the model and the rows; the row is
        /// removed last to keep the selection index valid.
        /// </summary>
        private void toolStripButton25_Click(object sender, EventArgs e)
        {
            if (listView8.SelectedIndices.Count != 0)
            {
                nkmEditorControl1.KTPC.RemoveAt(listView8.SelectedIndices[0]);
                m.KTPC.Items.RemoveAt(listView8.SelectedIndices[0]);
                listView8.Items.RemoveAt(listView8.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Writes the KTPCObject back at lastktpc, with Settings returning to Padding as four-digit
        /// hex (258 becomes "0102"), and refreshes row columns 1 to 8. The marker gets only X, Y
        /// and Z, no angle.
        /// </summary>
        private void propertyGrid8_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastktpc == -1)
                return;

            m.KTPC.Items[lastktpc].TransX = ((KTPCObject) propertyGrid8.SelectedObject).X;
            m.KTPC.Items[lastktpc].TransY = ((KTPCObject) propertyGrid8.SelectedObject).Y;
            m.KTPC.Items[lastktpc].TransZ = ((KTPCObject) propertyGrid8.SelectedObject).Z;
            m.KTPC.Items[lastktpc].RotateX = ((KTPCObject) propertyGrid8.SelectedObject).Xrot;
            m.KTPC.Items[lastktpc].RotateY = ((KTPCObject) propertyGrid8.SelectedObject).Yrot;
            m.KTPC.Items[lastktpc].RotateZ = ((KTPCObject) propertyGrid8.SelectedObject).Zrot;
            m.KTPC.Items[lastktpc].Padding = stringtobyte(string.Format("{0:x4}", ((KTPCObject) propertyGrid8.SelectedObject).Settings));
            m.KTPC.Items[lastktpc].Index = ((KTPCObject) propertyGrid8.SelectedObject).Index;
            listView8.Items[lastktpc].SubItems[1].Text = m.KTPC.Items[lastktpc].TransX.ToString();
            listView8.Items[lastktpc].SubItems[2].Text = m.KTPC.Items[lastktpc].TransY.ToString();
            listView8.Items[lastktpc].SubItems[3].Text = m.KTPC.Items[lastktpc].TransZ.ToString();
            listView8.Items[lastktpc].SubItems[4].Text = m.KTPC.Items[lastktpc].RotateX.ToString();
            listView8.Items[lastktpc].SubItems[5].Text = m.KTPC.Items[lastktpc].RotateY.ToString();
            listView8.Items[lastktpc].SubItems[6].Text = m.KTPC.Items[lastktpc].RotateZ.ToString();
            listView8.Items[lastktpc].SubItems[7].Text = BitConverter.ToString(m.KTPC.Items[lastktpc].Padding).Replace("-", "");
            listView8.Items[lastktpc].SubItems[8].Text = m.KTPC.Items[lastktpc].Index.ToString();
            nkmEditorControl1.KTPC[lastktpc].X = m.KTPC.Items[lastktpc].TransX;
            nkmEditorControl1.KTPC[lastktpc].Y = m.KTPC.Items[lastktpc].TransY;
            nkmEditorControl1.KTPC[lastktpc].Z = m.KTPC.Items[lastktpc].TransZ;
        }

        private void toolStripButton24_Click(object sender, EventArgs e)
        {
            AddItem(ItemType.KTPC);
        }

        /// <summary>
        /// KTPM entries are edited through a KTPSObject, filled with position, rotation and Index;
        /// lastktpm holds the index or -1.
        /// </summary>
        private void listView9_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView9.SelectedIndices.Count == 0)
            {
                toolStripButton27.Enabled = false;
                propertyGrid9.SelectedObject = null;
                lastktpm = -1;
            }
            else
            {
                toolStripButton27.Enabled = true;
                var KTPSObject = new KTPSObject();
                KTPSObject.X = m.KTPM.Items[listView9.SelectedIndices[0]].TransX;
                KTPSObject.Y = m.KTPM.Items[listView9.SelectedIndices[0]].TransY;
                KTPSObject.Z = m.KTPM.Items[listView9.SelectedIndices[0]].TransZ;
                KTPSObject.Xrot = m.KTPM.Items[listView9.SelectedIndices[0]].RotateX;
                KTPSObject.Yrot = m.KTPM.Items[listView9.SelectedIndices[0]].RotateY;
                KTPSObject.Zrot = m.KTPM.Items[listView9.SelectedIndices[0]].RotateZ;
                KTPSObject.Index = m.KTPM.Items[listView9.SelectedIndices[0]].Index;
                propertyGrid9.SelectedObject = KTPSObject;
                lastktpm = listView9.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Deletes the selected KTPM entry from the model, the markers and the rows; the row goes
        /// last so SelectedIndices[0] stays the same for the first two calls.
        /// </summary>
        private void toolStripButton27_Click(object sender, EventArgs e)
        {
            if (listView9.SelectedIndices.Count != 0)
            {
                m.KTPM.Items.RemoveAt(listView9.SelectedIndices[0]);
                nkmEditorControl1.KTPM.RemoveAt(listView9.SelectedIndices[0]);
                listView9.Items.RemoveAt(listView9.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Writes the KTPSObject back into m.KTPM at lastktpm; like the KTPS handler it leaves row
        /// column 7 alone, and unlike it the marker gets no angle.
        /// </summary>
        private void propertyGrid9_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastktpm == -1)
                return;

            m.KTPM.Items[lastktpm].TransX = ((KTPSObject) propertyGrid9.SelectedObject).X;
            m.KTPM.Items[lastktpm].TransY = ((KTPSObject) propertyGrid9.SelectedObject).Y;
            m.KTPM.Items[lastktpm].TransZ = ((KTPSObject) propertyGrid9.SelectedObject).Z;
            m.KTPM.Items[lastktpm].RotateX = ((KTPSObject) propertyGrid9.SelectedObject).Xrot;
            m.KTPM.Items[lastktpm].RotateY = ((KTPSObject) propertyGrid9.SelectedObject).Yrot;
            m.KTPM.Items[lastktpm].RotateZ = ((KTPSObject) propertyGrid9.SelectedObject).Zrot;
            m.KTPM.Items[lastktpm].Index = ((KTPSObject) propertyGrid9.SelectedObject).Index;
            listView9.Items[lastktpm].SubItems[1].Text = m.KTPM.Items[lastktpm].TransX.ToString();
            listView9.Items[lastktpm].SubItems[2].Text = m.KTPM.Items[lastktpm].TransY.ToString();
            listView9.Items[lastktpm].SubItems[3].Text = m.KTPM.Items[lastktpm].TransZ.ToString();
            listView9.Items[lastktpm].SubItems[4].Text = m.KTPM.Items[lastktpm].RotateX.ToString();
            listView9.Items[lastktpm].SubItems[5].Text = m.KTPM.Items[lastktpm].RotateY.ToString();
            listView9.Items[lastktpm].SubItems[6].Text = m.KTPM.Items[lastktpm].RotateZ.ToString();
            listView9.Items[lastktpm].SubItems[8].Text = m.KTPM.Items[lastktpm].Index.ToString();
            nkmEditorControl1.KTPM[lastktpm].X = m.KTPM.Items[lastktpm].TransX;
            nkmEditorControl1.KTPM[lastktpm].Y = m.KTPM.Items[lastktpm].TransY;
            nkmEditorControl1.KTPM[lastktpm].Z = m.KTPM.Items[lastktpm].TransZ;
        }

        private void toolStripButton26_Click(object sender, EventArgs e)
        {
            AddItem(ItemType.KTPM);
        }

        /// <summary>
        /// KTP2 selection also uses a KTPSObject; lastktp2 records the index for its grid handler,
        /// or -1 when nothing is selected.
        /// </summary>
        private void listView7_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView7.SelectedIndices.Count == 0)
            {
                toolStripButton23.Enabled = false;
                propertyGrid7.SelectedObject = null;
                lastktp2 = -1;
            }
            else
            {
                toolStripButton23.Enabled = true;
                var KTPSObject = new KTPSObject();
                KTPSObject.X = m.KTP2.Items[listView7.SelectedIndices[0]].TransX;
                KTPSObject.Y = m.KTP2.Items[listView7.SelectedIndices[0]].TransY;
                KTPSObject.Z = m.KTP2.Items[listView7.SelectedIndices[0]].TransZ;
                KTPSObject.Xrot = m.KTP2.Items[listView7.SelectedIndices[0]].RotateX;
                KTPSObject.Yrot = m.KTP2.Items[listView7.SelectedIndices[0]].RotateY;
                KTPSObject.Zrot = m.KTP2.Items[listView7.SelectedIndices[0]].RotateZ;
                KTPSObject.Index = m.KTP2.Items[listView7.SelectedIndices[0]].Index;
                propertyGrid7.SelectedObject = KTPSObject;
                lastktp2 = listView7.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Deletes the selected KTP2 entry from the markers, the model and the rows, removing the
        /// row last so the selection index stays valid.
        /// </summary>
        private void toolStripButton23_Click_1(object sender, EventArgs e)
        {
            if (listView7.SelectedIndices.Count != 0)
            {
                nkmEditorControl1.KTP2.RemoveAt(listView7.SelectedIndices[0]);
                m.KTP2.Items.RemoveAt(listView7.SelectedIndices[0]);
                listView7.Items.RemoveAt(listView7.SelectedIndices[0]);
            }
        }
    }
}
