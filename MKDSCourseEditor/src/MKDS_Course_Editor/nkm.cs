/*
 * Loads a course file into an editing window that keeps three views in step: the section lists of
 * m, one list view per section, and markers on nkmEditorControl1 for sections that carry
 * positions. The constructor only stores the path, and the Load event runs Read(). Read() opens
 * the file little-endian, reads a table of section offsets, seeks to each section and switches on
 * its four-letter ID to parse the entries. Fixed-point numbers become floats, and unlabelled
 * fields stay raw bytes shown as hex text. AddItem appends zeroed entries to the same three
 * places, so it needs the m that Read() builds.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace MKDS_Course_Editor
{
    public partial class nkm : Form
    {
        /// <summary>
        /// The parsed course file. The section lists, the list view rows and the map markers all
        /// share the same indices.
        /// </summary>
        private nkmFile m;
        /// <summary>
        /// Set once by the constructor and opened by Read(); nothing in this form assigns it again.
        /// </summary>
        private string path_;
        /// <summary>
        /// The entry of each section whose copy sits in its property grid; -1 when none does.
        /// </summary>
        private int lastobji = -1, lastpath = -1, lastpoit = -1, lastktps = -1, lastktpj = -1, lastktp2 = -1, lastktpc = -1, lastktpm = -1, lastcpoi = -1,
            lastcpat = -1, lastipoi = -1, lastipat = -1, lastepoi = -1, lastepat = -1, lastmepo = -1, lastmepa = -1, lastarea = -1, lastcame = -1;

        /// <summary>
        /// Only stores the path: nothing is opened here, so a bad path first shows up when the Load
        /// event calls Read().
        /// </summary>
        public nkm(string path)
        {
            InitializeComponent();
            path_ = path;
        }

        /// <summary>
        /// The file is read once the form loads, so that a file it cannot read can close it.
        /// </summary>
        private void nkm_Load(object sender, EventArgs e)
        {
            // Read() builds m and all its section lists, which AddItem needs before it can append
            // anything.
            Read();
        }

        /// <summary>
        /// Turns hex text into its bytes in text order: "0000001a" gives 00 00 00 1A.
        /// </summary>
        private static byte[] stringtobyte(string hex)
        {
            // Two text characters make one byte, and Length / 2 rounds down, so an odd trailing
            // character is dropped: "1a2" gives the single byte 1A. An empty string gives an empty
            // array.
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++)
            {
                // Convert.ToByte with base 16 accepts upper or lower case and throws
                // FormatException on a pair that isn't hex, such as "zz"; nothing here catches it.
                b[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return b;
        }

        /// <summary>
        /// Appends an entry of zeros to the section, with its list view row and, for the sections
        /// drawn on the map, its marker. Raw settings get their size in the file.
        /// </summary>
        private void AddItem(ItemType type)
        {
            // A type with no case below falls out of the switch and adds nothing. Each case puts
            // the new entry at the end of its section list and its row at the end of the matching
            // list view, so the entry's list index and the row's position stay equal; where a
            // marker is added, it is appended in the same order.
            switch (type)
            {
                case ItemType.PATH:
                    // PATh needs no arrays, so its defaults are shown as they are: 0 for Index and
                    // NrPoit and False for Loop.
                    var path = new PATh();
                    m.PATH.Items.Add(path);
                    // The cells follow the PATH column order of Read(): Index, Loop, NrPoit.
                    AddRow(listView2, path.Index, path.Loop, path.NrPoit);
                    break;
                case ItemType.POIT:
                    // Setting1 must be a real 4-byte array before AddRow, because a null cell
                    // fails the byte[] test and falls to cell.ToString(), which throws
                    // NullReferenceException. Four bytes match what Read() takes from the file, so
                    // the new row shows 00000000 like a loaded one.
                    var poit = new POIt() { Setting1 = new byte[4] };
                    m.POIT.Items.Add(poit);
                    AddRow(listView3, poit.X, poit.Y, poit.Z, poit.Nr, poit.Duration, poit.Setting1);
                    // Nr and the fixed 5 are passed as the POIT case of Read() passes them, so the
                    // new point is drawn like a loaded one, at the zero coordinates it starts
                    // with.
                    nkmEditorControl1.POIT.Add(poit.X, poit.Y, poit.Z, poit.Nr, 5);
                    break;
                case ItemType.KTPS:
                    // Padding is 2 bytes, the size Read() takes between RotateZ and Index for
                    // KTPS, KTP2, KTPC and KTPM alike.
                    var ktps = new KTPs() { Padding = new byte[2] };
                    m.KTPS.Items.Add(ktps);
                    AddRow(listView5, ktps.TransX, ktps.TransY, ktps.TransZ, ktps.RotateX, ktps.RotateY, ktps.RotateZ, ktps.Padding, ktps.Index);
                    // The start bitmap and RotateY are passed as in Read(), so a new entry looks
                    // like a loaded one.
                    nkmEditorControl1.KTPS.Add(ktps.TransX, ktps.TransY, ktps.TransZ, ktps.RotateY, Properties.Resources.start);
                    break;
                case ItemType.KTPJ:
                    // KTPj has no byte arrays, so no field needs allocating before AddRow.
                    var ktpj = new KTPj();
                    m.KTPJ.Items.Add(ktpj);
                    AddRow(listView6, ktpj.TransX, ktpj.TransY, ktpj.TransZ, ktpj.RotateX, ktpj.RotateY, ktpj.RotateZ, ktpj.EnemyPositionID, ktpj.ItemPositionID, ktpj.Index);
                    // Each of these sections gets its own marker colour here and in Read(): orange
                    // for KTPJ, light sky blue for KTP2, deep pink for KTPC and purple for KTPM.
                    nkmEditorControl1.KTPJ.Add(ktpj.TransX, ktpj.TransY, ktpj.TransZ, Color.Orange);
                    break;
                case ItemType.KTP2:
                    var ktp2 = new KTP2() { Padding = new byte[2] };
                    m.KTP2.Items.Add(ktp2);
                    AddRow(listView7, ktp2.TransX, ktp2.TransY, ktp2.TransZ, ktp2.RotateX, ktp2.RotateY, ktp2.RotateZ, ktp2.Padding, ktp2.Index);
                    nkmEditorControl1.KTP2.Add(ktp2.TransX, ktp2.TransY, ktp2.TransZ, Color.LightSkyBlue);
                    break;
                case ItemType.KTPC:
                    var ktpc = new KTPc() { Padding = new byte[2] };
                    m.KTPC.Items.Add(ktpc);
                    AddRow(listView8, ktpc.TransX, ktpc.TransY, ktpc.TransZ, ktpc.RotateX, ktpc.RotateY, ktpc.RotateZ, ktpc.Padding, ktpc.Index);
                    nkmEditorControl1.KTPC.Add(ktpc.TransX, ktpc.TransY, ktpc.TransZ, Color.DeepPink);
                    break;
                case ItemType.KTPM:
                    var ktpm = new KTPm() { Padding = new byte[2] };
                    m.KTPM.Items.Add(ktpm);
                    AddRow(listView9, ktpm.TransX, ktpm.TransY, ktpm.TransZ, ktpm.RotateX, ktpm.RotateY, ktpm.RotateZ, ktpm.Padding, ktpm.Index);
                    nkmEditorControl1.KTPM.Add(ktpm.TransX, ktpm.TransY, ktpm.TransZ, Color.Purple);
                    break;
                case ItemType.CPOI:
                    // Setting1 and SData get the 4 bytes Read() takes for each, so AddRow has
                    // arrays to format.
                    var cpoi = new CPOi() { Setting1 = new byte[4], SData = new byte[4] };
                    m.CPOI.Items.Add(cpoi);
                    AddRow(listView10, cpoi.X1, cpoi.Y1, cpoi.X2, cpoi.Y2, cpoi.Sin, cpoi.Cos, cpoi.Setting1, cpoi.SData, cpoi.KeyPoint, cpoi.RespawnID);
                    // The checkpoint marker takes only the two X/Y pairs; Sin, Cos and the rest
                    // stay in the list row.
                    nkmEditorControl1.CPOI.Add(cpoi.X1, cpoi.Y1, cpoi.X2, cpoi.Y2);
                    break;
                case ItemType.CPAT:
                    // CPAt holds numbers only and its section has no map marker, so only the entry
                    // and its row are added; IPAT and EPAT below work the same way.
                    var cpat = new CPAt();
                    m.CPAT.Items.Add(cpat);
                    AddRow(listView11, cpat.Start, cpat.Length, cpat.GoesTo1, cpat.GoesTo2, cpat.GoesTo3, cpat.ComesFrom1, cpat.ComesFrom2, cpat.ComesFrom3, cpat.SectionOrder);
                    break;
                case ItemType.IPOI:
                    // Setting2 is 4 bytes here whichever IPOI layout the file used, matching the
                    // four zero bytes Read() supplies when the file has no Setting2.
                    var ipoi = new IPOi() { Setting1 = new byte[4], Setting2 = new byte[4] };
                    m.IPOI.Items.Add(ipoi);
                    AddRow(listView12, ipoi.X, ipoi.Y, ipoi.Z, ipoi.Setting1, ipoi.Setting2);
                    nkmEditorControl1.IPOI.Add(ipoi.X, ipoi.Y, ipoi.Z, 0, 5);
                    break;
                case ItemType.IPAT:
                    var ipat = new IPAt();
                    m.IPAT.Items.Add(ipat);
                    AddRow(listView13, ipat.Start, ipat.Length, ipat.GoesTo1, ipat.GoesTo2, ipat.GoesTo3, ipat.ComesFrom1, ipat.ComesFrom2, ipat.ComesFrom3, ipat.Setting1);
                    break;
                case ItemType.EPOI:
                    var epoi = new EPOi() { Setting1 = new byte[4], Setting2 = new byte[4] };
                    m.EPOI.Items.Add(epoi);
                    AddRow(listView14, epoi.X, epoi.Y, epoi.Z, epoi.PointSize, epoi.Setting1, epoi.Setting2);
                    // EPOI and MEPO markers get half of PointSize where other point markers get a
                    // fixed 5; with PointSize at its default of 0, the new marker is passed 0.
                    nkmEditorControl1.EPOI.Add(epoi.X, epoi.Y, epoi.Z, 0, epoi.PointSize / 2);
                    break;
                case ItemType.EPAT:
                    var epat = new EPAt();
                    m.EPAT.Items.Add(epat);
                    AddRow(listView15, epat.Start, epat.Length, epat.GoesTo1, epat.GoesTo2, epat.GoesTo3, epat.ComesFrom1, epat.ComesFrom2, epat.ComesFrom3, epat.Setting1);
                    break;
                case ItemType.MEPO:
                    var mepo = new MEPo() { Setting1 = new byte[4], Setting2 = new byte[4] };
                    m.MEPO.Items.Add(mepo);
                    AddRow(listView16, mepo.X, mepo.Y, mepo.Z, mepo.PointSize, mepo.Setting1, mepo.Setting2);
                    nkmEditorControl1.MEPO.Add(mepo.X, mepo.Y, mepo.Z, 0, mepo.PointSize / 2);
                    break;
                case ItemType.MEPA:
                    // All five MEPA settings are raw 4-byte arrays, 20 bytes in all, matching the
                    // MEPA entry size in Read().
                    var mepa = new MEPa() { Setting1 = new byte[4], Setting2 = new byte[4], Setting3 = new byte[4], Setting4 = new byte[4], Setting5 = new byte[4] };
                    m.MEPA.Items.Add(mepa);
                    AddRow(listView17, mepa.Setting1, mepa.Setting2, mepa.Setting3, mepa.Setting4, mepa.Setting5);
                    break;
                case ItemType.AREA:
                    // Setting1 to Setting3 are numbers and need no array. Setting4 to Setting13
                    // and Setting15 get 4 bytes and Setting14 gets 3, the sizes Read() uses,
                    // because AddRow would throw on any of them left null.
                    var area = new AREa()
                    {
                        Setting4 = new byte[4], Setting5 = new byte[4], Setting6 = new byte[4], Setting7 = new byte[4], Setting8 = new byte[4], Setting9 = new byte[4],
                        Setting10 = new byte[4], Setting11 = new byte[4], Setting12 = new byte[4], Setting13 = new byte[4], Setting14 = new byte[3], Setting15 = new byte[4]
                    };
                    m.AREA.Items.Add(area);
                    // The cell order mirrors the AREA row built in Read(), with LinkedCame between
                    // Setting14 and Setting15 as it sits in the file.
                    AddRow(listView18, area.TransX, area.TransY, area.TransZ, area.Setting1, area.Setting2, area.Setting3, area.Setting4, area.Setting5, area.Setting6, area.Setting7,
                        area.Setting8, area.Setting9, area.Setting10, area.Setting11, area.Setting12, area.Setting13, area.Setting14, area.LinkedCame, area.Setting15);
                    nkmEditorControl1.AREA.Add(area.TransX, area.TransY, area.TransZ, 0, 5);
                    break;
                case ItemType.CAME:
                    // Setting5 is 2 bytes, the tail Read() takes after NextCame; the other four
                    // settings are 4 bytes each.
                    var came = new CAMe() { Setting1 = new byte[4], Setting2 = new byte[4], Setting3 = new byte[4], Setting4 = new byte[4], Setting5 = new byte[2] };
                    m.CAME.Items.Add(came);
                    // AnimLength is a TimeSpan, so its default puts 0 in the TotalSeconds cell,
                    // the same unit Read() shows.
                    AddRow(listView19, came.X1, came.Y1, came.Z1, came.Zero1, came.Zero2, came.Zero3, came.X2, came.Y2, came.Z2, came.X3, came.Y3, came.Z3, came.Setting1, came.Setting2,
                        came.Setting3, came.Setting4, came.LinkedRoute, came.RouteSpeed, came.ViewPointSpeed, came.AnimLength.TotalSeconds, came.NextCame, came.Setting5);
                    // The camera marker gets all three coordinate groups, as in the CAME case of
                    // Read().
                    nkmEditorControl1.CAME.Add(came.X1, came.Y1, came.Z1, came.X2, came.Y2, came.Z2, came.X3, came.Y3, came.Z3);
                    break;
            }
        }

        /// <summary>
        /// Adds a row numbered from 1 with the given cells, byte arrays in hex as Read() shows them.
        /// </summary>
        private static void AddRow(ListView list, params object[] cells)
        {
            // The first cell is the row's number counting from 1, taken from the current row
            // count: with three rows present, the new one reads 4. It matches the j + 1 numbering
            // of Read() as long as rows are only added at the end.
            ListViewItem lvi = new ListViewItem((list.Items.Count + 1).ToString());
            foreach (object cell in cells)
            {
                // byte[] cells become unbroken upper-case hex, so bytes 0A FF give "0AFF". Every
                // other cell uses its ToString(), so a float follows the current culture and a
                // bool shows as True or False. A null cell throws here.
                lvi.SubItems.Add(cell is byte[] ? BitConverter.ToString((byte[])cell).Replace("-", "") : cell.ToString());
            }
            list.Items.Add(lvi);
        }

        private void Read()
        {
            // The reader decodes every multi-byte number little-endian. The stream stays open
            // until one of the two Close() calls below.
            EndianBinaryReader read = new EndianBinaryReader(File.OpenRead(path_), Endianness.LittleEndian);

            // A fresh nkmFile replaces any earlier one, so m holds only what this read produces.
            m = new nkmFile();

            // The first 4 bytes are the file type as ASCII text; the lists below are created
            // before the type is checked.
            m.Header.Type = read.ReadString(System.Text.Encoding.ASCII, 4);
            // Every list-based section gets an empty list up front. A file lacking a section, or
            // not of type NKMD at all, still leaves an empty list for AddItem to append to, and
            // the loops below fill each list from index 0. STAG's values are set directly on its
            // fields instead.
            m.OBJI.Items = new List<OBJi>();
            m.PATH.Items = new List<PATh>();
            m.AREA.Items = new List<AREa>();
            m.CAME.Items = new List<CAMe>();
            m.CPAT.Items = new List<CPAt>();
            m.CPOI.Items = new List<CPOi>();
            m.EPAT.Items = new List<EPAt>();
            m.EPOI.Items = new List<EPOi>();
            m.IPAT.Items = new List<IPAt>();
            m.IPOI.Items = new List<IPOi>();
            m.KTP2.Items = new List<KTP2>();
            m.KTPC.Items = new List<KTPc>();
            m.KTPJ.Items = new List<KTPj>();
            m.KTPM.Items = new List<KTPm>();
            m.KTPS.Items = new List<KTPs>();
            m.MEPA.Items = new List<MEPa>();
            m.MEPO.Items = new List<MEPo>();
            m.POIT.Items = new List<POIt>();

            // Only an NKMD file is parsed. Any other type skips straight to closing the reader,
            // leaving every list empty and every list view untouched.
            if (m.Header.Type == "NKMD")
            {
                // Two 16-bit fields follow the type: Unknown1, kept as read, and then the header
                // length, which also marks where section offsets are measured from.
                m.Header.Unknown1 = read.ReadInt16();
                m.Header.HeaderLength = read.ReadInt16();
                // The header is the 4-byte type, the two 16-bit fields and then one 32-bit offset
                // per section, so (HeaderLength - 8) / 4 gives the section count: a header length
                // of 0x4C gives (76 - 8) / 4 = 17 sections.
                m.Header.SectionOffset = new int[(m.Header.HeaderLength - 8) / 4];

                // The whole offset table is read first, because the section loop below seeks away
                // from it.
                for (int i = 0; i < m.Header.SectionOffset.Length; i++)
                {
                    // Offsets are signed 32-bit values, taken as stored.
                    m.Header.SectionOffset[i] = read.ReadInt32();
                }
                // Sections are visited in table order. Each visit seeks to an absolute position,
                // so a section parse that stops short of, or runs past, its end does not shift
                // where the next section begins.
                for (int i = 0; i < m.Header.SectionOffset.Length; i++)
                {
                    // Offsets count from the end of the header: with HeaderLength 0x4C and an
                    // offset of 0x10, the section ID is read at 0x5C.
                    read.BaseStream.Position = m.Header.SectionOffset[i] + m.Header.HeaderLength;
                    // The 4-letter ASCII ID picks the case, and every case reads on from the
                    // position just after it.
                    string ID = read.ReadString(System.Text.Encoding.ASCII, 4);

                    // j and lvi are shared by all cases: j is the entry index within the current
                    // section and lvi the row being built for it.
                    int j;
                    ListViewItem lvi;

                    switch (ID)
                    {
                        // OBJI is a 32-bit count followed by 60-byte entries: nine fixed-point
                        // values, the 2-byte ObjectID, the 16-bit RouteID, four 4-byte settings
                        // and a 32-bit flag.
                        case ("OBJI"):
                            m.OBJI.ID = ID;
                            m.OBJI.NrItem = read.ReadInt32();

                            for (j = 0; j < m.OBJI.NrItem; j++)
                            {
                                // The row number counts from 1 while j counts from 0, the same
                                // numbering AddRow gives.
                                lvi = new ListViewItem((j + 1).ToString());

                                // Items[j] below refers to this new entry because the list was
                                // empty when the section began, so entries land in file order.
                                m.OBJI.Items.Add(new OBJi());

                                // Positions, rotations and scales are fixed point with 12 fraction
                                // bits. The cast to float comes before the division, so the
                                // fraction survives: raw 6144 gives 1.5 and raw -4096 gives -1,
                                // where integer division would turn 6144 into 1.
                                m.OBJI.Items[j].TransX = (float)read.ReadInt32() / 4096;
                                m.OBJI.Items[j].TransY = (float)read.ReadInt32() / 4096;
                                m.OBJI.Items[j].TransZ = (float)read.ReadInt32() / 4096;

                                m.OBJI.Items[j].RotX = (float)read.ReadInt32() / 4096;
                                m.OBJI.Items[j].RotY = (float)read.ReadInt32() / 4096;
                                m.OBJI.Items[j].RotZ = (float)read.ReadInt32() / 4096;

                                m.OBJI.Items[j].ScaleX = (float)read.ReadInt32() / 4096;
                                m.OBJI.Items[j].ScaleY = (float)read.ReadInt32() / 4096;
                                m.OBJI.Items[j].ScaleZ = (float)read.ReadInt32() / 4096;

                                // ObjectID stays as its two raw bytes in file order; the list
                                // shows them as hex, and the map lookup below builds its resource
                                // name from the same text.
                                m.OBJI.Items[j].ObjectID = read.ReadBytes(2);

                                m.OBJI.Items[j].RouteID = read.ReadInt16();

                                m.OBJI.Items[j].Setting1 = read.ReadBytes(4);
                                m.OBJI.Items[j].Setting2 = read.ReadBytes(4);
                                m.OBJI.Items[j].Setting3 = read.ReadBytes(4);
                                m.OBJI.Items[j].Setting4 = read.ReadBytes(4);

                                // Only a stored value of exactly 1 reads as true; 0, 2 or any
                                // other value reads as false.
                                m.OBJI.Items[j].TT = read.ReadInt32() == 1;

                                // The cells follow the file order of the fields, and floats are
                                // shown in the current culture's format.
                                lvi.SubItems.Add(m.OBJI.Items[j].TransX.ToString());
                                lvi.SubItems.Add(m.OBJI.Items[j].TransY.ToString());
                                lvi.SubItems.Add(m.OBJI.Items[j].TransZ.ToString());

                                lvi.SubItems.Add(m.OBJI.Items[j].RotX.ToString());
                                lvi.SubItems.Add(m.OBJI.Items[j].RotY.ToString());
                                lvi.SubItems.Add(m.OBJI.Items[j].RotZ.ToString());

                                lvi.SubItems.Add(m.OBJI.Items[j].ScaleX.ToString());
                                lvi.SubItems.Add(m.OBJI.Items[j].ScaleY.ToString());
                                lvi.SubItems.Add(m.OBJI.Items[j].ScaleZ.ToString());

                                // Raw bytes are shown as unbroken hex, the format AddRow also
                                // uses, and stringtobyte turns such text back into the same bytes.
                                lvi.SubItems.Add(BitConverter.ToString(m.OBJI.Items[j].ObjectID).Replace("-", ""));

                                lvi.SubItems.Add(m.OBJI.Items[j].RouteID.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.OBJI.Items[j].Setting1).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.OBJI.Items[j].Setting2).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.OBJI.Items[j].Setting3).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.OBJI.Items[j].Setting4).Replace("-", ""));

                                lvi.SubItems.Add(m.OBJI.Items[j].TT.ToString());

                                // The row is added before the marker, so the row position follows
                                // j and the marker added next follows the same order.
                                listView1.Items.Add(lvi);

                                // The map looks for a bitmap resource named "OBJ_" plus the
                                // ObjectID hex. When the two ID bytes are 6D and 00, the name also
                                // gets "_" and Setting1 read as a 32-bit integer by BitConverter
                                // in the machine's byte order, so Setting1 02 00 00 00 gives
                                // "OBJ_6D00_2" on a little-endian machine. A bitmap that is found
                                // is fetched again and passed with the position and RotY;
                                // otherwise the marker is added without one.
                                if (Properties.Resources.ResourceManager.GetObject("OBJ_" + BitConverter.ToString(m.OBJI.Items[j].ObjectID).Replace("-", "") + ((m.OBJI.Items[j].ObjectID[0] == 0x6D && m.OBJI.Items[j].ObjectID[1] == 0) ? "_" + BitConverter.ToInt32(m.OBJI.Items[j].Setting1, 0) : "")) != null)
                                    nkmEditorControl1.OBJI.Add(m.OBJI.Items[j].TransX, m.OBJI.Items[j].TransY, m.OBJI.Items[j].TransZ, m.OBJI.Items[j].RotY,
                                        (Bitmap)Properties.Resources.ResourceManager.GetObject("OBJ_" + BitConverter.ToString(m.OBJI.Items[j].ObjectID).Replace("-", "")
                                            + ((m.OBJI.Items[j].ObjectID[0] == 0x6D && m.OBJI.Items[j].ObjectID[1] == 0) ? "_" + BitConverter.ToInt32(m.OBJI.Items[j].Setting1, 0) : "")));
                                else nkmEditorControl1.OBJI.Add(m.OBJI.Items[j].TransX, m.OBJI.Items[j].TransY, m.OBJI.Items[j].TransZ, m.OBJI.Items[j].RotY);
                            }

                            break;
                        // PATH is a 32-bit count followed by 4-byte entries: a byte Index, a byte
                        // loop flag and a 16-bit point count.
                        case ("PATH"):
                            m.PATH.ID = ID;
                            m.PATH.NrItem = read.ReadInt32();

                            for (j = 0; j < m.PATH.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.PATH.Items.Add(new PATh());

                                // Index is a single unsigned byte, so it ranges from 0 to 255.
                                m.PATH.Items[j].Index = read.ReadByte();
                                // Only a byte of exactly 1 reads as a looping route; any other
                                // value reads as false.
                                m.PATH.Items[j].Loop = read.ReadByte() == 0x1;

                                m.PATH.Items[j].NrPoit = read.ReadInt16();

                                lvi.SubItems.Add(m.PATH.Items[j].Index.ToString());
                                lvi.SubItems.Add(m.PATH.Items[j].Loop.ToString());

                                lvi.SubItems.Add(m.PATH.Items[j].NrPoit.ToString());

                                listView2.Items.Add(lvi);
                            }

                            break;
                        // POIT is a 32-bit count followed by 20-byte entries of three fixed-point
                        // coordinates, two 16-bit numbers and 4 raw bytes.
                        case ("POIT"):
                            m.POIT.ID = ID;
                            m.POIT.NrItem = read.ReadInt32();

                            for (j = 0; j < m.POIT.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.POIT.Items.Add(new POIt());

                                m.POIT.Items[j].X = (float)read.ReadInt32() / 4096;
                                m.POIT.Items[j].Y = (float)read.ReadInt32() / 4096;
                                m.POIT.Items[j].Z = (float)read.ReadInt32() / 4096;

                                // Nr and Duration are signed 16-bit values, shown as plain
                                // numbers.
                                m.POIT.Items[j].Nr = read.ReadInt16();
                                m.POIT.Items[j].Duration = read.ReadInt16();

                                m.POIT.Items[j].Setting1 = read.ReadBytes(4);

                                lvi.SubItems.Add(m.POIT.Items[j].X.ToString());
                                lvi.SubItems.Add(m.POIT.Items[j].Y.ToString());
                                lvi.SubItems.Add(m.POIT.Items[j].Z.ToString());

                                lvi.SubItems.Add(m.POIT.Items[j].Nr.ToString());
                                lvi.SubItems.Add(m.POIT.Items[j].Duration.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.POIT.Items[j].Setting1).Replace("-", ""));

                                listView3.Items.Add(lvi);

                                // Each point marker gets its Nr and a fixed 5, as the POIT case of
                                // AddItem passes them.
                                nkmEditorControl1.POIT.Add(m.POIT.Items[j].X, m.POIT.Items[j].Y, m.POIT.Items[j].Z, m.POIT.Items[j].Nr, 5);
                            }

                            break;
                        // STAG is not a list: after the ID come a 16-bit NrItem and a 16-bit
                        // nrLap, and the rest of the section is kept whole as raw bytes.
                        case ("STAG"):
                            m.STAG.ID = ID;
                            m.STAG.NrItem = read.ReadInt16();
                            m.STAG.nrLap = read.ReadInt16();
                            // The section's size is taken as the distance to the next offset in
                            // the table, less the 8 bytes of ID and the two 16-bit fields, which
                            // gives the raw data length: offsets 0x100 and 0x12C give 0x2C - 8 =
                            // 36 bytes.
                            int sLength = m.Header.SectionOffset[i + 1] - m.Header.SectionOffset[i] - 0x8;

                            m.STAG.data = read.ReadBytes(sLength);

                            // One fixed row, numbered 1, shows nrLap; the MEPO case renames this
                            // column if that section is present.
                            lvi = new ListViewItem(1.ToString());
                            lvi.SubItems.Add(m.STAG.nrLap.ToString());

                            listView4.Items.Add(lvi);
                            break;
                        // KTPS is a 32-bit count followed by 28-byte entries of six fixed-point
                        // values, 2 padding bytes and a 16-bit Index; the KTP2, KTPC and KTPM
                        // cases below read the same layout.
                        case ("KTPS"):
                            m.KTPS.ID = ID;
                            m.KTPS.NrItem = read.ReadInt32();

                            for (j = 0; j < m.KTPS.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.KTPS.Items.Add(new KTPs());

                                m.KTPS.Items[j].TransX = (float)read.ReadInt32() / 4096;
                                m.KTPS.Items[j].TransY = (float)read.ReadInt32() / 4096;
                                m.KTPS.Items[j].TransZ = (float)read.ReadInt32() / 4096;

                                m.KTPS.Items[j].RotateX = (float)read.ReadInt32() / 4096;
                                m.KTPS.Items[j].RotateY = (float)read.ReadInt32() / 4096;
                                m.KTPS.Items[j].RotateZ = (float)read.ReadInt32() / 4096;

                                // The 2 padding bytes are kept rather than skipped, so the row
                                // shows them as hex exactly as read.
                                m.KTPS.Items[j].Padding = read.ReadBytes(2);
                                m.KTPS.Items[j].Index = read.ReadInt16();

                                lvi.SubItems.Add(m.KTPS.Items[j].TransX.ToString());
                                lvi.SubItems.Add(m.KTPS.Items[j].TransY.ToString());
                                lvi.SubItems.Add(m.KTPS.Items[j].TransZ.ToString());

                                lvi.SubItems.Add(m.KTPS.Items[j].RotateX.ToString());
                                lvi.SubItems.Add(m.KTPS.Items[j].RotateY.ToString());
                                lvi.SubItems.Add(m.KTPS.Items[j].RotateZ.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.KTPS.Items[j].Padding).Replace("-", ""));

                                lvi.SubItems.Add(m.KTPS.Items[j].Index.ToString());

                                listView5.Items.Add(lvi);

                                // Start markers carry the start bitmap and RotateY, the only
                                // rotation passed to the map.
                                nkmEditorControl1.KTPS.Add(m.KTPS.Items[j].TransX, m.KTPS.Items[j].TransY, m.KTPS.Items[j].TransZ, m.KTPS.Items[j].RotateY, Properties.Resources.start);

                            }
                            break;
                        // KTPJ entries come in two sizes: 28 bytes with no index field, or 32
                        // bytes ending in a 32-bit Index. The check below picks the size for the
                        // whole section.
                        case ("KTPJ"):
                            m.KTPJ.ID = ID;
                            m.KTPJ.NrItem = read.ReadInt32();

                            for (j = 0; j < m.KTPJ.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.KTPJ.Items.Add(new KTPj());

                                m.KTPJ.Items[j].TransX = (float)read.ReadInt32() / 4096;
                                m.KTPJ.Items[j].TransY = (float)read.ReadInt32() / 4096;
                                m.KTPJ.Items[j].TransZ = (float)read.ReadInt32() / 4096;

                                m.KTPJ.Items[j].RotateX = (float)read.ReadInt32() / 4096;
                                m.KTPJ.Items[j].RotateY = (float)read.ReadInt32() / 4096;
                                m.KTPJ.Items[j].RotateZ = (float)read.ReadInt32() / 4096;

                                // EnemyPositionID and ItemPositionID are 16-bit values shown as
                                // read; nothing here checks them against the other sections.
                                m.KTPJ.Items[j].EnemyPositionID = read.ReadInt16();
                                m.KTPJ.Items[j].ItemPositionID = read.ReadInt16();

                                // The body size is the distance to the next offset less the 8-byte
                                // ID and count, and dividing it by 32 decides the layout. Ten
                                // entries in a 328-byte section give 320 / 32 = 10, so Index is
                                // read. Ten 28-byte entries give 280 / 32 = 8, so Index is not
                                // read and the next entry starts right after ItemPositionID.
                                if ((m.Header.SectionOffset[i + 1] - m.Header.SectionOffset[i] - 0x8) / 32 == m.KTPJ.NrItem)
                                {
                                    m.KTPJ.Items[j].Index = read.ReadInt32();
                                }
                                else
                                {
                                    // Without a stored index, Index is set to the entry's position
                                    // in the section, 0 for the first.
                                    m.KTPJ.Items[j].Index = j;
                                }

                                lvi.SubItems.Add(m.KTPJ.Items[j].TransX.ToString());
                                lvi.SubItems.Add(m.KTPJ.Items[j].TransY.ToString());
                                lvi.SubItems.Add(m.KTPJ.Items[j].TransZ.ToString());

                                lvi.SubItems.Add(m.KTPJ.Items[j].RotateX.ToString());
                                lvi.SubItems.Add(m.KTPJ.Items[j].RotateY.ToString());
                                lvi.SubItems.Add(m.KTPJ.Items[j].RotateZ.ToString());

                                lvi.SubItems.Add(m.KTPJ.Items[j].EnemyPositionID.ToString());
                                lvi.SubItems.Add(m.KTPJ.Items[j].ItemPositionID.ToString());

                                lvi.SubItems.Add(m.KTPJ.Items[j].Index.ToString());

                                listView6.Items.Add(lvi);

                                // KTPJ markers take the position only, in orange; the rotations
                                // and the two IDs stay in the row.
                                nkmEditorControl1.KTPJ.Add(m.KTPJ.Items[j].TransX, m.KTPJ.Items[j].TransY, m.KTPJ.Items[j].TransZ, Color.Orange);
                            }
                            break;
                        // KTP2 has the same 28-byte layout and column order as KTPS, drawn as
                        // light sky blue markers without a bitmap.
                        case ("KTP2"):
                            m.KTP2.ID = ID;
                            m.KTP2.NrItem = read.ReadInt32();

                            for (j = 0; j < m.KTP2.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.KTP2.Items.Add(new KTP2());

                                m.KTP2.Items[j].TransX = (float)read.ReadInt32() / 4096;
                                m.KTP2.Items[j].TransY = (float)read.ReadInt32() / 4096;
                                m.KTP2.Items[j].TransZ = (float)read.ReadInt32() / 4096;

                                m.KTP2.Items[j].RotateX = (float)read.ReadInt32() / 4096;
                                m.KTP2.Items[j].RotateY = (float)read.ReadInt32() / 4096;
                                m.KTP2.Items[j].RotateZ = (float)read.ReadInt32() / 4096;

                                m.KTP2.Items[j].Padding = read.ReadBytes(2);
                                m.KTP2.Items[j].Index = read.ReadInt16();

                                lvi.SubItems.Add(m.KTP2.Items[j].TransX.ToString());
                                lvi.SubItems.Add(m.KTP2.Items[j].TransY.ToString());
                                lvi.SubItems.Add(m.KTP2.Items[j].TransZ.ToString());

                                lvi.SubItems.Add(m.KTP2.Items[j].RotateX.ToString());
                                lvi.SubItems.Add(m.KTP2.Items[j].RotateY.ToString());
                                lvi.SubItems.Add(m.KTP2.Items[j].RotateZ.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.KTP2.Items[j].Padding).Replace("-", ""));

                                lvi.SubItems.Add(m.KTP2.Items[j].Index.ToString());

                                listView7.Items.Add(lvi);

                                nkmEditorControl1.KTP2.Add(m.KTP2.Items[j].TransX, m.KTP2.Items[j].TransY, m.KTP2.Items[j].TransZ, Color.LightSkyBlue);

                            }
                            break;
                        // KTPC has the same layout as KTPS, drawn in deep pink without a bitmap.
                        case ("KTPC"):
                            m.KTPC.ID = ID;
                            m.KTPC.NrItem = read.ReadInt32();

                            for (j = 0; j < m.KTPC.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.KTPC.Items.Add(new KTPc());

                                m.KTPC.Items[j].TransX = (float)read.ReadInt32() / 4096;
                                m.KTPC.Items[j].TransY = (float)read.ReadInt32() / 4096;
                                m.KTPC.Items[j].TransZ = (float)read.ReadInt32() / 4096;

                                m.KTPC.Items[j].RotateX = (float)read.ReadInt32() / 4096;
                                m.KTPC.Items[j].RotateY = (float)read.ReadInt32() / 4096;
                                m.KTPC.Items[j].RotateZ = (float)read.ReadInt32() / 4096;

                                m.KTPC.Items[j].Padding = read.ReadBytes(2);
                                m.KTPC.Items[j].Index = read.ReadInt16();

                                lvi.SubItems.Add(m.KTPC.Items[j].TransX.ToString());
                                lvi.SubItems.Add(m.KTPC.Items[j].TransY.ToString());
                                lvi.SubItems.Add(m.KTPC.Items[j].TransZ.ToString());

                                lvi.SubItems.Add(m.KTPC.Items[j].RotateX.ToString());
                                lvi.SubItems.Add(m.KTPC.Items[j].RotateY.ToString());
                                lvi.SubItems.Add(m.KTPC.Items[j].RotateZ.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.KTPC.Items[j].Padding).Replace("-", ""));

                                lvi.SubItems.Add(m.KTPC.Items[j].Index.ToString());

                                listView8.Items.Add(lvi);

                                nkmEditorControl1.KTPC.Add(m.KTPC.Items[j].TransX, m.KTPC.Items[j].TransY, m.KTPC.Items[j].TransZ, Color.DeepPink);

                            }
                            break;
                        // KTPM has the same layout as KTPS, drawn in purple without a bitmap.
                        case ("KTPM"):
                            m.KTPM.ID = ID;
                            m.KTPM.NrItem = read.ReadInt32();

                            for (j = 0; j < m.KTPM.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.KTPM.Items.Add(new KTPm());

                                m.KTPM.Items[j].TransX = (float)read.ReadInt32() / 4096;
                                m.KTPM.Items[j].TransY = (float)read.ReadInt32() / 4096;
                                m.KTPM.Items[j].TransZ = (float)read.ReadInt32() / 4096;

                                m.KTPM.Items[j].RotateX = (float)read.ReadInt32() / 4096;
                                m.KTPM.Items[j].RotateY = (float)read.ReadInt32() / 4096;
                                m.KTPM.Items[j].RotateZ = (float)read.ReadInt32() / 4096;

                                m.KTPM.Items[j].Padding = read.ReadBytes(2);
                                m.KTPM.Items[j].Index = read.ReadInt16();

                                lvi.SubItems.Add(m.KTPM.Items[j].TransX.ToString());
                                lvi.SubItems.Add(m.KTPM.Items[j].TransY.ToString());
                                lvi.SubItems.Add(m.KTPM.Items[j].TransZ.ToString());

                                lvi.SubItems.Add(m.KTPM.Items[j].RotateX.ToString());
                                lvi.SubItems.Add(m.KTPM.Items[j].RotateY.ToString());
                                lvi.SubItems.Add(m.KTPM.Items[j].RotateZ.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.KTPM.Items[j].Padding).Replace("-", ""));

                                lvi.SubItems.Add(m.KTPM.Items[j].Index.ToString());

                                listView9.Items.Add(lvi);

                                nkmEditorControl1.KTPM.Add(m.KTPM.Items[j].TransX, m.KTPM.Items[j].TransY, m.KTPM.Items[j].TransZ, Color.Purple);

                            }
                            break;
                        // CPOI is a 32-bit count followed by 36-byte entries of six fixed-point
                        // values, two 4-byte raw fields and two 16-bit numbers.
                        case ("CPOI"):
                            m.CPOI.ID = ID;
                            m.CPOI.NrItem = read.ReadInt32();

                            for (j = 0; j < m.CPOI.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.CPOI.Items.Add(new CPOi());

                                m.CPOI.Items[j].X1 = (float)read.ReadInt32() / 4096;
                                m.CPOI.Items[j].Y1 = (float)read.ReadInt32() / 4096;
                                m.CPOI.Items[j].X2 = (float)read.ReadInt32() / 4096;
                                m.CPOI.Items[j].Y2 = (float)read.ReadInt32() / 4096;

                                // Sin and Cos are divided by 4096 like the coordinates, so a raw
                                // 4096 shows as 1.
                                m.CPOI.Items[j].Sin = (float)read.ReadInt32() / 4096;
                                m.CPOI.Items[j].Cos = (float)read.ReadInt32() / 4096;

                                // Setting1 and SData are 4 raw bytes each, shown as hex.
                                m.CPOI.Items[j].Setting1 = read.ReadBytes(4);
                                m.CPOI.Items[j].SData = read.ReadBytes(4);

                                m.CPOI.Items[j].KeyPoint = read.ReadInt16();
                                m.CPOI.Items[j].RespawnID = read.ReadInt16();

                                lvi.SubItems.Add(m.CPOI.Items[j].X1.ToString());
                                lvi.SubItems.Add(m.CPOI.Items[j].Y1.ToString());
                                lvi.SubItems.Add(m.CPOI.Items[j].X2.ToString());
                                lvi.SubItems.Add(m.CPOI.Items[j].Y2.ToString());

                                lvi.SubItems.Add(m.CPOI.Items[j].Sin.ToString());
                                lvi.SubItems.Add(m.CPOI.Items[j].Cos.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.CPOI.Items[j].Setting1).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.CPOI.Items[j].SData).Replace("-", ""));
                                
                                lvi.SubItems.Add(m.CPOI.Items[j].KeyPoint.ToString());
                                lvi.SubItems.Add(m.CPOI.Items[j].RespawnID.ToString());

                                listView10.Items.Add(lvi);

                                nkmEditorControl1.CPOI.Add(m.CPOI.Items[j].X1, m.CPOI.Items[j].Y1, m.CPOI.Items[j].X2, m.CPOI.Items[j].Y2);
                            }
                            break;
                        // CPAT is a 32-bit count followed by 12-byte entries: 16-bit Start and
                        // Length, three GoesTo and three ComesFrom bytes, and a 16-bit
                        // SectionOrder. No map marker is drawn for it.
                        case ("CPAT"):
                            m.CPAT.ID = ID;
                            m.CPAT.NrItem = read.ReadInt32();

                            for (j = 0; j < m.CPAT.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.CPAT.Items.Add(new CPAt());

                                m.CPAT.Items[j].Start = read.ReadInt16();
                                m.CPAT.Items[j].Length = read.ReadInt16();

                                // The six link bytes are read as signed values, so 0xFF shows as
                                // -1 and values range from -128 to 127.
                                m.CPAT.Items[j].GoesTo1 = read.ReadSByte();
                                m.CPAT.Items[j].GoesTo2 = read.ReadSByte();
                                m.CPAT.Items[j].GoesTo3 = read.ReadSByte();

                                m.CPAT.Items[j].ComesFrom1 = read.ReadSByte();
                                m.CPAT.Items[j].ComesFrom2 = read.ReadSByte();
                                m.CPAT.Items[j].ComesFrom3 = read.ReadSByte();

                                // SectionOrder is a signed 16-bit value, shown as read.
                                m.CPAT.Items[j].SectionOrder = read.ReadInt16();

                                lvi.SubItems.Add(m.CPAT.Items[j].Start.ToString());
                                lvi.SubItems.Add(m.CPAT.Items[j].Length.ToString());

                                lvi.SubItems.Add(m.CPAT.Items[j].GoesTo1.ToString());
                                lvi.SubItems.Add(m.CPAT.Items[j].GoesTo2.ToString());
                                lvi.SubItems.Add(m.CPAT.Items[j].GoesTo3.ToString());

                                lvi.SubItems.Add(m.CPAT.Items[j].ComesFrom1.ToString());
                                lvi.SubItems.Add(m.CPAT.Items[j].ComesFrom2.ToString());
                                lvi.SubItems.Add(m.CPAT.Items[j].ComesFrom3.ToString());

                                lvi.SubItems.Add(m.CPAT.Items[j].SectionOrder.ToString());

                                listView11.Items.Add(lvi);
                            }
                            break;
                        // IPOI entries come in two sizes: 16 bytes (three coordinates and
                        // Setting1), or 20 bytes with Setting2 after them.
                        case ("IPOI"):
                            m.IPOI.ID = ID;
                            m.IPOI.NrItem = read.ReadInt32();

                            for (j = 0; j < m.IPOI.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.IPOI.Items.Add(new IPOi());

                                m.IPOI.Items[j].X = (float)read.ReadInt32() / 4096;
                                m.IPOI.Items[j].Y = (float)read.ReadInt32() / 4096;
                                m.IPOI.Items[j].Z = (float)read.ReadInt32() / 4096;

                                m.IPOI.Items[j].Setting1 = read.ReadBytes(4);

                                // The body size divided by 20 decides the layout. Five entries in
                                // a 100-byte body give 100 / 20 = 5, so Setting2 is read; five
                                // entries in an 80-byte body give 80 / 20 = 4, so it is not read.
                                if ((m.Header.SectionOffset[i + 1] - m.Header.SectionOffset[i] - 0x8) / 20 == m.IPOI.NrItem)
                                {
                                    m.IPOI.Items[j].Setting2 = read.ReadBytes(4);
                                }
                                else
                                {
                                    // Four zero bytes fill Setting2 when the file has none, so the
                                    // hex formatting below has an array to work on.
                                    m.IPOI.Items[j].Setting2 = new byte[4];
                                }

                                lvi.SubItems.Add(m.IPOI.Items[j].X.ToString());
                                lvi.SubItems.Add(m.IPOI.Items[j].Y.ToString());
                                lvi.SubItems.Add(m.IPOI.Items[j].Z.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.IPOI.Items[j].Setting1).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.IPOI.Items[j].Setting2).Replace("-", ""));
                                listView12.Items.Add(lvi);

                                // IPOI markers get 0 and a fixed 5, as in the IPOI case of
                                // AddItem.
                                nkmEditorControl1.IPOI.Add(m.IPOI.Items[j].X, m.IPOI.Items[j].Y, m.IPOI.Items[j].Z, 0, 5);
                            }
                            break;
                        // IPAT uses the CPAT layout, except that its last 16-bit field is named
                        // Setting1.
                        case ("IPAT"):
                            m.IPAT.ID = ID;
                            m.IPAT.NrItem = read.ReadInt32();

                            for (j = 0; j < m.IPAT.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.IPAT.Items.Add(new IPAt());

                                m.IPAT.Items[j].Start = read.ReadInt16();
                                m.IPAT.Items[j].Length = read.ReadInt16();

                                m.IPAT.Items[j].GoesTo1 = read.ReadSByte();
                                m.IPAT.Items[j].GoesTo2 = read.ReadSByte();
                                m.IPAT.Items[j].GoesTo3 = read.ReadSByte();
                                m.IPAT.Items[j].ComesFrom1 = read.ReadSByte();
                                m.IPAT.Items[j].ComesFrom2 = read.ReadSByte();
                                m.IPAT.Items[j].ComesFrom3 = read.ReadSByte();

                                // The last field is a 16-bit number shown in decimal, not as hex.
                                m.IPAT.Items[j].Setting1 = read.ReadInt16();

                                lvi.SubItems.Add(m.IPAT.Items[j].Start.ToString());
                                lvi.SubItems.Add(m.IPAT.Items[j].Length.ToString());

                                lvi.SubItems.Add(m.IPAT.Items[j].GoesTo1.ToString());
                                lvi.SubItems.Add(m.IPAT.Items[j].GoesTo2.ToString());
                                lvi.SubItems.Add(m.IPAT.Items[j].GoesTo3.ToString());

                                lvi.SubItems.Add(m.IPAT.Items[j].ComesFrom1.ToString());
                                lvi.SubItems.Add(m.IPAT.Items[j].ComesFrom2.ToString());
                                lvi.SubItems.Add(m.IPAT.Items[j].ComesFrom3.ToString());

                                lvi.SubItems.Add(m.IPAT.Items[j].Setting1.ToString());

                                listView13.Items.Add(lvi);
                            }
                            break;
                        // EPOI is a 32-bit count followed by 24-byte entries of four fixed-point
                        // values and two 4-byte raw fields.
                        case ("EPOI"):
                            m.EPOI.ID = ID;
                            m.EPOI.NrItem = read.ReadInt32();
                            // When an EPOI section is present, tabPage17 is taken out of
                            // tabControl1 before any entry is read, even when the count is 0, and
                            // it stays out for this window.
                            tabControl1.TabPages.Remove(tabPage17);

                            for (j = 0; j < m.EPOI.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.EPOI.Items.Add(new EPOi());

                                m.EPOI.Items[j].X = (float)read.ReadInt32() / 4096;
                                m.EPOI.Items[j].Y = (float)read.ReadInt32() / 4096;
                                m.EPOI.Items[j].Z = (float)read.ReadInt32() / 4096;
                                // PointSize uses the same 12-bit fixed point, and half of it is
                                // passed to the marker below: raw 0x14000 gives 20, so the marker
                                // gets 10.
                                m.EPOI.Items[j].PointSize = (float)read.ReadInt32() / 4096;

                                m.EPOI.Items[j].Setting1 = read.ReadBytes(4);
                                m.EPOI.Items[j].Setting2 = read.ReadBytes(4);

                                lvi.SubItems.Add(m.EPOI.Items[j].X.ToString());
                                lvi.SubItems.Add(m.EPOI.Items[j].Y.ToString());
                                lvi.SubItems.Add(m.EPOI.Items[j].Z.ToString());
                                lvi.SubItems.Add(m.EPOI.Items[j].PointSize.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.EPOI.Items[j].Setting1).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.EPOI.Items[j].Setting2).Replace("-", ""));

                                listView14.Items.Add(lvi);

                                nkmEditorControl1.EPOI.Add(m.EPOI.Items[j].X, m.EPOI.Items[j].Y, m.EPOI.Items[j].Z, 0, m.EPOI.Items[j].PointSize / 2);
                            }
                            break;
                        // EPAT has the same 12-byte layout as IPAT.
                        case ("EPAT"):
                            m.EPAT.ID = ID;
                            m.EPAT.NrItem = read.ReadInt32();
                            // An EPAT section removes tabPage18, in the same way EPOI removes
                            // tabPage17.
                            tabControl1.TabPages.Remove(tabPage18);

                            for (j = 0; j < m.EPAT.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.EPAT.Items.Add(new EPAt());

                                m.EPAT.Items[j].Start = read.ReadInt16();
                                m.EPAT.Items[j].Length = read.ReadInt16();

                                m.EPAT.Items[j].GoesTo1 = read.ReadSByte();
                                m.EPAT.Items[j].GoesTo2 = read.ReadSByte();
                                m.EPAT.Items[j].GoesTo3 = read.ReadSByte();
                                m.EPAT.Items[j].ComesFrom1 = read.ReadSByte();
                                m.EPAT.Items[j].ComesFrom2 = read.ReadSByte();
                                m.EPAT.Items[j].ComesFrom3 = read.ReadSByte();

                                m.EPAT.Items[j].Setting1 = read.ReadInt16();

                                lvi.SubItems.Add(m.EPAT.Items[j].Start.ToString());
                                lvi.SubItems.Add(m.EPAT.Items[j].Length.ToString());

                                lvi.SubItems.Add(m.EPAT.Items[j].GoesTo1.ToString());
                                lvi.SubItems.Add(m.EPAT.Items[j].GoesTo2.ToString());
                                lvi.SubItems.Add(m.EPAT.Items[j].GoesTo3.ToString());

                                lvi.SubItems.Add(m.EPAT.Items[j].ComesFrom1.ToString());
                                lvi.SubItems.Add(m.EPAT.Items[j].ComesFrom2.ToString());
                                lvi.SubItems.Add(m.EPAT.Items[j].ComesFrom3.ToString());

                                lvi.SubItems.Add(m.EPAT.Items[j].Setting1.ToString());

                                listView15.Items.Add(lvi);
                            }
                            break;
                        // MEPO has the same 24-byte layout as EPOI.
                        case ("MEPO"):
                            m.MEPO.ID = ID;
                            m.MEPO.NrItem = read.ReadInt32();
                            // A MEPO section removes tabPage15 and renames the STAG list view's
                            // second column, the one after the row number that shows nrLap. This
                            // happens whether STAG was read before or after it, since only the
                            // column header is touched.
                            tabControl1.TabPages.Remove(tabPage15);
                            listView4.Columns[1].Text = "Nr of Seconds";

                            for (j = 0; j < m.MEPO.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.MEPO.Items.Add(new MEPo());

                                m.MEPO.Items[j].X = (float)read.ReadInt32() / 4096;
                                m.MEPO.Items[j].Y = (float)read.ReadInt32() / 4096;
                                m.MEPO.Items[j].Z = (float)read.ReadInt32() / 4096;
                                m.MEPO.Items[j].PointSize = (float)read.ReadInt32() / 4096;

                                m.MEPO.Items[j].Setting1 = read.ReadBytes(4);
                                m.MEPO.Items[j].Setting2 = read.ReadBytes(4);

                                lvi.SubItems.Add(m.MEPO.Items[j].X.ToString());
                                lvi.SubItems.Add(m.MEPO.Items[j].Y.ToString());
                                lvi.SubItems.Add(m.MEPO.Items[j].Z.ToString());
                                lvi.SubItems.Add(m.MEPO.Items[j].PointSize.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.MEPO.Items[j].Setting1).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.MEPO.Items[j].Setting2).Replace("-", ""));
                                listView16.Items.Add(lvi);

                                nkmEditorControl1.MEPO.Add(m.MEPO.Items[j].X, m.MEPO.Items[j].Y, m.MEPO.Items[j].Z, 0, m.MEPO.Items[j].PointSize / 2);
                            }
                            break;
                        // MEPA is a 32-bit count followed by 20-byte entries of five raw 4-byte
                        // settings, and its presence removes tabPage16.
                        case ("MEPA"):
                            m.MEPA.ID = ID;
                            m.MEPA.NrItem = read.ReadInt32();
                            tabControl1.TabPages.Remove(tabPage16);

                            for (j = 0; j < m.MEPA.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.MEPA.Items.Add(new MEPa());

                                m.MEPA.Items[j].Setting1 = read.ReadBytes(4);
                                m.MEPA.Items[j].Setting2 = read.ReadBytes(4);
                                m.MEPA.Items[j].Setting3 = read.ReadBytes(4);
                                m.MEPA.Items[j].Setting4 = read.ReadBytes(4);
                                m.MEPA.Items[j].Setting5 = read.ReadBytes(4);

                                lvi.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting1).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting2).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting3).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting4).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting5).Replace("-", ""));
                                listView17.Items.Add(lvi);
                            }
                            break;
                        // AREA is a 32-bit count followed by 72-byte entries: six fixed-point
                        // values, ten 4-byte raw settings, a 3-byte one, a signed LinkedCame byte
                        // and a final 4-byte setting.
                        case ("AREA"):
                            m.AREA.ID = ID;
                            m.AREA.NrItem = read.ReadInt32();

                            for (j = 0; j < m.AREA.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.AREA.Items.Add(new AREa());

                                m.AREA.Items[j].TransX = (float)read.ReadInt32() / 4096;
                                m.AREA.Items[j].TransY = (float)read.ReadInt32() / 4096;
                                m.AREA.Items[j].TransZ = (float)read.ReadInt32() / 4096;

                                m.AREA.Items[j].Setting1 = (float)read.ReadInt32() / 4096;
                                m.AREA.Items[j].Setting2 = (float)read.ReadInt32() / 4096;
                                m.AREA.Items[j].Setting3 = (float)read.ReadInt32() / 4096;

                                m.AREA.Items[j].Setting4 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting5 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting6 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting7 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting8 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting9 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting10 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting11 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting12 = read.ReadBytes(4);
                                m.AREA.Items[j].Setting13 = read.ReadBytes(4);
                                // Setting14 takes 3 bytes and LinkedCame the byte after it,
                                // together one 4-byte span; AddItem allocates the same 3 bytes.
                                m.AREA.Items[j].Setting14 = read.ReadBytes(3);

                                // LinkedCame is read as a signed byte, so 0xFF reads as -1.
                                m.AREA.Items[j].LinkedCame = read.ReadSByte();
                                m.AREA.Items[j].Setting15 = read.ReadBytes(4);

                                lvi.SubItems.Add(m.AREA.Items[j].TransX.ToString());
                                lvi.SubItems.Add(m.AREA.Items[j].TransY.ToString());
                                lvi.SubItems.Add(m.AREA.Items[j].TransZ.ToString());

                                lvi.SubItems.Add(m.AREA.Items[j].Setting1.ToString());
                                lvi.SubItems.Add(m.AREA.Items[j].Setting2.ToString());
                                lvi.SubItems.Add(m.AREA.Items[j].Setting3.ToString());
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting4).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting5).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting6).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting7).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting8).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting9).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting10).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting11).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting12).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting13).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting14).Replace("-", ""));

                                lvi.SubItems.Add(m.AREA.Items[j].LinkedCame.ToString());
                                lvi.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting15).Replace("-", ""));

                                listView18.Items.Add(lvi);

                                // AREA markers get 0 and a fixed 5, like IPOI markers.
                                nkmEditorControl1.AREA.Add(m.AREA.Items[j].TransX, m.AREA.Items[j].TransY, m.AREA.Items[j].TransZ, 0, 5);
                            }
                            break;
                        // CAME is a 32-bit count followed by 76-byte entries: twelve fixed-point
                        // values in four groups of three, four 4-byte raw settings, five 16-bit
                        // numbers and a 2-byte tail.
                        case ("CAME"):
                            m.CAME.ID = ID;
                            m.CAME.NrItem = read.ReadInt32();

                            for (j = 0; j < m.CAME.NrItem; j++)
                            {
                                lvi = new ListViewItem((j + 1).ToString());

                                m.CAME.Items.Add(new CAMe());

                                m.CAME.Items[j].X1 = (float)read.ReadInt32() / 4096;
                                m.CAME.Items[j].Y1 = (float)read.ReadInt32() / 4096;
                                m.CAME.Items[j].Z1 = (float)read.ReadInt32() / 4096;

                                // Zero1 to Zero3 are converted like the other fixed-point values,
                                // so whatever the file holds there is shown as it is.
                                m.CAME.Items[j].Zero1 = (float)read.ReadInt32() / 4096;
                                m.CAME.Items[j].Zero2 = (float)(read.ReadInt32()) / 4096;
                                m.CAME.Items[j].Zero3 = (float)(read.ReadInt32()) / 4096;

                                m.CAME.Items[j].X2 = (float)read.ReadInt32() / 4096;
                                m.CAME.Items[j].Y2 = (float)read.ReadInt32() / 4096;
                                m.CAME.Items[j].Z2 = (float)read.ReadInt32() / 4096;

                                m.CAME.Items[j].X3 = (float)read.ReadInt32() / 4096;
                                m.CAME.Items[j].Y3 = (float)read.ReadInt32() / 4096;
                                m.CAME.Items[j].Z3 = (float)read.ReadInt32() / 4096;

                                m.CAME.Items[j].Setting1 = read.ReadBytes(4);
                                m.CAME.Items[j].Setting2 = read.ReadBytes(4);
                                m.CAME.Items[j].Setting3 = read.ReadBytes(4);
                                m.CAME.Items[j].Setting4 = read.ReadBytes(4);
                                
                                // LinkedRoute, RouteSpeed and ViewPointSpeed are signed 16-bit
                                // values, shown as read.
                                m.CAME.Items[j].LinkedRoute = read.ReadInt16();

                                m.CAME.Items[j].RouteSpeed = read.ReadInt16();
                                m.CAME.Items[j].ViewPointSpeed = read.ReadInt16();

                                // The stored 16-bit count is divided by 60.0 to give seconds, so
                                // 90 gives 1.5 seconds. The .0 keeps the division in floating
                                // point; dividing by 60 would drop the fraction and give 1.
                                m.CAME.Items[j].AnimLength = TimeSpan.FromSeconds(read.ReadInt16() / 60.0);

                                m.CAME.Items[j].NextCame = read.ReadInt16();

                                // The last 2 bytes of the entry are kept raw as Setting5.
                                m.CAME.Items[j].Setting5 = read.ReadBytes(2);

                                lvi.SubItems.Add(m.CAME.Items[j].X1.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].Y1.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].Z1.ToString());

                                lvi.SubItems.Add(m.CAME.Items[j].Zero1.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].Zero2.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].Zero3.ToString());

                                lvi.SubItems.Add(m.CAME.Items[j].X2.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].Y2.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].Z2.ToString());

                                lvi.SubItems.Add(m.CAME.Items[j].X3.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].Y3.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].Z3.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting1).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting2).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting3).Replace("-", ""));
                                lvi.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting4).Replace("-", ""));
                                
                                lvi.SubItems.Add(m.CAME.Items[j].LinkedRoute.ToString());

                                lvi.SubItems.Add(m.CAME.Items[j].RouteSpeed.ToString());
                                lvi.SubItems.Add(m.CAME.Items[j].ViewPointSpeed.ToString());

                                // The row shows AnimLength in seconds, so a stored 90 reads 1.5.
                                lvi.SubItems.Add(m.CAME.Items[j].AnimLength.TotalSeconds.ToString());

                                lvi.SubItems.Add(m.CAME.Items[j].NextCame.ToString());

                                lvi.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting5).Replace("-", ""));

                                listView19.Items.Add(lvi);

                                // The camera marker gets the three coordinate groups and leaves
                                // out the Zero values.
                                nkmEditorControl1.CAME.Add(m.CAME.Items[j].X1, m.CAME.Items[j].Y1, m.CAME.Items[j].Z1, m.CAME.Items[j].X2, m.CAME.Items[j].Y2, m.CAME.Items[j].Z2,
                                    m.CAME.Items[j].X3, m.CAME.Items[j].Y3, m.CAME.Items[j].Z3);
                            }
                            break;
                        // Any other ID ends loading, including bytes at an offset that is not a
                        // section start. A message box reports it, the reader and the form are
                        // closed, and return skips the Close() below. Sections parsed before this
                        // one have already filled their lists and views.
                        default:
                            MessageBox.Show("error");
                            read.Close();
                            Close();
                            return;
                    }
                }
            }
            // Reached after the last section, or straight away for a file that is not NKMD; this
            // closes the file stream.
            read.Close();
        }
    }
}
