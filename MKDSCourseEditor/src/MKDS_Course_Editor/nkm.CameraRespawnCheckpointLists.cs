/*
 * Keeps the course data `m`, the list views, their property grids and the 3D editor control
 * `nkmEditorControl1` in step for several course sections. Selecting a row copies the model entry
 * into an editable object shown in a property grid and stores the row index in a `last...` field,
 * or -1 when nothing is selected. When the grid's selected item changes, that object's values are
 * written back into the model, the list view row's cells and, for drawn sections, the editor
 * control's entry at the same index. Deleting or moving rows changes all of these lists at the
 * same index, so their positions must stay aligned. Byte-array settings are edited as unsigned
 * integers by converting them to and from hex text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MKDS_Course_Editor.NKM;
using MKDS_Course_Editor.NSBMD;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Timer = System.Windows.Forms.Timer;

namespace MKDS_Course_Editor
{
    public partial class nkm : Form
    {
        /// <summary>
        /// Writes the KTP2 object from propertyGrid7 back into the entry at `lastktp2`; a value of
        /// -1 means no row is selected and nothing is written. Each read casts SelectedObject with
        /// `as`, so a grid object of any other type gives null and a NullReferenceException on the
        /// first line.
        /// </summary>
        private void propertyGrid7_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastktp2 != -1)
            {
                m.KTP2.Items[lastktp2].TransX = (propertyGrid7.SelectedObject as KTPSObject).X;
                m.KTP2.Items[lastktp2].TransY = (propertyGrid7.SelectedObject as KTPSObject).Y;
                m.KTP2.Items[lastktp2].TransZ = (propertyGrid7.SelectedObject as KTPSObject).Z;
                m.KTP2.Items[lastktp2].RotateX = (propertyGrid7.SelectedObject as KTPSObject).Xrot;
                m.KTP2.Items[lastktp2].RotateY = (propertyGrid7.SelectedObject as KTPSObject).Yrot;
                m.KTP2.Items[lastktp2].RotateZ = (propertyGrid7.SelectedObject as KTPSObject).Zrot;
                m.KTP2.Items[lastktp2].Index = (propertyGrid7.SelectedObject as KTPSObject).Index;

                // The row's cells are rebuilt from the model, not from the grid object, so they
                // show exactly what was stored. Column 7 is left unchanged and column 8 receives
                // Index.
                listView7.Items[lastktp2].SubItems[1].Text = m.KTP2.Items[lastktp2].TransX.ToString();
                listView7.Items[lastktp2].SubItems[2].Text = m.KTP2.Items[lastktp2].TransY.ToString();
                listView7.Items[lastktp2].SubItems[3].Text = m.KTP2.Items[lastktp2].TransZ.ToString();
                listView7.Items[lastktp2].SubItems[4].Text = m.KTP2.Items[lastktp2].RotateX.ToString();
                listView7.Items[lastktp2].SubItems[5].Text = m.KTP2.Items[lastktp2].RotateY.ToString();
                listView7.Items[lastktp2].SubItems[6].Text = m.KTP2.Items[lastktp2].RotateZ.ToString();
                listView7.Items[lastktp2].SubItems[8].Text = m.KTP2.Items[lastktp2].Index.ToString();

                // Only the position reaches the editor control's entry; the rotations and the
                // index stay in the model and the list view.
                nkmEditorControl1.KTP2[lastktp2].X = m.KTP2.Items[lastktp2].TransX;
                nkmEditorControl1.KTP2[lastktp2].Y = m.KTP2.Items[lastktp2].TransY;
                nkmEditorControl1.KTP2[lastktp2].Z = m.KTP2.Items[lastktp2].TransZ;
            }
        }

        /// <summary>
        /// Adds a KTP2 entry; AddItem picks the section from the nkm.ItemType value.
        /// </summary>
        private void toolStripButton22_Click(object sender, EventArgs e)
        {
            AddItem(nkm.ItemType.KTP2);
        }

        /// <summary>
        /// Fills propertyGrid19 from the selected camera, or clears it when no row is selected.
        /// Buttons 7, 9, 10 and 19 (remove, move up, move down, camera preview) work on the
        /// selected row, so they are enabled only while a row is selected. Setting `lastcame` to -1
        /// stops propertyGrid19's handler from writing into any camera.
        /// </summary>
        private void listView19_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView19.SelectedIndices.Count == 0)
            {
                toolStripButton7.Enabled = false;
                toolStripButton9.Enabled = false;
                toolStripButton10.Enabled = false;
                toolStripButton19.Enabled = false;
                propertyGrid19.SelectedObject = null;
                lastcame = -1;

            }
            else
            {
                toolStripButton7.Enabled = true;
                toolStripButton9.Enabled = true;
                toolStripButton10.Enabled = true;
                toolStripButton19.Enabled = true;

                CAMEObject cameObject = new CAMEObject();
                cameObject.X1 = m.CAME.Items[listView19.SelectedIndices[0]].X1;
                cameObject.Y1 = m.CAME.Items[listView19.SelectedIndices[0]].Y1;
                cameObject.Z1 = m.CAME.Items[listView19.SelectedIndices[0]].Z1;
                cameObject.X2 = m.CAME.Items[listView19.SelectedIndices[0]].X2;
                cameObject.Y2 = m.CAME.Items[listView19.SelectedIndices[0]].Y2;
                cameObject.Z2 = m.CAME.Items[listView19.SelectedIndices[0]].Z2;
                cameObject.X3 = m.CAME.Items[listView19.SelectedIndices[0]].X3;
                cameObject.Y3 = m.CAME.Items[listView19.SelectedIndices[0]].Y3;
                cameObject.Z3 = m.CAME.Items[listView19.SelectedIndices[0]].Z3;
                // A setting byte array becomes a number by writing its bytes as hex text in array
                // order, with the first byte most significant, and parsing that text. For example,
                // bytes 01 02 00 00 give "01020000", which is 0x01020000 or 16908288. An array
                // longer than four bytes gives more than eight hex digits, and uint.Parse then
                // throws OverflowException.
                cameObject.Unknown1 = uint.Parse(BitConverter.ToString(m.CAME.Items[listView19.SelectedIndices[0]].Setting1).Replace("-", ""), System.Globalization.NumberStyles.HexNumber);
                cameObject.Unknown2 = uint.Parse(BitConverter.ToString(m.CAME.Items[listView19.SelectedIndices[0]].Setting2).Replace("-", ""), System.Globalization.NumberStyles.HexNumber);
                cameObject.Unknown3 = uint.Parse(BitConverter.ToString(m.CAME.Items[listView19.SelectedIndices[0]].Setting3).Replace("-", ""), System.Globalization.NumberStyles.HexNumber);
                cameObject.Unknown4 = uint.Parse(BitConverter.ToString(m.CAME.Items[listView19.SelectedIndices[0]].Setting4).Replace("-", ""), System.Globalization.NumberStyles.HexNumber);
                cameObject.LinkedRoute = m.CAME.Items[listView19.SelectedIndices[0]].LinkedRoute;
                cameObject.RouteSpeed = m.CAME.Items[listView19.SelectedIndices[0]].RouteSpeed;
                cameObject.AnimLength = m.CAME.Items[listView19.SelectedIndices[0]].AnimLength;
                cameObject.ViewPointSpeed = m.CAME.Items[listView19.SelectedIndices[0]].ViewPointSpeed;
                cameObject.Next = m.CAME.Items[listView19.SelectedIndices[0]].NextCame;
                // Setting5 takes the same route into a ushort, so it holds up to two bytes, or
                // four hex digits.
                cameObject.Unknown5 = ushort.Parse(BitConverter.ToString(m.CAME.Items[listView19.SelectedIndices[0]].Setting5).Replace("-", ""), System.Globalization.NumberStyles.HexNumber);
                propertyGrid19.SelectedObject = cameObject;
                lastcame = listView19.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Adds a camera entry through AddItem.
        /// </summary>
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            AddItem(nkm.ItemType.CAME);
        }

        /// <summary>
        /// Removes the selected camera at the same index from the model, the editor control and the
        /// list view. The list view goes last because each step reads SelectedIndices[0], and
        /// removing the list view item drops that selection.
        /// </summary>
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            if (listView19.SelectedIndices.Count != 0)
            {
                m.CAME.Items.RemoveAt(listView19.SelectedIndices[0]);
                nkmEditorControl1.CAME.RemoveAt(listView19.SelectedIndices[0]);
                listView19.Items.RemoveAt(listView19.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Moves the selected camera up one place; row 0 cannot move up. The model and editor lists
        /// are changed first, while the list view selection still gives the old index. The list
        /// view item and its index are saved before removal, because removing the item clears
        /// SelectedIndices. For example, the camera at row 3 moves to row 2 in all three lists.
        /// </summary>
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            if (listView19.SelectedIndices.Count != 0 && listView19.SelectedItems[0].Index != 0)
            {
                var currentCam = m.CAME.Items[listView19.SelectedIndices[0]];
                m.CAME.Items.RemoveAt(listView19.SelectedIndices[0]);
                m.CAME.Items.Insert(listView19.SelectedIndices[0] - 1, currentCam);
                var cam = nkmEditorControl1.CAME[listView19.SelectedIndices[0]];
                nkmEditorControl1.CAME.RemoveAt(listView19.SelectedIndices[0]);
                nkmEditorControl1.CAME.Insert(listView19.SelectedIndices[0] - 1, cam);
                var item = listView19.SelectedItems[0];
                var selection = listView19.SelectedIndices[0];
                listView19.Items.RemoveAt(listView19.SelectedIndices[0]);
                listView19.Items.Insert(selection - 1, item);
            }
        }

        /// <summary>
        /// Moves the selected camera down one place; the last row cannot move down. Inserting at
        /// the old index plus one after removal puts the item behind its former successor: in A, B,
        /// C, moving B removes it to leave A, C and inserts it at 2 to give A, C, B.
        /// </summary>
        private void toolStripButton10_Click(object sender, EventArgs e)
        {
            if (listView19.SelectedIndices.Count != 0 && listView19.SelectedItems[0].Index != listView19.Items.Count - 1)
            {
                var currentCam = m.CAME.Items[listView19.SelectedIndices[0]];
                m.CAME.Items.RemoveAt(listView19.SelectedIndices[0]);
                m.CAME.Items.Insert(listView19.SelectedIndices[0] + 1, currentCam);
                var cam = nkmEditorControl1.CAME[listView19.SelectedIndices[0]];
                nkmEditorControl1.CAME.RemoveAt(listView19.SelectedIndices[0]);
                nkmEditorControl1.CAME.Insert(listView19.SelectedIndices[0] + 1, cam);
                var item = listView19.SelectedItems[0];
                var selection = listView19.SelectedIndices[0];
                listView19.Items.RemoveAt(listView19.SelectedIndices[0]);
                listView19.Items.Insert(selection + 1, item);
            }
        }

        /// <summary>
        /// Writes the CAMEObject from propertyGrid19 back into the camera at `lastcame`; -1 skips
        /// the write. Each setting integer is formatted as eight zero-padded lowercase hex digits,
        /// so 255 becomes "000000ff", and stringtobyte then turns that text into the byte array.
        /// Setting5 uses four digits to match its ushort.
        /// </summary>
        private void propertyGrid19_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastcame != -1)
            {
                m.CAME.Items[lastcame].X1 = (propertyGrid19.SelectedObject as CAMEObject).X1;
                m.CAME.Items[lastcame].Y1 = (propertyGrid19.SelectedObject as CAMEObject).Y1;
                m.CAME.Items[lastcame].Z1 = (propertyGrid19.SelectedObject as CAMEObject).Z1;
                m.CAME.Items[lastcame].X2 = (propertyGrid19.SelectedObject as CAMEObject).X2;
                m.CAME.Items[lastcame].Y2 = (propertyGrid19.SelectedObject as CAMEObject).Y2;
                m.CAME.Items[lastcame].Z2 = (propertyGrid19.SelectedObject as CAMEObject).Z2;
                m.CAME.Items[lastcame].X3 = (propertyGrid19.SelectedObject as CAMEObject).X3;
                m.CAME.Items[lastcame].Y3 = (propertyGrid19.SelectedObject as CAMEObject).Y3;
                m.CAME.Items[lastcame].Z3 = (propertyGrid19.SelectedObject as CAMEObject).Z3;
                m.CAME.Items[lastcame].Setting1 = stringtobyte(String.Format("{0:x8}", (propertyGrid19.SelectedObject as CAMEObject).Unknown1));
                m.CAME.Items[lastcame].Setting2 = stringtobyte(String.Format("{0:x8}", (propertyGrid19.SelectedObject as CAMEObject).Unknown2));
                m.CAME.Items[lastcame].Setting3 = stringtobyte(String.Format("{0:x8}", (propertyGrid19.SelectedObject as CAMEObject).Unknown3));
                m.CAME.Items[lastcame].Setting4 = stringtobyte(String.Format("{0:x8}", (propertyGrid19.SelectedObject as CAMEObject).Unknown4));
                m.CAME.Items[lastcame].LinkedRoute = (propertyGrid19.SelectedObject as CAMEObject).LinkedRoute;
                m.CAME.Items[lastcame].RouteSpeed = (propertyGrid19.SelectedObject as CAMEObject).RouteSpeed;
                m.CAME.Items[lastcame].ViewPointSpeed = (propertyGrid19.SelectedObject as CAMEObject).ViewPointSpeed;
                m.CAME.Items[lastcame].AnimLength = (propertyGrid19.SelectedObject as CAMEObject).AnimLength;
                m.CAME.Items[lastcame].NextCame = (propertyGrid19.SelectedObject as CAMEObject).Next;
                m.CAME.Items[lastcame].Setting5 = stringtobyte(String.Format("{0:x4}", (propertyGrid19.SelectedObject as CAMEObject).Unknown5));

                // Columns 4 to 6 are not rewritten here. Each setting column shows its bytes again
                // as hex with the dashes removed, and column 20 shows AnimLength in seconds.
                listView19.Items[lastcame].SubItems[1].Text = m.CAME.Items[lastcame].X1.ToString();
                listView19.Items[lastcame].SubItems[2].Text = m.CAME.Items[lastcame].Y1.ToString();
                listView19.Items[lastcame].SubItems[3].Text = m.CAME.Items[lastcame].Z1.ToString();
                listView19.Items[lastcame].SubItems[7].Text = m.CAME.Items[lastcame].X2.ToString();
                listView19.Items[lastcame].SubItems[8].Text = m.CAME.Items[lastcame].Y2.ToString();
                listView19.Items[lastcame].SubItems[9].Text = m.CAME.Items[lastcame].Z2.ToString();
                listView19.Items[lastcame].SubItems[10].Text = m.CAME.Items[lastcame].X3.ToString();
                listView19.Items[lastcame].SubItems[11].Text = m.CAME.Items[lastcame].Y3.ToString();
                listView19.Items[lastcame].SubItems[12].Text = m.CAME.Items[lastcame].Z3.ToString();
                listView19.Items[lastcame].SubItems[13].Text = BitConverter.ToString(m.CAME.Items[lastcame].Setting1).Replace("-", "");
                listView19.Items[lastcame].SubItems[14].Text = BitConverter.ToString(m.CAME.Items[lastcame].Setting2).Replace("-", "");
                listView19.Items[lastcame].SubItems[15].Text = BitConverter.ToString(m.CAME.Items[lastcame].Setting3).Replace("-", "");
                listView19.Items[lastcame].SubItems[16].Text = BitConverter.ToString(m.CAME.Items[lastcame].Setting4).Replace("-", "");
                listView19.Items[lastcame].SubItems[17].Text = m.CAME.Items[lastcame].LinkedRoute.ToString();
                listView19.Items[lastcame].SubItems[18].Text = m.CAME.Items[lastcame].RouteSpeed.ToString();
                listView19.Items[lastcame].SubItems[19].Text = m.CAME.Items[lastcame].ViewPointSpeed.ToString();
                listView19.Items[lastcame].SubItems[20].Text = m.CAME.Items[lastcame].AnimLength.TotalSeconds.ToString();
                listView19.Items[lastcame].SubItems[21].Text = m.CAME.Items[lastcame].NextCame.ToString();
                listView19.Items[lastcame].SubItems[22].Text = BitConverter.ToString(m.CAME.Items[lastcame].Setting5).Replace("-", "");

                // Only the three coordinate triples are copied to the editor control's camera; the
                // route, speed, timing and setting values stay in the model and the list view.
                nkmEditorControl1.CAME[lastcame].X1 = m.CAME.Items[lastcame].X1;
                nkmEditorControl1.CAME[lastcame].Y1 = m.CAME.Items[lastcame].Y1;
                nkmEditorControl1.CAME[lastcame].Z1 = m.CAME.Items[lastcame].Z1;
                nkmEditorControl1.CAME[lastcame].X2 = m.CAME.Items[lastcame].X2;
                nkmEditorControl1.CAME[lastcame].Y2 = m.CAME.Items[lastcame].Y2;
                nkmEditorControl1.CAME[lastcame].Z2 = m.CAME.Items[lastcame].Z2;
                nkmEditorControl1.CAME[lastcame].X3 = m.CAME.Items[lastcame].X3;
                nkmEditorControl1.CAME[lastcame].Y3 = m.CAME.Items[lastcame].Y3;
                nkmEditorControl1.CAME[lastcame].Z3 = m.CAME.Items[lastcame].Z3;
            }
        }

        /// <summary>
        /// Opens the camera preview for the selected camera. It uses course_model.nsbmd, found by
        /// replacing the file name in `path_` with that name, so it looks in the folder of the
        /// loaded course file. Nothing opens if that model file is missing.
        /// </summary>
        private void toolStripButton19_Click(object sender, EventArgs e)
        {
            if (File.Exists(path_.Replace(Path.GetFileName(path_), "course_model.nsbmd")))
            {
                // The linked route's points follow the points of every route before it: with
                // routes of 5 and 3 points and route 2 linked, its points start at row 8 of
                // listView3. A camera whose route number names no route gets no route points.
                int route = m.CAME.Items[listView19.SelectedIndices[0]].LinkedRoute;
                int firstPoint = 0;
                List<ListViewItem> routePoints = new List<ListViewItem>();
                if (route >= 0 && route < m.PATH.Items.Count)
                {
                    for (int i = 0; i < route; i++)
                    {
                        firstPoint += m.PATH.Items[i].NrPoit;
                    }
                    for (int i = 0; i < m.PATH.Items[route].NrPoit; i++)
                    {
                        routePoints.Add(listView3.Items[firstPoint + i]);
                    }
                }
                // The preview gets the model path, the camera's list view item and the list view
                // items of its linked route's points. The window is shown modelessly, owned by
                // this form.
                Form frm = new nsbmd_came(path_.Replace(Path.GetFileName(path_), "course_model.nsbmd"), listView19.SelectedItems[0], routePoints.ToArray());
                frm.Show(this);
            }
        }

        /// <summary>
        /// Loads the same course model into an nsbmd viewer and, once the viewer is shown, points
        /// it at the row selected in listView5.
        /// </summary>
        private void toolStripButton23_Click(object sender, EventArgs e)
        {
            if (File.Exists(path_.Replace(Path.GetFileName(path_), "course_model.nsbmd")))
            {
                nsbmd newnsbmd = new nsbmd(File.ReadAllBytes(path_.Replace(Path.GetFileName(path_), "course_model.nsbmd")));
                // The handler goes on before Show, which may raise Shown before it returns.
                newnsbmd.Shown += courseModel_Shown;
                newnsbmd.Show(this);
            }
        }

        void courseModel_Shown(object sender, EventArgs e)
        {
            nsbmd viewer = (nsbmd)sender;
            viewer.lookAt(Convert.ToDouble(listView5.SelectedItems[0].SubItems[1].Text), Convert.ToDouble(listView5.SelectedItems[0].SubItems[2].Text), Convert.ToDouble(listView5.SelectedItems[0].SubItems[3].Text));
        }

        /// <summary>
        /// Adds a KTPJ entry through AddItem.
        /// </summary>
        private void toolStripButton13_Click(object sender, EventArgs e)
        {
            AddItem(nkm.ItemType.KTPJ);
        }

        /// <summary>
        /// Fills propertyGrid6 from the selected KTPJ entry, or clears it and sets `lastktpj` to
        /// -1. Only the delete button depends on the selection.
        /// </summary>
        private void listView6_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView6.SelectedIndices.Count == 0)
            {
                toolStripButton16.Enabled = false;
                lastktpj = -1;
                propertyGrid6.SelectedObject = null;
            }
            else
            {
                toolStripButton16.Enabled = true;
                KTPJObject ktpjobject = new KTPJObject();
                ktpjobject.X = m.KTPJ.Items[listView6.SelectedIndices[0]].TransX;
                ktpjobject.Y = m.KTPJ.Items[listView6.SelectedIndices[0]].TransY;
                ktpjobject.Z = m.KTPJ.Items[listView6.SelectedIndices[0]].TransZ;
                ktpjobject.Xrot = m.KTPJ.Items[listView6.SelectedIndices[0]].RotateX;
                ktpjobject.Yrot = m.KTPJ.Items[listView6.SelectedIndices[0]].RotateY;
                ktpjobject.Zrot = m.KTPJ.Items[listView6.SelectedIndices[0]].RotateZ;
                ktpjobject.EnemeyIndex = m.KTPJ.Items[listView6.SelectedIndices[0]].EnemyPositionID;
                ktpjobject.ItemIndex = m.KTPJ.Items[listView6.SelectedIndices[0]].ItemPositionID;
                ktpjobject.Index = m.KTPJ.Items[listView6.SelectedIndices[0]].Index;
                propertyGrid6.SelectedObject = ktpjobject;
                lastktpj = listView6.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Writes the KTPJ object back into the entry at `lastktpj`. The model, then row columns 1
        /// to 9, then the editor control's position are updated in that order.
        /// </summary>
        private void propertyGrid6_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastktpj != -1)
            {
                m.KTPJ.Items[lastktpj].TransX = (propertyGrid6.SelectedObject as KTPJObject).X;
                m.KTPJ.Items[lastktpj].TransY = (propertyGrid6.SelectedObject as KTPJObject).Y;
                m.KTPJ.Items[lastktpj].TransZ = (propertyGrid6.SelectedObject as KTPJObject).Z;
                m.KTPJ.Items[lastktpj].RotateX = (propertyGrid6.SelectedObject as KTPJObject).Xrot;
                m.KTPJ.Items[lastktpj].RotateY = (propertyGrid6.SelectedObject as KTPJObject).Yrot;
                m.KTPJ.Items[lastktpj].RotateZ = (propertyGrid6.SelectedObject as KTPJObject).Zrot;
                m.KTPJ.Items[lastktpj].EnemyPositionID = (propertyGrid6.SelectedObject as KTPJObject).EnemeyIndex;
                m.KTPJ.Items[lastktpj].ItemPositionID = (propertyGrid6.SelectedObject as KTPJObject).ItemIndex;
                m.KTPJ.Items[lastktpj].Index = (propertyGrid6.SelectedObject as KTPJObject).Index;

                listView6.Items[lastktpj].SubItems[1].Text = m.KTPJ.Items[lastktpj].TransX.ToString();
                listView6.Items[lastktpj].SubItems[2].Text = m.KTPJ.Items[lastktpj].TransY.ToString();
                listView6.Items[lastktpj].SubItems[3].Text = m.KTPJ.Items[lastktpj].TransZ.ToString();
                listView6.Items[lastktpj].SubItems[4].Text = m.KTPJ.Items[lastktpj].RotateX.ToString();
                listView6.Items[lastktpj].SubItems[5].Text = m.KTPJ.Items[lastktpj].RotateY.ToString();
                listView6.Items[lastktpj].SubItems[6].Text = m.KTPJ.Items[lastktpj].RotateZ.ToString();
                listView6.Items[lastktpj].SubItems[7].Text = m.KTPJ.Items[lastktpj].EnemyPositionID.ToString();
                listView6.Items[lastktpj].SubItems[8].Text = m.KTPJ.Items[lastktpj].ItemPositionID.ToString();
                listView6.Items[lastktpj].SubItems[9].Text = m.KTPJ.Items[lastktpj].Index.ToString();

                // Only the position reaches the editor control's entry.
                nkmEditorControl1.KTPJ[lastktpj].X = m.KTPJ.Items[lastktpj].TransX;
                nkmEditorControl1.KTPJ[lastktpj].Y = m.KTPJ.Items[lastktpj].TransY;
                nkmEditorControl1.KTPJ[lastktpj].Z = m.KTPJ.Items[lastktpj].TransZ;
            }
        }

        /// <summary>
        /// Deletes the selected KTPJ entry at the same index from the editor control, the model and
        /// the list view. The list view is last, so SelectedIndices[0] still gives the index for
        /// the two earlier removals.
        /// </summary>
        private void toolStripButton16_Click(object sender, EventArgs e)
        {
            if (listView6.SelectedIndices.Count != 0)
            {
                nkmEditorControl1.KTPJ.RemoveAt(listView6.SelectedIndices[0]);
                m.KTPJ.Items.RemoveAt(listView6.SelectedIndices[0]);
                listView6.Items.RemoveAt(listView6.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Adds a CPOI entry through AddItem.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            AddItem(nkm.ItemType.CPOI);
        }

        /// <summary>
        /// Fills propertyGrid10 from the selected CPOI entry, or clears it and sets `lastcpoi` to
        /// -1.
        /// </summary>
        private void listView10_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView10.SelectedIndices.Count == 0)
            {
                toolStripButton8.Enabled = false;
                lastcpoi = -1;
                propertyGrid10.SelectedObject = null;
            }
            else
            {
                toolStripButton8.Enabled = true;
                CPOIObject cpoiObject = new CPOIObject();
                cpoiObject.X1 = m.CPOI.Items[listView10.SelectedIndices[0]].X1;
                cpoiObject.Y1 = m.CPOI.Items[listView10.SelectedIndices[0]].Y1;
                cpoiObject.X2 = m.CPOI.Items[listView10.SelectedIndices[0]].X2;
                cpoiObject.Y2 = m.CPOI.Items[listView10.SelectedIndices[0]].Y2;
                // The stored Cos and Sin are loaded with SetCos and SetSin, so the grid starts
                // from the file's values rather than from a new calculation.
                cpoiObject.SetCos(m.CPOI.Items[listView10.SelectedIndices[0]].Cos);
                cpoiObject.SetSin(m.CPOI.Items[listView10.SelectedIndices[0]].Sin);
                // Setting1 and SData use the same byte-to-hex-to-uint conversion as the camera
                // settings.
                cpoiObject.Unknown1 = uint.Parse(BitConverter.ToString(m.CPOI.Items[listView10.SelectedIndices[0]].Setting1).Replace("-", ""), System.Globalization.NumberStyles.HexNumber);
                cpoiObject.SectionData = uint.Parse(BitConverter.ToString(m.CPOI.Items[listView10.SelectedIndices[0]].SData).Replace("-", ""), System.Globalization.NumberStyles.HexNumber);
                cpoiObject.KeyPoint = m.CPOI.Items[listView10.SelectedIndices[0]].KeyPoint;
                cpoiObject.RespawnLink = m.CPOI.Items[listView10.SelectedIndices[0]].RespawnID;
                propertyGrid10.SelectedObject = cpoiObject;
                lastcpoi = listView10.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Writes the CPOI object back into the entry at `lastcpoi`. CalculateSinCos runs before
        /// Sin and Cos are read, so the model receives the recalculated values and not the ones
        /// loaded by SetSin and SetCos.
        /// </summary>
        private void propertyGrid10_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastcpoi != -1)
            {
                (propertyGrid10.SelectedObject as CPOIObject).CalculateSinCos();
                m.CPOI.Items[lastcpoi].X1 = (propertyGrid10.SelectedObject as CPOIObject).X1;
                m.CPOI.Items[lastcpoi].Y1 = (propertyGrid10.SelectedObject as CPOIObject).Y1;
                m.CPOI.Items[lastcpoi].X2 = (propertyGrid10.SelectedObject as CPOIObject).X2;
                m.CPOI.Items[lastcpoi].Y2 = (propertyGrid10.SelectedObject as CPOIObject).Y2;
                m.CPOI.Items[lastcpoi].Sin = (propertyGrid10.SelectedObject as CPOIObject).Sin;
                m.CPOI.Items[lastcpoi].Cos = (propertyGrid10.SelectedObject as CPOIObject).Cos;
                // Both byte fields are written back as eight hex digits through stringtobyte, the
                // reverse of the conversion used when the row was selected.
                m.CPOI.Items[lastcpoi].Setting1 = stringtobyte(String.Format("{0:x8}", (propertyGrid10.SelectedObject as CPOIObject).Unknown1));
                m.CPOI.Items[lastcpoi].SData = stringtobyte(String.Format("{0:x8}", (propertyGrid10.SelectedObject as CPOIObject).SectionData));
                m.CPOI.Items[lastcpoi].KeyPoint = (propertyGrid10.SelectedObject as CPOIObject).KeyPoint;
                m.CPOI.Items[lastcpoi].RespawnID = (propertyGrid10.SelectedObject as CPOIObject).RespawnLink;

                listView10.Items[lastcpoi].SubItems[1].Text = m.CPOI.Items[lastcpoi].X1.ToString();
                listView10.Items[lastcpoi].SubItems[2].Text = m.CPOI.Items[lastcpoi].Y1.ToString();
                listView10.Items[lastcpoi].SubItems[3].Text = m.CPOI.Items[lastcpoi].X2.ToString();
                listView10.Items[lastcpoi].SubItems[4].Text = m.CPOI.Items[lastcpoi].Y2.ToString();
                listView10.Items[lastcpoi].SubItems[5].Text = m.CPOI.Items[lastcpoi].Sin.ToString();
                listView10.Items[lastcpoi].SubItems[6].Text = m.CPOI.Items[lastcpoi].Cos.ToString();
                listView10.Items[lastcpoi].SubItems[7].Text = BitConverter.ToString(m.CPOI.Items[lastcpoi].Setting1).Replace("-", "");
                listView10.Items[lastcpoi].SubItems[8].Text = BitConverter.ToString(m.CPOI.Items[lastcpoi].SData).Replace("-", "");
                listView10.Items[lastcpoi].SubItems[9].Text = m.CPOI.Items[lastcpoi].KeyPoint.ToString();
                listView10.Items[lastcpoi].SubItems[10].Text = m.CPOI.Items[lastcpoi].RespawnID.ToString();

                // The editor control's CPOI entry receives only the two X/Y points.
                nkmEditorControl1.CPOI[lastcpoi].X1 = m.CPOI.Items[lastcpoi].X1;
                nkmEditorControl1.CPOI[lastcpoi].Y1 = m.CPOI.Items[lastcpoi].Y1;
                nkmEditorControl1.CPOI[lastcpoi].X2 = m.CPOI.Items[lastcpoi].X2;
                nkmEditorControl1.CPOI[lastcpoi].Y2 = m.CPOI.Items[lastcpoi].Y2;
            }
        }

        /// <summary>
        /// Deletes the selected CPOI entry at the same index from the model, the editor control and
        /// the list view. The list view goes last so the selected index stays valid.
        /// </summary>
        private void toolStripButton8_Click_1(object sender, EventArgs e)
        {
            if (listView10.SelectedIndices.Count != 0)
            {
                m.CPOI.Items.RemoveAt(listView10.SelectedIndices[0]);
                nkmEditorControl1.CPOI.RemoveAt(listView10.SelectedIndices[0]);
                listView10.Items.RemoveAt(listView10.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Adds a CPAT entry through AddItem.
        /// </summary>
        private void toolStripButton28_Click(object sender, EventArgs e)
        {
            AddItem(nkm.ItemType.CPAT);
        }

        /// <summary>
        /// Deletes the selected CPAT entry from the model and the list view only; the editor
        /// control keeps no CPAT list that this handler changes.
        /// </summary>
        private void toolStripButton29_Click(object sender, EventArgs e)
        {
            if (listView11.SelectedIndices.Count != 0)
            {
                m.CPAT.Items.RemoveAt(listView11.SelectedIndices[0]);
                listView11.Items.RemoveAt(listView11.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Fills propertyGrid11 from the selected CPAT entry, or clears it and sets `lastcpat` to
        /// -1 so no write-back happens.
        /// </summary>
        private void listView11_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView11.SelectedIndices.Count == 0)
            {
                toolStripButton29.Enabled = false;
                lastcpat = -1;
                propertyGrid11.SelectedObject = null;
            }
            else
            {
                toolStripButton29.Enabled = true;
                CPATObject cpatObject = new CPATObject();
                cpatObject.Start = m.CPAT.Items[listView11.SelectedIndices[0]].Start;
                cpatObject.Length = m.CPAT.Items[listView11.SelectedIndices[0]].Length;
                cpatObject.GT1 = m.CPAT.Items[listView11.SelectedIndices[0]].GoesTo1;
                cpatObject.GT2 = m.CPAT.Items[listView11.SelectedIndices[0]].GoesTo2;
                cpatObject.GT3 = m.CPAT.Items[listView11.SelectedIndices[0]].GoesTo3;
                cpatObject.CF1 = m.CPAT.Items[listView11.SelectedIndices[0]].ComesFrom1;
                cpatObject.CF2 = m.CPAT.Items[listView11.SelectedIndices[0]].ComesFrom2;
                cpatObject.CF3 = m.CPAT.Items[listView11.SelectedIndices[0]].ComesFrom3;
                cpatObject.SectionOrder = m.CPAT.Items[listView11.SelectedIndices[0]].SectionOrder;
                propertyGrid11.SelectedObject = cpatObject;
                lastcpat = listView11.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Writes the CPAT object back into the entry at `lastcpat` and refreshes row columns 1 to
        /// 9. No editor control entry is updated for this section.
        /// </summary>
        private void propertyGrid11_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (lastcpat != -1)
            {
                m.CPAT.Items[lastcpat].Start = (propertyGrid11.SelectedObject as CPATObject).Start;
                m.CPAT.Items[lastcpat].Length = (propertyGrid11.SelectedObject as CPATObject).Length;
                m.CPAT.Items[lastcpat].GoesTo1 = (propertyGrid11.SelectedObject as CPATObject).GT1;
                m.CPAT.Items[lastcpat].GoesTo2 = (propertyGrid11.SelectedObject as CPATObject).GT2;
                m.CPAT.Items[lastcpat].GoesTo3 = (propertyGrid11.SelectedObject as CPATObject).GT3;
                m.CPAT.Items[lastcpat].ComesFrom1 = (propertyGrid11.SelectedObject as CPATObject).CF1;
                m.CPAT.Items[lastcpat].ComesFrom2 = (propertyGrid11.SelectedObject as CPATObject).CF2;
                m.CPAT.Items[lastcpat].ComesFrom3 = (propertyGrid11.SelectedObject as CPATObject).CF3;
                m.CPAT.Items[lastcpat].SectionOrder = (propertyGrid11.SelectedObject as CPATObject).SectionOrder;

                listView11.Items[lastcpat].SubItems[1].Text = m.CPAT.Items[lastcpat].Start.ToString();
                listView11.Items[lastcpat].SubItems[2].Text = m.CPAT.Items[lastcpat].Length.ToString();
                listView11.Items[lastcpat].SubItems[3].Text = m.CPAT.Items[lastcpat].GoesTo1.ToString();
                listView11.Items[lastcpat].SubItems[4].Text = m.CPAT.Items[lastcpat].GoesTo2.ToString();
                listView11.Items[lastcpat].SubItems[5].Text = m.CPAT.Items[lastcpat].GoesTo3.ToString();
                listView11.Items[lastcpat].SubItems[6].Text = m.CPAT.Items[lastcpat].ComesFrom1.ToString();
                listView11.Items[lastcpat].SubItems[7].Text = m.CPAT.Items[lastcpat].ComesFrom2.ToString();
                listView11.Items[lastcpat].SubItems[8].Text = m.CPAT.Items[lastcpat].ComesFrom3.ToString();
                listView11.Items[lastcpat].SubItems[9].Text = m.CPAT.Items[lastcpat].SectionOrder.ToString();
            }
        }

        /// <summary>
        /// Adds an IPOI entry through AddItem.
        /// </summary>
        private void toolStripButton30_Click(object sender, EventArgs e)
        {
            AddItem(nkm.ItemType.IPOI);
        }
    }
}
