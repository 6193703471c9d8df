/*
 * Edits the item-point, item-path, enemy-point, enemy-path, MEPO, MEPA and AREA lists of the
 * loaded course data `m` through paired list views and property grids. Each list uses the same
 * cycle. A toolbar button adds an entry through AddItem, and another button deletes the selected
 * row. Selecting a row copies that entry into a proxy object shown in a property grid and
 * remembers its index in a `last…` field. When the grid's selected item changes, the proxy is
 * copied back into the model and the row's text is refreshed. For point lists, the new coordinates
 * are also pushed to nkmEditorControl1.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    public partial class nkm : Form
    {
        /// <summary>
        /// Deletes the selected IPOI entry from the model, from the editor control's IPOI
        /// collection and from listView12. Together these keep the three sequences aligned by
        /// index.
        /// </summary>
        private void toolStripButton31_Click(object sender, EventArgs e)
        {
            // With no selection there is nothing to remove, so the click does nothing. Only the
            // first selected index is used, even if several rows are selected.
            if (listView12.SelectedIndices.Count != 0)
            {
                // The list view row is removed last. SelectedIndices[0] is read once per removal,
                // so removing the row first could shift or clear the selection before the model
                // and control entries are removed.
                m.IPOI.Items.RemoveAt(listView12.SelectedIndices[0]);
                nkmEditorControl1.IPOI.RemoveAt(listView12.SelectedIndices[0]);
                listView12.Items.RemoveAt(listView12.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Builds an IPOIObject proxy for the selected entry and shows it in propertyGrid12. The
        /// delete button is enabled only while a row is selected.
        /// </summary>
        private void listView12_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView12.SelectedIndices.Count == 0)
            {
                toolStripButton31.Enabled = false;
                // Setting -1 is the sentinel that stops propertyGrid12_SelectedGridItemChanged
                // from writing an empty grid back into the model.
                lastipoi = -1;
                propertyGrid12.SelectedObject = null;
            }
            else
            {
                toolStripButton31.Enabled = true;
                // Each Setting byte array is turned into hex text in array order with the dashes
                // removed, then parsed as a hexadecimal UInt32. The first byte is therefore the
                // most significant. For example, {0x01,0x02,0x03,0x04} gives "01020304", which is
                // 16909060. An array whose hex value exceeds 0xFFFFFFFF makes UInt32.Parse throw
                // OverflowException.
                IPOIObject o = new IPOIObject
                {
                    X = m.IPOI.Items[listView12.SelectedIndices[0]].X,
                    Y = m.IPOI.Items[listView12.SelectedIndices[0]].Y,
                    Z = m.IPOI.Items[listView12.SelectedIndices[0]].Z,
                    Unknown1 = UInt32.Parse(BitConverter.ToString(m.IPOI.Items[listView12.SelectedIndices[0]].Setting1).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown2 = UInt32.Parse(BitConverter.ToString(m.IPOI.Items[listView12.SelectedIndices[0]].Setting2).Replace("-", ""), System.Globalization.NumberStyles.HexNumber)
                };
                propertyGrid12.SelectedObject = o;
                // The index is stored only after the grid has its object. The write-back handler
                // relies on lastipoi and the grid's object describing the same entry.
                lastipoi = listView12.SelectedIndices[0];
            }
        }

        /// <summary>
        /// PropertyGrid raises this event when its selected row changes, so edits are committed as
        /// the user moves between rows rather than on every keystroke. All fields of the proxy are
        /// copied back each time, not only the one that changed.
        /// </summary>
        private void propertyGrid12_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Skips the write-back while no IPOI row is selected, because SelectedObject is then
            // null and the `as` casts would yield null.
            if (!(lastipoi == -1))
            {
                m.IPOI.Items[lastipoi].X = (propertyGrid12.SelectedObject as IPOIObject).X;
                m.IPOI.Items[lastipoi].Y = (propertyGrid12.SelectedObject as IPOIObject).Y;
                m.IPOI.Items[lastipoi].Z = (propertyGrid12.SelectedObject as IPOIObject).Z;
                // The UInt32 is formatted as exactly eight lowercase, zero-padded hex digits
                // before stringtobyte is called. For example, 258 becomes "00000102", the reverse
                // of the hex parse done on selection.
                m.IPOI.Items[lastipoi].Setting1 = stringtobyte(String.Format("{0:x8}", (propertyGrid12.SelectedObject as IPOIObject).Unknown1));
                m.IPOI.Items[lastipoi].Setting2 = stringtobyte(String.Format("{0:x8}", (propertyGrid12.SelectedObject as IPOIObject).Unknown2));
                // The row text is rebuilt from the model after the write rather than from the
                // grid. The list view therefore shows whatever the model actually holds.
                listView12.Items[lastipoi].SubItems[1].Text = m.IPOI.Items[lastipoi].X.ToString();
                listView12.Items[lastipoi].SubItems[2].Text = m.IPOI.Items[lastipoi].Y.ToString();
                listView12.Items[lastipoi].SubItems[3].Text = m.IPOI.Items[lastipoi].Z.ToString();
                // BitConverter produces uppercase hex, so a value entered as 258 is shown as
                // "00000102", and letters such as "0A" appear in uppercase.
                listView12.Items[lastipoi].SubItems[4].Text = BitConverter.ToString(m.IPOI.Items[lastipoi].Setting1).Replace("-", "");
                listView12.Items[lastipoi].SubItems[5].Text = BitConverter.ToString(m.IPOI.Items[lastipoi].Setting2).Replace("-", "");
                // Only the coordinates are copied to the editor control. The two settings live
                // only in the model and the list view.
                nkmEditorControl1.IPOI[lastipoi].X = m.IPOI.Items[lastipoi].X;
                nkmEditorControl1.IPOI[lastipoi].Y = m.IPOI.Items[lastipoi].Y;
                nkmEditorControl1.IPOI[lastipoi].Z = m.IPOI.Items[lastipoi].Z;
            }
        }

        /// <summary>
        /// Adds a new item-path entry. AddItem is given the IPAT type and handles the model and the
        /// list view.
        /// </summary>
        private void toolStripButton32_Click(object sender, System.EventArgs e)
        {
            AddItem(ItemType.IPAT);
        }

        /// <summary>
        /// Deletes the selected IPAT entry from the model and from listView13. The editor control
        /// is not touched for this list. The row is again removed last, so the same index serves
        /// both removals.
        /// </summary>
        private void toolStripButton33_Click(object sender, EventArgs e)
        {
            if (listView13.SelectedIndices.Count != 0)
            {
                m.IPAT.Items.RemoveAt(listView13.SelectedIndices[0]);
                listView13.Items.RemoveAt(listView13.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Shows the selected IPAT entry in propertyGrid13, or clears the grid and sets lastipat to
        /// -1 when nothing is selected.
        /// </summary>
        private void listView13_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView13.SelectedIndices.Count == 0)
            {
                toolStripButton33.Enabled = false;
                lastipat = -1;
                propertyGrid13.SelectedObject = null;
            }
            else
            {
                toolStripButton33.Enabled = true;
                // Unlike the point lists, the path fields and Setting1 are copied across as they
                // are, with no hex-string conversion.
                IPATObject o = new IPATObject
                {
                    Start = m.IPAT.Items[listView13.SelectedIndices[0]].Start,
                    Length = m.IPAT.Items[listView13.SelectedIndices[0]].Length,
                    GT1 = m.IPAT.Items[listView13.SelectedIndices[0]].GoesTo1,
                    GT2 = m.IPAT.Items[listView13.SelectedIndices[0]].GoesTo2,
                    GT3 = m.IPAT.Items[listView13.SelectedIndices[0]].GoesTo3,
                    CF1 = m.IPAT.Items[listView13.SelectedIndices[0]].ComesFrom1,
                    CF2 = m.IPAT.Items[listView13.SelectedIndices[0]].ComesFrom2,
                    CF3 = m.IPAT.Items[listView13.SelectedIndices[0]].ComesFrom3,
                    Unknown1 = m.IPAT.Items[listView13.SelectedIndices[0]].Setting1
                };
                // The grid is set before lastipat is updated, matching the order used by the other
                // lists in this class.
                propertyGrid13.SelectedObject = o;
                lastipat = listView13.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Copies the IPATObject proxy back into the IPAT entry at lastipat and rewrites all nine
        /// text columns of its row. Nothing is sent to nkmEditorControl1 for paths.
        /// </summary>
        private void propertyGrid13_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // A value of -1 means no path row is selected and the grid holds no IPATObject, so
            // nothing is written.
            if (!(lastipat == -1))
            {
                // The proxy's short names map as follows: GT1–GT3 to GoesTo1–3, CF1–CF3 to
                // ComesFrom1–3, and Unknown1 to Setting1.
                m.IPAT.Items[lastipat].Start = (propertyGrid13.SelectedObject as IPATObject).Start;
                m.IPAT.Items[lastipat].Length = (propertyGrid13.SelectedObject as IPATObject).Length;
                m.IPAT.Items[lastipat].GoesTo1 = (propertyGrid13.SelectedObject as IPATObject).GT1;
                m.IPAT.Items[lastipat].GoesTo2 = (propertyGrid13.SelectedObject as IPATObject).GT2;
                m.IPAT.Items[lastipat].GoesTo3 = (propertyGrid13.SelectedObject as IPATObject).GT3;
                m.IPAT.Items[lastipat].ComesFrom1 = (propertyGrid13.SelectedObject as IPATObject).CF1;
                m.IPAT.Items[lastipat].ComesFrom2 = (propertyGrid13.SelectedObject as IPATObject).CF2;
                m.IPAT.Items[lastipat].ComesFrom3 = (propertyGrid13.SelectedObject as IPATObject).CF3;
                m.IPAT.Items[lastipat].Setting1 = (propertyGrid13.SelectedObject as IPATObject).Unknown1;
                // Subitem columns 1 to 9 follow the field order Start, Length, GoesTo1–3,
                // ComesFrom1–3, Setting1, each shown with its default ToString.
                listView13.Items[lastipat].SubItems[1].Text = m.IPAT.Items[lastipat].Start.ToString();
                listView13.Items[lastipat].SubItems[2].Text = m.IPAT.Items[lastipat].Length.ToString();
                listView13.Items[lastipat].SubItems[3].Text = m.IPAT.Items[lastipat].GoesTo1.ToString();
                listView13.Items[lastipat].SubItems[4].Text = m.IPAT.Items[lastipat].GoesTo2.ToString();
                listView13.Items[lastipat].SubItems[5].Text = m.IPAT.Items[lastipat].GoesTo3.ToString();
                listView13.Items[lastipat].SubItems[6].Text = m.IPAT.Items[lastipat].ComesFrom1.ToString();
                listView13.Items[lastipat].SubItems[7].Text = m.IPAT.Items[lastipat].ComesFrom2.ToString();
                listView13.Items[lastipat].SubItems[8].Text = m.IPAT.Items[lastipat].ComesFrom3.ToString();
                listView13.Items[lastipat].SubItems[9].Text = m.IPAT.Items[lastipat].Setting1.ToString();
            }
        }

        /// <summary>
        /// Adds a new enemy-point entry through AddItem with the EPOI type.
        /// </summary>
        private void toolStripButton34_Click(object sender, System.EventArgs e)
        {
            AddItem(ItemType.EPOI);
        }

        /// <summary>
        /// Deletes the selected EPOI entry from the model, the editor control and listView14, in
        /// that order. The list view row goes last so the selected index stays valid for the first
        /// two removals.
        /// </summary>
        private void toolStripButton35_Click(object sender, EventArgs e)
        {
            if (listView14.SelectedIndices.Count != 0)
            {
                m.EPOI.Items.RemoveAt(listView14.SelectedIndices[0]);
                nkmEditorControl1.EPOI.RemoveAt(listView14.SelectedIndices[0]);
                listView14.Items.RemoveAt(listView14.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Shows the selected EPOI entry in propertyGrid14 as an EPOIObject, or clears the grid and
        /// sets lastepoi to -1 when nothing is selected.
        /// </summary>
        private void listView14_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView14.SelectedIndices.Count == 0)
            {
                toolStripButton35.Enabled = false;
                lastepoi = -1;
                propertyGrid14.SelectedObject = null;
            }
            else
            {
                toolStripButton35.Enabled = true;
                // Setting1 and Setting2 are decoded with the same hex-string parse as IPOI, with
                // the first byte the most significant. PointSize is copied directly.
                EPOIObject o = new EPOIObject
                {
                    X = m.EPOI.Items[listView14.SelectedIndices[0]].X,
                    Y = m.EPOI.Items[listView14.SelectedIndices[0]].Y,
                    Z = m.EPOI.Items[listView14.SelectedIndices[0]].Z,
                    Unknown1 = UInt32.Parse(BitConverter.ToString(m.EPOI.Items[listView14.SelectedIndices[0]].Setting1).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown2 = UInt32.Parse(BitConverter.ToString(m.EPOI.Items[listView14.SelectedIndices[0]].Setting2).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    PointSize = m.EPOI.Items[listView14.SelectedIndices[0]].PointSize
                };
                propertyGrid14.SelectedObject = o;
                lastepoi = listView14.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Copies the EPOIObject proxy back into the EPOI entry at lastepoi, refreshes columns 1 to
        /// 6 of its row and updates the editor control's matching point.
        /// </summary>
        private void propertyGrid14_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (!(lastepoi == -1))
            {
                m.EPOI.Items[lastepoi].X = (propertyGrid14.SelectedObject as EPOIObject).X;
                m.EPOI.Items[lastepoi].Y = (propertyGrid14.SelectedObject as EPOIObject).Y;
                m.EPOI.Items[lastepoi].Z = (propertyGrid14.SelectedObject as EPOIObject).Z;
                // Each UInt32 goes back through eight-digit lowercase hex into stringtobyte, the
                // inverse of the parse in listView14_SelectedIndexChanged.
                m.EPOI.Items[lastepoi].Setting1 = stringtobyte(String.Format("{0:x8}", (propertyGrid14.SelectedObject as EPOIObject).Unknown1));
                m.EPOI.Items[lastepoi].Setting2 = stringtobyte(String.Format("{0:x8}", (propertyGrid14.SelectedObject as EPOIObject).Unknown2));
                m.EPOI.Items[lastepoi].PointSize = (propertyGrid14.SelectedObject as EPOIObject).PointSize;
                listView14.Items[lastepoi].SubItems[1].Text = m.EPOI.Items[lastepoi].X.ToString();
                listView14.Items[lastepoi].SubItems[2].Text = m.EPOI.Items[lastepoi].Y.ToString();
                listView14.Items[lastepoi].SubItems[3].Text = m.EPOI.Items[lastepoi].Z.ToString();
                // Column 4 holds PointSize and columns 5 and 6 hold the two settings. This column
                // order differs from the IPOI list, where the settings sit in columns 4 and 5.
                listView14.Items[lastepoi].SubItems[4].Text = m.EPOI.Items[lastepoi].PointSize.ToString();
                listView14.Items[lastepoi].SubItems[5].Text = BitConverter.ToString(m.EPOI.Items[lastepoi].Setting1).Replace("-", "");
                listView14.Items[lastepoi].SubItems[6].Text = BitConverter.ToString(m.EPOI.Items[lastepoi].Setting2).Replace("-", "");
                nkmEditorControl1.EPOI[lastepoi].X = m.EPOI.Items[lastepoi].X;
                nkmEditorControl1.EPOI[lastepoi].Y = m.EPOI.Items[lastepoi].Y;
                nkmEditorControl1.EPOI[lastepoi].Z = m.EPOI.Items[lastepoi].Z;
                // The editor control receives half the stored size, while the model and list view
                // keep the full value. For example, a PointSize of 40 is stored as 40 but given to
                // the control as 20.
                nkmEditorControl1.EPOI[lastepoi].PointSize = m.EPOI.Items[lastepoi].PointSize / 2f;
            }
        }

        /// <summary>
        /// Adds a new enemy-path entry through AddItem with the EPAT type.
        /// </summary>
        private void toolStripButton36_Click(object sender, System.EventArgs e)
        {
            AddItem(ItemType.EPAT);
        }

        /// <summary>
        /// Deletes the selected EPAT entry from the model and listView15 only, with the row removed
        /// last. The editor control is not updated for this list.
        /// </summary>
        private void toolStripButton37_Click(object sender, EventArgs e)
        {
            if (listView15.SelectedIndices.Count != 0)
            {
                m.EPAT.Items.RemoveAt(listView15.SelectedIndices[0]);
                listView15.Items.RemoveAt(listView15.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Enemy paths reuse IPATObject as their grid proxy because they hold the same Start,
        /// Length, GoesTo, ComesFrom and Setting1 fields as item paths.
        /// </summary>
        private void listView15_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView15.SelectedIndices.Count == 0)
            {
                toolStripButton37.Enabled = false;
                lastepat = -1;
                propertyGrid15.SelectedObject = null;
            }
            else
            {
                toolStripButton37.Enabled = true;
                // The values are copied directly without hex conversion. This is the same mapping
                // as for IPAT, read from m.EPAT instead.
                IPATObject o = new IPATObject
                {
                    Start = m.EPAT.Items[listView15.SelectedIndices[0]].Start,
                    Length = m.EPAT.Items[listView15.SelectedIndices[0]].Length,
                    GT1 = m.EPAT.Items[listView15.SelectedIndices[0]].GoesTo1,
                    GT2 = m.EPAT.Items[listView15.SelectedIndices[0]].GoesTo2,
                    GT3 = m.EPAT.Items[listView15.SelectedIndices[0]].GoesTo3,
                    CF1 = m.EPAT.Items[listView15.SelectedIndices[0]].ComesFrom1,
                    CF2 = m.EPAT.Items[listView15.SelectedIndices[0]].ComesFrom2,
                    CF3 = m.EPAT.Items[listView15.SelectedIndices[0]].ComesFrom3,
                    Unknown1 = m.EPAT.Items[listView15.SelectedIndices[0]].Setting1
                };
                propertyGrid15.SelectedObject = o;
                lastepat = listView15.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Writes the IPATObject proxy back into the EPAT entry at lastepat and rewrites columns 1
        /// to 9 of listView15. The layout matches the item-path list.
        /// </summary>
        private void propertyGrid15_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (!(lastepat == -1))
            {
                // The `as IPATObject` cast matches the proxy type created in
                // listView15_SelectedIndexChanged. An EPAT-specific proxy there would need a
                // matching cast here.
                m.EPAT.Items[lastepat].Start = (propertyGrid15.SelectedObject as IPATObject).Start;
                m.EPAT.Items[lastepat].Length = (propertyGrid15.SelectedObject as IPATObject).Length;
                m.EPAT.Items[lastepat].GoesTo1 = (propertyGrid15.SelectedObject as IPATObject).GT1;
                m.EPAT.Items[lastepat].GoesTo2 = (propertyGrid15.SelectedObject as IPATObject).GT2;
                m.EPAT.Items[lastepat].GoesTo3 = (propertyGrid15.SelectedObject as IPATObject).GT3;
                m.EPAT.Items[lastepat].ComesFrom1 = (propertyGrid15.SelectedObject as IPATObject).CF1;
                m.EPAT.Items[lastepat].ComesFrom2 = (propertyGrid15.SelectedObject as IPATObject).CF2;
                m.EPAT.Items[lastepat].ComesFrom3 = (propertyGrid15.SelectedObject as IPATObject).CF3;
                m.EPAT.Items[lastepat].Setting1 = (propertyGrid15.SelectedObject as IPATObject).Unknown1;
                listView15.Items[lastepat].SubItems[1].Text = m.EPAT.Items[lastepat].Start.ToString();
                listView15.Items[lastepat].SubItems[2].Text = m.EPAT.Items[lastepat].Length.ToString();
                listView15.Items[lastepat].SubItems[3].Text = m.EPAT.Items[lastepat].GoesTo1.ToString();
                listView15.Items[lastepat].SubItems[4].Text = m.EPAT.Items[lastepat].GoesTo2.ToString();
                listView15.Items[lastepat].SubItems[5].Text = m.EPAT.Items[lastepat].GoesTo3.ToString();
                listView15.Items[lastepat].SubItems[6].Text = m.EPAT.Items[lastepat].ComesFrom1.ToString();
                listView15.Items[lastepat].SubItems[7].Text = m.EPAT.Items[lastepat].ComesFrom2.ToString();
                listView15.Items[lastepat].SubItems[8].Text = m.EPAT.Items[lastepat].ComesFrom3.ToString();
                listView15.Items[lastepat].SubItems[9].Text = m.EPAT.Items[lastepat].Setting1.ToString();
            }
        }

        /// <summary>
        /// Adds a new MEPO point entry through AddItem with the MEPO type.
        /// </summary>
        private void toolStripButton38_Click(object sender, System.EventArgs e)
        {
            AddItem(ItemType.MEPO);
        }

        /// <summary>
        /// Deletes the selected MEPO entry from the model, the editor control's MEPO collection and
        /// listView16, keeping all three aligned by index.
        /// </summary>
        private void toolStripButton39_Click(object sender, EventArgs e)
        {
            if (listView16.SelectedIndices.Count != 0)
            {
                m.MEPO.Items.RemoveAt(listView16.SelectedIndices[0]);
                nkmEditorControl1.MEPO.RemoveAt(listView16.SelectedIndices[0]);
                listView16.Items.RemoveAt(listView16.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// MEPO points reuse EPOIObject as their proxy. The coordinates and PointSize are copied,
        /// and both settings are decoded from bytes as a big-endian hex UInt32.
        /// </summary>
        private void listView16_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView16.SelectedIndices.Count == 0)
            {
                toolStripButton39.Enabled = false;
                lastmepo = -1;
                propertyGrid16.SelectedObject = null;
            }
            else
            {
                toolStripButton39.Enabled = true;
                EPOIObject o = new EPOIObject
                {
                    X = m.MEPO.Items[listView16.SelectedIndices[0]].X,
                    Y = m.MEPO.Items[listView16.SelectedIndices[0]].Y,
                    Z = m.MEPO.Items[listView16.SelectedIndices[0]].Z,
                    PointSize = m.MEPO.Items[listView16.SelectedIndices[0]].PointSize,
                    Unknown1 = UInt32.Parse(BitConverter.ToString(m.MEPO.Items[listView16.SelectedIndices[0]].Setting1).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown2 = UInt32.Parse(BitConverter.ToString(m.MEPO.Items[listView16.SelectedIndices[0]].Setting2).Replace("-", ""), System.Globalization.NumberStyles.HexNumber)
                };
                propertyGrid16.SelectedObject = o;
                lastmepo = listView16.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Writes the EPOIObject proxy back into the MEPO entry at lastmepo, refreshes its six text
        /// columns and pushes the position to the editor control.
        /// </summary>
        private void propertyGrid16_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (!(lastmepo == -1))
            {
                m.MEPO.Items[lastmepo].X = (propertyGrid16.SelectedObject as EPOIObject).X;
                m.MEPO.Items[lastmepo].Y = (propertyGrid16.SelectedObject as EPOIObject).Y;
                m.MEPO.Items[lastmepo].Z = (propertyGrid16.SelectedObject as EPOIObject).Z;
                m.MEPO.Items[lastmepo].Setting1 = stringtobyte(String.Format("{0:x8}", (propertyGrid16.SelectedObject as EPOIObject).Unknown1));
                m.MEPO.Items[lastmepo].Setting2 = stringtobyte(String.Format("{0:x8}", (propertyGrid16.SelectedObject as EPOIObject).Unknown2));
                m.MEPO.Items[lastmepo].PointSize = (propertyGrid16.SelectedObject as EPOIObject).PointSize;
                listView16.Items[lastmepo].SubItems[1].Text = m.MEPO.Items[lastmepo].X.ToString();
                listView16.Items[lastmepo].SubItems[2].Text = m.MEPO.Items[lastmepo].Y.ToString();
                listView16.Items[lastmepo].SubItems[3].Text = m.MEPO.Items[lastmepo].Z.ToString();
                listView16.Items[lastmepo].SubItems[4].Text = m.MEPO.Items[lastmepo].PointSize.ToString();
                listView16.Items[lastmepo].SubItems[5].Text = BitConverter.ToString(m.MEPO.Items[lastmepo].Setting1).Replace("-", "");
                listView16.Items[lastmepo].SubItems[6].Text = BitConverter.ToString(m.MEPO.Items[lastmepo].Setting2).Replace("-", "");
                nkmEditorControl1.MEPO[lastmepo].X = m.MEPO.Items[lastmepo].X;
                nkmEditorControl1.MEPO[lastmepo].Y = m.MEPO.Items[lastmepo].Y;
                nkmEditorControl1.MEPO[lastmepo].Z = m.MEPO.Items[lastmepo].Z;
                // As with EPOI, the editor control is given half of PointSize. For example, 30 in
                // the model becomes 15 in the control.
                nkmEditorControl1.MEPO[lastmepo].PointSize = m.MEPO.Items[lastmepo].PointSize / 2f;
            }
        }

        /// <summary>
        /// Adds a new MEPA entry through AddItem with the MEPA type.
        /// </summary>
        private void toolStripButton40_Click(object sender, System.EventArgs e)
        {
            AddItem(ItemType.MEPA);
        }

        /// <summary>
        /// Deletes the selected MEPA entry from the model and listView17. There is no MEPA
        /// collection in nkmEditorControl1 to update here.
        /// </summary>
        private void toolStripButton41_Click(object sender, EventArgs e)
        {
            if (listView17.SelectedIndices.Count != 0)
            {
                m.MEPA.Items.RemoveAt(listView17.SelectedIndices[0]);
                listView17.Items.RemoveAt(listView17.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// MEPA entries carry no coordinates, so the proxy holds only five UInt32 values. Each is
        /// decoded from a Setting byte array with the first byte as the most significant.
        /// </summary>
        private void listView17_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView17.SelectedIndices.Count == 0)
            {
                toolStripButton41.Enabled = false;
                lastmepa = -1;
                propertyGrid17.SelectedObject = null;
            }
            else
            {
                toolStripButton41.Enabled = true;
                MEPAObject o = new MEPAObject
                {
                    Unknown1 = UInt32.Parse(BitConverter.ToString(m.MEPA.Items[listView17.SelectedIndices[0]].Setting1).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown2 = UInt32.Parse(BitConverter.ToString(m.MEPA.Items[listView17.SelectedIndices[0]].Setting2).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown3 = UInt32.Parse(BitConverter.ToString(m.MEPA.Items[listView17.SelectedIndices[0]].Setting3).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown4 = UInt32.Parse(BitConverter.ToString(m.MEPA.Items[listView17.SelectedIndices[0]].Setting4).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown5 = UInt32.Parse(BitConverter.ToString(m.MEPA.Items[listView17.SelectedIndices[0]].Setting5).Replace("-", ""), System.Globalization.NumberStyles.HexNumber)
                };
                propertyGrid17.SelectedObject = o;
                lastmepa = listView17.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Converts each of the proxy's five UInt32 values back to bytes through eight-digit hex
        /// and stringtobyte. It then shows them as uppercase hex in columns 1 to 5.
        /// </summary>
        private void propertyGrid17_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (!(lastmepa == -1))
            {
                // Unknown1 to Unknown5 map one-to-one onto Setting1 to Setting5. For example,
                // 0xABCD is stored from the string "0000abcd" and shown as "0000ABCD".
                m.MEPA.Items[lastmepa].Setting1 = stringtobyte(String.Format("{0:x8}", (propertyGrid17.SelectedObject as MEPAObject).Unknown1));
                m.MEPA.Items[lastmepa].Setting2 = stringtobyte(String.Format("{0:x8}", (propertyGrid17.SelectedObject as MEPAObject).Unknown2));
                m.MEPA.Items[lastmepa].Setting3 = stringtobyte(String.Format("{0:x8}", (propertyGrid17.SelectedObject as MEPAObject).Unknown3));
                m.MEPA.Items[lastmepa].Setting4 = stringtobyte(String.Format("{0:x8}", (propertyGrid17.SelectedObject as MEPAObject).Unknown4));
                m.MEPA.Items[lastmepa].Setting5 = stringtobyte(String.Format("{0:x8}", (propertyGrid17.SelectedObject as MEPAObject).Unknown5));
                listView17.Items[lastmepa].SubItems[1].Text = BitConverter.ToString(m.MEPA.Items[lastmepa].Setting1).Replace("-", "");
                listView17.Items[lastmepa].SubItems[2].Text = BitConverter.ToString(m.MEPA.Items[lastmepa].Setting2).Replace("-", "");
                listView17.Items[lastmepa].SubItems[3].Text = BitConverter.ToString(m.MEPA.Items[lastmepa].Setting3).Replace("-", "");
                listView17.Items[lastmepa].SubItems[4].Text = BitConverter.ToString(m.MEPA.Items[lastmepa].Setting4).Replace("-", "");
                listView17.Items[lastmepa].SubItems[5].Text = BitConverter.ToString(m.MEPA.Items[lastmepa].Setting5).Replace("-", "");
            }
        }

        /// <summary>
        /// Adds a new AREA entry through AddItem with the AREA type.
        /// </summary>
        private void toolStripButton42_Click(object sender, System.EventArgs e)
        {
            AddItem(ItemType.AREA);
        }

        /// <summary>
        /// Deletes the selected AREA entry from the model, the editor control's AREA collection and
        /// listView18. The row goes last so the selected index stays valid.
        /// </summary>
        private void toolStripButton43_Click(object sender, EventArgs e)
        {
            if (listView18.SelectedIndices.Count != 0)
            {
                m.AREA.Items.RemoveAt(listView18.SelectedIndices[0]);
                nkmEditorControl1.AREA.RemoveAt(listView18.SelectedIndices[0]);
                listView18.Items.RemoveAt(listView18.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Shows the selected AREA entry in propertyGrid18 and enables its delete button, or clears
        /// the grid and sets lastarea to -1.
        /// </summary>
        private void listView18_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView18.SelectedIndices.Count == 0)
            {
                toolStripButton43.Enabled = false;
                lastarea = -1;
                propertyGrid18.SelectedObject = null;
            }
            else
            {
                toolStripButton43.Enabled = true;
                // TransX, TransY and TransZ appear as X, Y and Z. Setting1–3 and LinkedCame are
                // copied directly. Setting4–15 are each decoded from bytes as a big-endian hex
                // UInt32, so any of them above 0xFFFFFFFF throws OverflowException.
                AREAObject o = new AREAObject
                {
                    X = m.AREA.Items[listView18.SelectedIndices[0]].TransX,
                    Y = m.AREA.Items[listView18.SelectedIndices[0]].TransY,
                    Z = m.AREA.Items[listView18.SelectedIndices[0]].TransZ,
                    Unknown1 = m.AREA.Items[listView18.SelectedIndices[0]].Setting1,
                    Unknown2 = m.AREA.Items[listView18.SelectedIndices[0]].Setting2,
                    Unknown3 = m.AREA.Items[listView18.SelectedIndices[0]].Setting3,
                    Unknown4 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting4).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown5 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting5).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown6 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting6).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown7 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting7).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown8 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting8).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown9 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting9).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown10 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting10).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown11 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting11).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown12 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting12).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown13 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting13).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown14 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting14).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    Unknown15 = UInt32.Parse(BitConverter.ToString(m.AREA.Items[listView18.SelectedIndices[0]].Setting15).Replace("-", ""), System.Globalization.NumberStyles.HexNumber),
                    LinkedCame = m.AREA.Items[listView18.SelectedIndices[0]].LinkedCame
                };
                // As in the other lists, lastarea records which model entry the grid's AREAObject
                // was built from.
                propertyGrid18.SelectedObject = o;
                lastarea = listView18.SelectedIndices[0];
            }
        }
    }

}
