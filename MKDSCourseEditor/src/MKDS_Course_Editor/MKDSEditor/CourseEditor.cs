/*
 * Opens a course editor window that loads a course's models and its nkm map file, draws them with
 * OpenGL and lets the user pick map objects. When the form loads, ReadCourseModel, ReadVModel,
 * ReadNKM and ParseNKM run in that order. Together they fill a set of parallel per-model lists
 * (model, renderer, transform, animation frames, time-trial flag, source object) that share one
 * index per drawn model. Every repaint goes through RenderFunc1, which draws each entry with the
 * static camera values X, Y, dist, ang and elev and records in m_PickingFrameBuffer which entry
 * ends up frontmost under the last mouse-up point. A mouse release repaints first and then reads
 * that record to select a map object and show it in the property grid through an OBJIProperty,
 * while a tree click selects by node order. The timer repaints with the control's Tag set to true
 * so that texture animations advance, and keys change the camera values directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using OpenTK;
using Tao.OpenGl;
using Tao.Platform.Windows;
using LibNDSFormats.NSBMD;
using LibNDSFormats.NSBTX;
using MKDS_Course_Editor.Properties;
using NSBTA_File = MKDS_Course_Editor.NSBTA.NSBTA.NSBTA_File;
using NSBTP_File = MKDS_Course_Editor.NSBTP.NSBTP.NSBTP_File;
using NSBCA_File = MKDS_Course_Editor.NSBCA.NSBCA.NSBCA_File;

namespace MKDS_Course_Editor.MKDSEditor
{
    /// <summary>
    /// Flat view of one map object, shown in the property grid when that object is picked. The
    /// byte-array properties receive the same array instances as the map item, so changing their
    /// bytes changes the item too. The float properties are copies.
    /// </summary>
    class OBJIProperty
    {
        /// <summary>
        /// MouseUp fills these from the item's TransX, TransY and TransZ, which ReadNKM has already
        /// divided by 4096. Setting them here only changes these fields. RenderFunc1 keeps drawing
        /// from its own pos list, so the model does not move.
        /// </summary>
        private float _X;
        private float _Y;
        private float _Z;

        /// <summary>
        /// These receive the item's stored rotations. ParseNKM copies the same values into the rot
        /// list, which RenderFunc1 hands to glRotatef as degrees, except that for D100 it first
        /// adds 90 on each axis.
        /// </summary>
        private float _RotationX;
        private float _RotationY;
        private float _RotationZ;

        /// <summary>
        /// These get the item's stored scale before ParseNKM divides it by getScale2. A question
        /// box whose model draws at 1.0 therefore shows 32 here.
        /// </summary>
        private float _ScaleX;
        private float _ScaleY;
        private float _ScaleZ;

        /// <summary>
        /// Holds the item's own 2-byte ObjectID array. ParseNKM has already chosen a model from its
        /// hex text at load time, so changing these bytes does not reload or swap the drawn model.
        /// </summary>
        private byte[] _Object;
        private byte[] _Setting1;
        private byte[] _Setting2;
        private byte[] _Setting3;
        private byte[] _Setting4;
        /// <summary>
        /// A bool copy of the item's TT field. Toggling it leaves the item's TT and the tt list
        /// that RenderFunc1 filters on unchanged.
        /// </summary>
        private bool _Setting5;

        /// <summary>
        /// Plain pass-through properties with no checks. Any float, including NaN or a negative
        /// value, is accepted.
        /// </summary>
        public float X { get { return _X; } set { _X = value; } }
        public float Y { get { return _Y; } set { _Y = value; } }
        public float Z { get { return _Z; } set { _Z = value; } }

        public float RotationX { get { return _RotationX; } set { _RotationX = value; } }
        public float RotationY { get { return _RotationY; } set { _RotationY = value; } }
        public float RotationZ { get { return _RotationZ; } set { _RotationZ = value; } }
        
        public float ScaleX { get { return _ScaleX; } set { _ScaleX = value; } }
        public float ScaleY { get { return _ScaleY; } set { _ScaleY = value; } }
        public float ScaleZ { get { return _ScaleZ; } set { _ScaleZ = value; } }

        /// <summary>
        /// Each array property returns and accepts the array reference itself. Assigning a new
        /// array replaces only this view's reference and not the map item's.
        /// </summary>
        public byte[] Object { get { return _Object; } set { _Object = value; } }
        public byte[] Setting1 { get { return _Setting1; } set { _Setting1 = value; } }
        public byte[] Setting2 { get { return _Setting2; } set { _Setting2 = value; } }
        public byte[] Setting3 { get { return _Setting3; } set { _Setting3 = value; } }
        public byte[] Setting4 { get { return _Setting4; } set { _Setting4 = value; } }
        /// <summary>
        /// Holds the object's time-trial flag, which ReadNKM sets only when the stored word equals
        /// 1.
        /// </summary>
        public bool Setting5 { get { return _Setting5; } set { _Setting5 = value; } }
    }

    public partial class CourseEditor : Form
    {

        /// <summary>
        /// Camera pan offsets. Because they are static, every CourseEditor instance shares them,
        /// and one editor's keys move the view of another. Z, X, A and S step them by 0.05, and
        /// Escape returns them to 0.
        /// </summary>
        public static float X = 0.0f;
        public static float Y = 0.0f;

        /// <summary>
        /// ang and elev are angles in degrees that RenderFunc1 passes to glRotatef. The arrow keys
        /// step them by 1, and T sets elev to 90 with ang at 0. dist is applied as a translation by
        /// -dist, so a larger value moves the scene away.
        /// </summary>
        public static float ang = 0.0f;
        public static float dist = 0.0f;
        public static float elev = 0.0f;

        private string path;
        private string path2;
        private string path3;
        /// <summary>
        /// Read only by getScale, which uses it to pick a fixed scale for the listed courses.
        /// </summary>
        private int course_id;

        /// <summary>
        /// Filled by ReadNKM. ParseNKM reads only its OBJI section to decide which object models to
        /// add.
        /// </summary>
        private nkm.nkmFile m;

        /// <summary>
        /// The lists from here down to aniframeR are parallel and share one index per drawn model.
        /// Index 0 is the course model, index 1 is the V model when that file exists, and map
        /// objects follow. Every loader must append to all of them together, or RenderFunc1 will
        /// pair the wrong transform, animation or time-trial flag with a model.
        /// </summary>
        List<NSBTA_File> ani = new List<NSBTA_File>();
        /// <summary>
        /// Only models[0] of each loaded file is drawn, counted for materials or given to a
        /// renderer.
        /// </summary>
        List<Nsbmd> nsbm = new List<Nsbmd>();

        /// <summary>
        /// Positions in course units. RenderFunc1 divides each one by the course model's modelScale
        /// before translating.
        /// </summary>
        List<Vector3> pos = new List<Vector3>();
        /// <summary>
        /// Rotations in degrees, applied by RenderFunc1 in X, Y, Z order.
        /// </summary>
        List<Vector3> rot = new List<Vector3>();
        /// <summary>
        /// Scales already divided by getScale2's per-ID factor. The entries for the course and V
        /// models are 1.0 and are never applied.
        /// </summary>
        List<Vector3> scale = new List<Vector3>();
        /// <summary>
        /// Time-trial flags. The course and V models get true, and map objects copy their item's
        /// TT.
        /// </summary>
        List<bool> tt = new List<bool>();
        /// <summary>
        /// Holds the nkm.OBJi a model came from, or null for the course models. MouseUp only reacts
        /// to entries that are OBJi.
        /// </summary>
        List<object> obj = new List<object>();

        /// <summary>
        /// One renderer per model. Each is built with the running material offset, so material
        /// numbers stay unique across all loaded models.
        /// </summary>
        List<NsbmdGlRenderer> renderers = new List<NsbmdGlRenderer>();
        /// <summary>
        /// Only ever set and never read.
        /// </summary>
        bool wrote = false;
        /// <summary>
        /// Stays false until the first RenderFunc1 finishes. That first pass is the only time each
        /// renderer gets its Model assigned.
        /// </summary>
        bool tex = false;

        //Selection
        private uint[] m_PickingFrameBuffer = new uint[3];
        /// <summary>
        /// The last mouse-up position in control pixels with the origin at the top left.
        /// RenderFunc1 flips Y to GL's bottom-left origin when it reads depth there. It stays (0,
        /// 0) until the first release, because MouseMove repaints without updating it.
        /// </summary>
        private Point mouse;
        
        /// <summary>
        /// Starts false, matching GL's default fill polygon mode.
        /// </summary>
        public bool wire = false;
        /// <summary>
        /// Not read anywhere.
        /// </summary>
        public int fix = 0;

        /// <summary>
        /// One int array per model, sized to that model's animation material-object count, or
        /// length 0 without an animation. RenderModel receives the same arrays every frame, so any
        /// values it writes into them carry over to the next frame.
        /// </summary>
        List<int[]> aniframeS = new List<int[]>();
        List<int[]> aniframeT = new List<int[]>();

        /// <summary>
        /// Same sizing and lifetime as the frame arrays above. One array per model is handed to
        /// RenderModel each frame.
        /// </summary>
        List<int[]> aniScaleS = new List<int[]>();
        List<int[]> aniScaleT = new List<int[]>();

        /// <summary>
        /// Appended last by each loader, in the same branch as the others, so its index stays
        /// aligned with ani.
        /// </summary>
        List<int[]> aniframeR = new List<int[]>();

        /// <summary>
        /// Index into the parallel lists. -1 means nothing is selected.
        /// </summary>
        int selected = -1;

        /// <summary>
        /// Only stores the folders and course id and prepares the GL surface. All file loading
        /// waits until CourseEditor_Load.
        /// </summary>
        public CourseEditor(string path, string path2, string path3, int course_id)
        {
            // Must run first, because it creates simpleOpenGlControl1 and the timer that the lines
            // below and the Load handler use.
            InitializeComponent();
            // The Paint handler casts Tag to bool, so Tag must hold a bool before the first paint.
            // False means a still frame. The timer sets it to true for one animated frame.
            simpleOpenGlControl1.Tag = false; // Paint Event
            this.path = path;
            this.path2 = path2;
            this.path3 = path3;
            this.course_id = course_id;
            // The GL context has to exist before CourseEditor_Load issues any Gl calls.
            simpleOpenGlControl1.InitializeContexts();
            // The wheel handler is attached here in code, while the designer attaches the
            // control's other mouse events.
            this.simpleOpenGlControl1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.simpleOpenGlControl1_MouseWheel);
        }
        /// <summary>
        /// A positive Delta (the wheel turned away from the user) raises dist. Since RenderFunc1
        /// translates by -dist, that pushes the scene further back.
        /// </summary>
        private void simpleOpenGlControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            // One standard wheel notch of 120 moves the camera by 0.12 units.
            dist += e.Delta / 1000.0f;
            // Refresh paints at once, so the new distance shows before the next timer tick.
            simpleOpenGlControl1.Refresh();
        }
        /// <summary>
        /// Runs once when the form first loads, after the constructor has created the GL context.
        /// </summary>
        private void CourseEditor_Load(object sender, EventArgs e)
        {
            // Sets the global GL state once, before any model is loaded or drawn.
            Gl.glEnable(Gl.GL_RESCALE_NORMAL);
            // With color material on, the glColor3f(1, 1, 1) that RenderFunc1 sets each frame
            // feeds the material color.
            Gl.glEnable(Gl.GL_COLOR_MATERIAL);
            Gl.glEnable(Gl.GL_DEPTH_TEST); // 3D Stuff
            Gl.glDisable(Gl.GL_CULL_FACE); // 3D Stuff
            Gl.glFrontFace(Gl.GL_CCW); // 3D Stuff
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glClearDepth(1.0f);
            // Alpha test with GREATER 0 drops fully transparent texels, and the blend function
            // then mixes the rest by their source alpha.
            Gl.glEnable(Gl.GL_ALPHA_TEST);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glAlphaFunc(Gl.GL_GREATER, 0.0f);
            // Dark grey is the color glClear paints before every frame.
            Gl.glClearColor(0.2f, 0.2f, 0.2f, 1.0f);

            // The order matters. The course model must take index 0 and the V model index 1 before
            // map objects are appended. ParseNKM also needs m, which ReadNKM fills.
            ReadCourseModel();
            ReadVModel();
            ReadNKM();
            ParseNKM();


            // The first paint happens only after all four loaders have filled the lists.
            // RenderFunc1 indexes them freely, so painting earlier would find them empty or
            // misaligned.
            this.simpleOpenGlControl1.Refresh();
        }
        /// <summary>
        /// Loads the course model as entry 0 of every parallel list, with identity transform and
        /// time-trial flag true, so it is always drawn. Its renderer starts at material offset 0.
        /// </summary>
        private void ReadCourseModel()
        {
            // File.OpenRead throws if course_model.nsbmd is missing, which ends the Load handler.
            // Only the texture and animation files are checked first.
            nsbm.Add(NsbmdLoader.LoadNsbmd(File.OpenRead(path + "\\unpack\\course_model.nsbmd")));
            // A null obj marks this entry as not selectable by MouseUp.
            obj.Add(null);
            pos.Add(new Vector3(0.0f, 0.0f, 0.0f));
            scale.Add(new Vector3(1.0f, 1.0f, 1.0f));
            rot.Add(new Vector3(0.0f, 0.0f, 0.0f));
            // The default renderer gives the course model's materials the first numbers.
            renderers.Add(new NsbmdGlRenderer());
            tt.Add(true);
            // Textures come from path2, while the model and animation come from path. Without the
            // file, the model keeps whatever textures it was loaded with.
            if (File.Exists(path2 + "\\unpack\\course_model.nsbtx"))
                nsbm[0].materials = NsbtxLoader.LoadNsbtx(File.OpenRead(path2 + "\\unpack\\course_model.nsbtx"), out nsbm[0].Textures, out nsbm[0].Palettes);

            // A failed texture match is swallowed, so a course with mismatched textures still
            // opens.
            try { nsbm[0].MatchTextures(); }
            catch { }

            // The frame arrays are sized to the animation's material-object count. With no
            // animation file, an empty NSBTA_File and zero-length arrays keep the lists aligned.
            if (File.Exists(path + "\\unpack\\course_model.nsbta"))
            {
                // Index 0 is correct here only because the course model is the first entry ever
                // added to ani.
                ani.Add(MKDS_Course_Editor.NSBTA.NSBTA.Read(path + "\\unpack\\course_model.nsbta"));
                aniframeS.Add(new int[ani[0].MAT.num_objs]);
                aniframeT.Add(new int[ani[0].MAT.num_objs]);
                aniframeR.Add(new int[ani[0].MAT.num_objs]);
                aniScaleS.Add(new int[ani[0].MAT.num_objs]);
                aniScaleT.Add(new int[ani[0].MAT.num_objs]);
            }
            else
            {
                // An empty NSBTA_File keeps ani aligned with nsbm. RenderFunc1 passes it together
                // with the zero-length arrays.
                ani.Add(new NSBTA_File());
                aniframeS.Add(new int[0]);
                aniframeT.Add(new int[0]);
                aniframeR.Add(new int[0]);
                aniScaleS.Add(new int[0]);
                aniScaleT.Add(new int[0]);
            }
        }
        /// <summary>
        /// Appends the V model as entry 1 only when its file exists. Otherwise, map objects start
        /// at index 1.
        /// </summary>
        private void ReadVModel()
        {
            // When this file is absent, nothing is appended. RenderFunc1 and the tree click
            // handler recheck File.Exists on this same path to know whether index 1 is the V
            // model, so the file must not appear or vanish while the editor is open.
            if (File.Exists(path + "\\unpack\\course_model_V.nsbmd"))
            {
                // Loaded from path like the course model, while its textures come from path2.
                nsbm.Add(NsbmdLoader.LoadNsbmd(File.OpenRead(path + "\\unpack\\course_model_V.nsbmd")));
                pos.Add(new Vector3(0.0f, 0.0f, 0.0f));
                obj.Add(null);
                scale.Add(new Vector3(1.0f, 1.0f, 1.0f));
                rot.Add(new Vector3(0.0f, 0.0f, 0.0f));
                tt.Add(true);
                // The renderer's material offset is the course model's material count, so the V
                // model's materials are numbered after the course model's.
                renderers.Add(new NsbmdGlRenderer(nsbm[0].models[0].Materials.Count));
                // As with the course model, a missing texture file leaves the model's own textures
                // in place.
                if (File.Exists(path2 + "\\unpack\\course_model_V.nsbtx"))
                    nsbm[1].materials = NsbtxLoader.LoadNsbtx(File.OpenRead(path2 + "\\unpack\\course_model_V.nsbtx"), out nsbm[1].Textures, out nsbm[1].Palettes);

                // A MatchTextures exception is swallowed here too, so the V model is still drawn.
                try { nsbm[1].MatchTextures(); }
                catch { }

                if (File.Exists(path + "\\unpack\\course_model_V.nsbta"))
                {
                    // ani[1] is right because this branch runs only after the course model took
                    // index 0.
                    ani.Add(MKDS_Course_Editor.NSBTA.NSBTA.Read(path + "\\unpack\\course_model_V.nsbta"));
                    aniframeS.Add(new int[ani[1].MAT.num_objs]);
                    aniframeT.Add(new int[ani[1].MAT.num_objs]);
                    aniframeR.Add(new int[ani[1].MAT.num_objs]);
                    aniScaleS.Add(new int[ani[1].MAT.num_objs]);
                    aniScaleT.Add(new int[ani[1].MAT.num_objs]);
                }
                else
                {
                    ani.Add(new NSBTA_File());
                    aniframeS.Add(new int[0]);
                    aniframeT.Add(new int[0]);
                    aniframeR.Add(new int[0]);
                    aniScaleS.Add(new int[0]);
                    aniScaleT.Add(new int[0]);
                }
            }
        }
        /// <summary>
        /// Parses course_map.nkm as little-endian. If the first 4 bytes are not "NKMD", nothing is
        /// read and m keeps its empty sections.
        /// </summary>
        private void ReadNKM()
        {
            // Throws if course_map.nkm is missing, after the models have already been loaded.
            EndianBinaryReader er = new EndianBinaryReader(File.OpenRead(path + "\\unpack\\course_map.nkm"), Endianness.LittleEndian);
            // A fresh nkmFile replaces any earlier one, so the sections hold only what this call
            // reads.
            m = new nkm.nkmFile();
            m.Header.Type = er.ReadString(Encoding.ASCII, 4);
            if (m.Header.Type == "NKMD")
            {
                // Kept as read and not interpreted.
                m.Header.Unknown1 = er.ReadInt16();
                m.Header.HeaderLength = er.ReadInt16();
                // The header is 8 bytes, followed by 4-byte section offsets. A HeaderLength of
                // 0x4C gives (0x4C - 8) / 4 = 17 offsets.
                m.Header.SectionOffset = new int[(m.Header.HeaderLength - 8) / 4];

                // The offsets are read in file order. The loop below visits sections in that same
                // order.
                for (int i = 0; i < m.Header.SectionOffset.Length; i++)
                {
                    m.Header.SectionOffset[i] = er.ReadInt32();
                }

                // Each offset is relative to the end of the header. Seeking to offset +
                // HeaderLength lands on the section's 4-byte ID.
                for (int i = 0; i < m.Header.SectionOffset.Length; i++)
                {
                    // Because each section is found by seeking to its own offset and dispatching
                    // on its ID, the order of IDs in the file does not matter.
                    er.BaseStream.Position = m.Header.SectionOffset[i] + m.Header.HeaderLength;
                    string ID = er.ReadString(Encoding.ASCII, 4);
                    // j is declared once and reused as the item index by every case.
                    int j;
                    switch (ID)
                    {
                        // Each OBJI entry is 0x3C bytes: nine 4-byte values (36), a 2-byte ID, a
                        // 2-byte route (4), four 4-byte settings (16) and a 4-byte flag (4).
                        case "OBJI":
                            m.OBJI.ID = ID;
                            // A count of 0 leaves Items as an empty list, so ParseNKM's loop adds
                            // nothing.
                            m.OBJI.NrItem = er.ReadInt32();
                            m.OBJI.Items = new List<nkm.OBJi>();
                            for (j = 0; j < m.OBJI.NrItem; j++)
                            {
                                // ij and item build list rows that are never attached to a
                                // control. They only format values.
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.OBJI.Items.Add(new nkm.OBJi());
                                // Coordinates, angles and scales are stored as fixed-point values
                                // with 12 fraction bits, so 8192 / 4096 gives 2.0 and -2048 gives
                                // -0.5.
                                m.OBJI.Items[j].TransX = er.ReadInt32() / 4096.0f;
                                m.OBJI.Items[j].TransY = er.ReadInt32() / 4096.0f;
                                m.OBJI.Items[j].TransZ = er.ReadInt32() / 4096.0f;

                                m.OBJI.Items[j].RotX = er.ReadInt32() / 4096.0f;
                                m.OBJI.Items[j].RotY = er.ReadInt32() / 4096.0f;
                                m.OBJI.Items[j].RotZ = er.ReadInt32() / 4096.0f;

                                m.OBJI.Items[j].ScaleX = er.ReadInt32() / 4096.0f;
                                m.OBJI.Items[j].ScaleY = er.ReadInt32() / 4096.0f;
                                m.OBJI.Items[j].ScaleZ = er.ReadInt32() / 4096.0f;

                                // The 2-byte object ID is kept raw. Its hex text, such as "6500",
                                // is the key ParseNKM switches on.
                                m.OBJI.Items[j].ObjectID = er.ReadBytes(2);
                                // Read as a signed 16-bit value, so the bytes FF FF give -1.
                                m.OBJI.Items[j].RouteID = er.ReadInt16();

                                m.OBJI.Items[j].Setting1 = er.ReadBytes(4);
                                m.OBJI.Items[j].Setting2 = er.ReadBytes(4);
                                m.OBJI.Items[j].Setting3 = er.ReadBytes(4);
                                m.OBJI.Items[j].Setting4 = er.ReadBytes(4);
                                // Only the exact value 1 counts as a time-trial object. Any other
                                // value reads as false.
                                m.OBJI.Items[j].TT = er.ReadInt32() == 1;
                                // For ID bytes 6D 00, the resource key gets "_" plus Setting1 read
                                // as a little-endian int. For example, Setting1 = 02 00 00 00
                                // gives "6D00_2". Every other ID uses just its hex text.
                                string objname = BitConverter.ToString(m.OBJI.Items[j].ObjectID).Replace("-", "") + (((m.OBJI.Items[j].ObjectID[0] == 0x6D) && (m.OBJI.Items[j].ObjectID[1] == 0x00)) ? "_" + BitConverter.ToInt32(m.OBJI.Items[j].Setting1, 0) : "");
                                if (Resources.ResourceManager.GetObject("OBJ_" + objname) != null)
                                {
                                }
                                else
                                {
                                }
                            }
                            break;
                        // Each PATH entry is 4 bytes: an index byte, a loop byte and a 16-bit
                        // point count.
                        case "PATH":
                            m.PATH.ID = ID;
                            m.PATH.NrItem = er.ReadInt32();
                            m.PATH.Items = new List<nkm.PATh>();
                            for (j = 0; j < m.PATH.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.PATH.Items.Add(new nkm.PATh());
                                m.PATH.Items[j].Index = er.ReadByte();
                                // Only a byte of exactly 1 makes Loop true.
                                m.PATH.Items[j].Loop = er.ReadByte() == 1;
                                m.PATH.Items[j].NrPoit = er.ReadInt16();

                                item.SubItems.Add(m.PATH.Items[j].Index.ToString());
                                item.SubItems.Add(m.PATH.Items[j].Loop.ToString());
                                item.SubItems.Add(m.PATH.Items[j].NrPoit.ToString());
                            }
                            break;
                        // Each POIT entry is 20 bytes: three fixed-point coordinates, two 16-bit
                        // values and 4 raw setting bytes.
                        case "POIT":
                            m.POIT.ID = ID;
                            m.POIT.NrItem = er.ReadInt32();
                            m.POIT.Items = new List<nkm.POIt>();
                            for (j = 0; j < m.POIT.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.POIT.Items.Add(new nkm.POIt());
                                m.POIT.Items[j].X = er.ReadInt32() / 4096.0f;
                                m.POIT.Items[j].Y = er.ReadInt32() / 4096.0f;
                                m.POIT.Items[j].Z = er.ReadInt32() / 4096.0f;
                                m.POIT.Items[j].Nr = er.ReadInt16();
                                m.POIT.Items[j].Duration = er.ReadInt16();
                                m.POIT.Items[j].Setting1 = er.ReadBytes(4);
                            }
                            break;
                        // Unlike the other sections, STAG has two 16-bit fields where the others
                        // have one 32-bit item count.
                        case "STAG":
                            {
                                m.STAG.ID = ID;
                                m.STAG.NrItem = er.ReadInt16();
                                m.STAG.nrLap = er.ReadInt16();
                                // Reads the rest of STAG as raw bytes, sized from the distance to
                                // the next section's offset minus 16. Offsets 0x100 and 0x12C give
                                // 0x2C - 16 = 28 bytes. This needs a following section, because it
                                // indexes SectionOffset[i + 1].
                                int size = m.Header.SectionOffset[i + 1] - m.Header.SectionOffset[i] - 16;
                                m.STAG.data = er.ReadBytes(size);
                                j = 1;
                                var item = new ListViewItem(j.ToString());
                                item.SubItems.Add(m.STAG.nrLap.ToString());
                            }
                            break;
                        // Each KTPS entry is 28 bytes: six fixed-point values (24), 2 padding
                        // bytes and a 16-bit index.
                        case "KTPS":
                            m.KTPS.ID = ID;
                            m.KTPS.NrItem = er.ReadInt32();
                            m.KTPS.Items = new List<nkm.KTPs>();
                            for (j = 0; j < m.KTPS.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.KTPS.Items.Add(new nkm.KTPs());
                                m.KTPS.Items[j].TransX = er.ReadInt32() / 4096.0f;
                                m.KTPS.Items[j].TransY = er.ReadInt32() / 4096.0f;
                                m.KTPS.Items[j].TransZ = er.ReadInt32() / 4096.0f;
                                m.KTPS.Items[j].RotateX = er.ReadInt32() / 4096.0f;
                                m.KTPS.Items[j].RotateY = er.ReadInt32() / 4096.0f;
                                m.KTPS.Items[j].RotateZ = er.ReadInt32() / 4096.0f;
                                // The padding is kept as raw bytes, and the row shows it as hex
                                // with the dashes removed.
                                m.KTPS.Items[j].Padding = er.ReadBytes(2);
                                m.KTPS.Items[j].Index = er.ReadInt16();

                                item.SubItems.Add(m.KTPS.Items[j].TransX.ToString());
                                item.SubItems.Add(m.KTPS.Items[j].TransY.ToString());
                                item.SubItems.Add(m.KTPS.Items[j].TransZ.ToString());
                                item.SubItems.Add(m.KTPS.Items[j].RotateX.ToString());
                                item.SubItems.Add(m.KTPS.Items[j].RotateY.ToString());
                                item.SubItems.Add(m.KTPS.Items[j].RotateZ.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.KTPS.Items[j].Padding).Replace("-", ""));
                                item.SubItems.Add(m.KTPS.Items[j].Index.ToString());
                            }
                            break;
                        // Each KTPJ entry is 28 bytes, or 0x20 when it carries the trailing 4-byte
                        // index that the check below detects.
                        case "KTPJ":
                            m.KTPJ.ID = ID;
                            m.KTPJ.NrItem = er.ReadInt32();
                            m.KTPJ.Items = new List<nkm.KTPj>();
                            for (j = 0; j < m.KTPJ.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.KTPJ.Items.Add(new nkm.KTPj());
                                m.KTPJ.Items[j].TransX = er.ReadInt32() / 4096.0f;
                                m.KTPJ.Items[j].TransY = er.ReadInt32() / 4096.0f;
                                m.KTPJ.Items[j].TransZ = er.ReadInt32() / 4096.0f;
                                m.KTPJ.Items[j].RotateX = er.ReadInt32() / 4096.0f;
                                m.KTPJ.Items[j].RotateY = er.ReadInt32() / 4096.0f;
                                m.KTPJ.Items[j].RotateZ = er.ReadInt32() / 4096.0f;
                                // Both IDs are signed 16-bit values read straight from the entry.
                                m.KTPJ.Items[j].EnemyPositionID = er.ReadInt16();
                                m.KTPJ.Items[j].ItemPositionID = er.ReadInt16();
                                // Entries carry a trailing 4-byte Index only when the section span
                                // minus its 8-byte head, divided by 0x20, equals the item count.
                                // For example, 10 items in a span of 0x148 gives (0x148 - 8) /
                                // 0x20 = 10. Otherwise, Index falls back to the item's position j.
                                if (((m.Header.SectionOffset[i + 1] - m.Header.SectionOffset[i]) - 8) / 0x20 == m.KTPJ.NrItem)
                                    m.KTPJ.Items[j].Index = er.ReadInt32();
                                else
                                    m.KTPJ.Items[j].Index = j;

                                item.SubItems.Add(m.KTPJ.Items[j].TransX.ToString());
                                item.SubItems.Add(m.KTPJ.Items[j].TransY.ToString());
                                item.SubItems.Add(m.KTPJ.Items[j].TransZ.ToString());
                                item.SubItems.Add(m.KTPJ.Items[j].RotateX.ToString());
                                item.SubItems.Add(m.KTPJ.Items[j].RotateY.ToString());
                                item.SubItems.Add(m.KTPJ.Items[j].RotateZ.ToString());
                                item.SubItems.Add(m.KTPJ.Items[j].EnemyPositionID.ToString());
                                item.SubItems.Add(m.KTPJ.Items[j].ItemPositionID.ToString());
                                item.SubItems.Add(m.KTPJ.Items[j].Index.ToString());
                            }
                            break;
                        // KTP2 entries share the 28-byte layout of KTPS.
                        case "KTP2":
                            m.KTP2.ID = ID;
                            m.KTP2.NrItem = er.ReadInt32();
                            m.KTP2.Items = new List<nkm.KTP2>();
                            for (j = 0; j < m.KTP2.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.KTP2.Items.Add(new nkm.KTP2());
                                m.KTP2.Items[j].TransX = er.ReadInt32() / 4096.0f;
                                m.KTP2.Items[j].TransY = er.ReadInt32() / 4096.0f;
                                m.KTP2.Items[j].TransZ = er.ReadInt32() / 4096.0f;
                                m.KTP2.Items[j].RotateX = er.ReadInt32() / 4096.0f;
                                m.KTP2.Items[j].RotateY = er.ReadInt32() / 4096.0f;
                                m.KTP2.Items[j].RotateZ = er.ReadInt32() / 4096.0f;
                                m.KTP2.Items[j].Padding = er.ReadBytes(2);
                                m.KTP2.Items[j].Index = er.ReadInt16();

                                item.SubItems.Add(m.KTP2.Items[j].TransX.ToString());
                                item.SubItems.Add(m.KTP2.Items[j].TransY.ToString());
                                item.SubItems.Add(m.KTP2.Items[j].TransZ.ToString());
                                item.SubItems.Add(m.KTP2.Items[j].RotateX.ToString());
                                item.SubItems.Add(m.KTP2.Items[j].RotateY.ToString());
                                item.SubItems.Add(m.KTP2.Items[j].RotateZ.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.KTP2.Items[j].Padding).Replace("-", ""));
                                item.SubItems.Add(m.KTP2.Items[j].Index.ToString());
                            }
                            break;
                        // KTPC entries share the 28-byte layout of KTPS.
                        case "KTPC":
                            m.KTPC.ID = ID;
                            m.KTPC.NrItem = er.ReadInt32();
                            m.KTPC.Items = new List<nkm.KTPc>();
                            for (j = 0; j < m.KTPC.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.KTPC.Items.Add(new nkm.KTPc());
                                m.KTPC.Items[j].TransX = er.ReadInt32() / 4096.0f;
                                m.KTPC.Items[j].TransY = er.ReadInt32() / 4096.0f;
                                m.KTPC.Items[j].TransZ = er.ReadInt32() / 4096.0f;
                                m.KTPC.Items[j].RotateX = er.ReadInt32() / 4096.0f;
                                m.KTPC.Items[j].RotateY = er.ReadInt32() / 4096.0f;
                                m.KTPC.Items[j].RotateZ = er.ReadInt32() / 4096.0f;
                                m.KTPC.Items[j].Padding = er.ReadBytes(2);
                                m.KTPC.Items[j].Index = er.ReadInt16();

                                item.SubItems.Add(m.KTPC.Items[j].TransX.ToString());
                                item.SubItems.Add(m.KTPC.Items[j].TransY.ToString());
                                item.SubItems.Add(m.KTPC.Items[j].TransZ.ToString());
                                item.SubItems.Add(m.KTPC.Items[j].RotateX.ToString());
                                item.SubItems.Add(m.KTPC.Items[j].RotateY.ToString());
                                item.SubItems.Add(m.KTPC.Items[j].RotateZ.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.KTPC.Items[j].Padding).Replace("-", ""));
                                item.SubItems.Add(m.KTPC.Items[j].Index.ToString());
                            }
                            break;
                        // KTPM entries share the 28-byte layout of KTPS.
                        case "KTPM":
                            m.KTPM.ID = ID;
                            m.KTPM.NrItem = er.ReadInt32();
                            m.KTPM.Items = new List<nkm.KTPm>();
                            for (j = 0; j < m.KTPM.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.KTPM.Items.Add(new nkm.KTPm());
                                m.KTPM.Items[j].TransX = er.ReadInt32() / 4096.0f;
                                m.KTPM.Items[j].TransY = er.ReadInt32() / 4096.0f;
                                m.KTPM.Items[j].TransZ = er.ReadInt32() / 4096.0f;
                                m.KTPM.Items[j].RotateX = er.ReadInt32() / 4096.0f;
                                m.KTPM.Items[j].RotateY = er.ReadInt32() / 4096.0f;
                                m.KTPM.Items[j].RotateZ = er.ReadInt32() / 4096.0f;
                                m.KTPM.Items[j].Padding = er.ReadBytes(2);
                                m.KTPM.Items[j].Index = er.ReadInt16();

                                item.SubItems.Add(m.KTPM.Items[j].TransX.ToString());
                                item.SubItems.Add(m.KTPM.Items[j].TransY.ToString());
                                item.SubItems.Add(m.KTPM.Items[j].TransZ.ToString());
                                item.SubItems.Add(m.KTPM.Items[j].RotateX.ToString());
                                item.SubItems.Add(m.KTPM.Items[j].RotateY.ToString());
                                item.SubItems.Add(m.KTPM.Items[j].RotateZ.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.KTPM.Items[j].Padding).Replace("-", ""));
                                item.SubItems.Add(m.KTPM.Items[j].Index.ToString());
                            }
                            break;
                        // Each CPOI entry is 36 bytes: six fixed-point values (24), two 4-byte raw
                        // fields (8) and two 16-bit values (4).
                        case "CPOI":
                            m.CPOI.ID = ID;
                            m.CPOI.NrItem = er.ReadInt32();
                            m.CPOI.Items = new List<nkm.CPOi>();
                            for (j = 0; j < m.CPOI.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.CPOI.Items.Add(new nkm.CPOi());
                                m.CPOI.Items[j].X1 = er.ReadInt32() / 4096.0f;
                                m.CPOI.Items[j].Y1 = er.ReadInt32() / 4096.0f;
                                m.CPOI.Items[j].X2 = er.ReadInt32() / 4096.0f;
                                m.CPOI.Items[j].Y2 = er.ReadInt32() / 4096.0f;
                                // Sin and Cos are also fixed-point with 12 fraction bits, so 4096
                                // reads as 1.0.
                                m.CPOI.Items[j].Sin = er.ReadInt32() / 4096.0f;
                                m.CPOI.Items[j].Cos = er.ReadInt32() / 4096.0f;

                                m.CPOI.Items[j].Setting1 = er.ReadBytes(4);
                                m.CPOI.Items[j].SData = er.ReadBytes(4);

                                m.CPOI.Items[j].KeyPoint = er.ReadInt16();
                                m.CPOI.Items[j].RespawnID = er.ReadInt16();

                                item.SubItems.Add(m.CPOI.Items[j].X1.ToString());
                                item.SubItems.Add(m.CPOI.Items[j].Y1.ToString());
                                item.SubItems.Add(m.CPOI.Items[j].X2.ToString());
                                item.SubItems.Add(m.CPOI.Items[j].Y2.ToString());
                                item.SubItems.Add(m.CPOI.Items[j].Sin.ToString());
                                item.SubItems.Add(m.CPOI.Items[j].Cos.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.CPOI.Items[j].Setting1).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.CPOI.Items[j].SData).Replace("-", ""));
                                item.SubItems.Add(m.CPOI.Items[j].KeyPoint.ToString());
                                item.SubItems.Add(m.CPOI.Items[j].RespawnID.ToString());
                            }
                            break;
                        // Each CPAT entry is 12 bytes: two 16-bit values, six single bytes and a
                        // 16-bit order.
                        case "CPAT":
                            m.CPAT.ID = ID;
                            m.CPAT.NrItem = er.ReadInt32();
                            m.CPAT.Items = new List<nkm.CPAt>();
                            for (j = 0; j < m.CPAT.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.CPAT.Items.Add(new nkm.CPAt());
                                m.CPAT.Items[j].Start = er.ReadInt16();
                                m.CPAT.Items[j].Length = er.ReadInt16();
                                // These link bytes are read as signed, so FF gives -1 rather than
                                // 255.
                                m.CPAT.Items[j].GoesTo1 = er.ReadSByte();
                                m.CPAT.Items[j].GoesTo2 = er.ReadSByte();
                                m.CPAT.Items[j].GoesTo3 = er.ReadSByte();
                                m.CPAT.Items[j].ComesFrom1 = er.ReadSByte();
                                m.CPAT.Items[j].ComesFrom2 = er.ReadSByte();
                                m.CPAT.Items[j].ComesFrom3 = er.ReadSByte();
                                m.CPAT.Items[j].SectionOrder = er.ReadInt16();

                                item.SubItems.Add(m.CPAT.Items[j].Start.ToString());
                                item.SubItems.Add(m.CPAT.Items[j].Length.ToString());
                                item.SubItems.Add(m.CPAT.Items[j].GoesTo1.ToString());
                                item.SubItems.Add(m.CPAT.Items[j].GoesTo2.ToString());
                                item.SubItems.Add(m.CPAT.Items[j].GoesTo3.ToString());
                                item.SubItems.Add(m.CPAT.Items[j].ComesFrom1.ToString());
                                item.SubItems.Add(m.CPAT.Items[j].ComesFrom2.ToString());
                                item.SubItems.Add(m.CPAT.Items[j].ComesFrom3.ToString());
                                item.SubItems.Add(m.CPAT.Items[j].SectionOrder.ToString());
                            }
                            break;
                        // Each IPOI entry is 16 bytes, or 0x14 with the extra setting that the
                        // check below detects.
                        case "IPOI":
                            m.IPOI.ID = ID;
                            m.IPOI.NrItem = er.ReadInt32();
                            m.IPOI.Items = new List<nkm.IPOi>();
                            for (j = 0; j < m.IPOI.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.IPOI.Items.Add(new nkm.IPOi());
                                m.IPOI.Items[j].X = er.ReadInt32() / 4096.0f;
                                m.IPOI.Items[j].Y = er.ReadInt32() / 4096.0f;
                                m.IPOI.Items[j].Z = er.ReadInt32() / 4096.0f;
                                m.IPOI.Items[j].Setting1 = er.ReadBytes(4);
                                // Setting2 is read only when each entry takes 0x14 bytes in the
                                // section span. Otherwise it is filled with 4 zero bytes, so the
                                // formatting below never gets a null.
                                if (((m.Header.SectionOffset[i + 1] - m.Header.SectionOffset[i]) - 8) / 0x14 == m.IPOI.NrItem)
                                    m.IPOI.Items[j].Setting2 = er.ReadBytes(4);
                                else
                                    m.IPOI.Items[j].Setting2 = new byte[4];

                                item.SubItems.Add(m.IPOI.Items[j].X.ToString());
                                item.SubItems.Add(m.IPOI.Items[j].Y.ToString());
                                item.SubItems.Add(m.IPOI.Items[j].Z.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.IPOI.Items[j].Setting1).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.IPOI.Items[j].Setting2).Replace("-", ""));
                            }
                            break;
                        // IPAT shares CPAT's 12-byte layout, except that the last 16-bit field is
                        // kept as Setting1.
                        case "IPAT":
                            m.IPAT.ID = ID;
                            m.IPAT.NrItem = er.ReadInt32();
                            m.IPAT.Items = new List<nkm.IPAt>();
                            for (j = 0; j < m.IPAT.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.IPAT.Items.Add(new nkm.IPAt());
                                m.IPAT.Items[j].Start = er.ReadInt16();
                                m.IPAT.Items[j].Length = er.ReadInt16();
                                m.IPAT.Items[j].GoesTo1 = er.ReadSByte();
                                m.IPAT.Items[j].GoesTo2 = er.ReadSByte();
                                m.IPAT.Items[j].GoesTo3 = er.ReadSByte();
                                m.IPAT.Items[j].ComesFrom1 = er.ReadSByte();
                                m.IPAT.Items[j].ComesFrom2 = er.ReadSByte();
                                m.IPAT.Items[j].ComesFrom3 = er.ReadSByte();
                                m.IPAT.Items[j].Setting1 = er.ReadInt16();

                                item.SubItems.Add(m.IPAT.Items[j].Start.ToString());
                                item.SubItems.Add(m.IPAT.Items[j].Length.ToString());
                                item.SubItems.Add(m.IPAT.Items[j].GoesTo1.ToString());
                                item.SubItems.Add(m.IPAT.Items[j].GoesTo2.ToString());
                                item.SubItems.Add(m.IPAT.Items[j].GoesTo3.ToString());
                                item.SubItems.Add(m.IPAT.Items[j].ComesFrom1.ToString());
                                item.SubItems.Add(m.IPAT.Items[j].ComesFrom2.ToString());
                                item.SubItems.Add(m.IPAT.Items[j].ComesFrom3.ToString());
                                item.SubItems.Add(m.IPAT.Items[j].Setting1.ToString());
                            }
                            break;
                        // Each EPOI entry is 24 bytes: four fixed-point values and two 4-byte raw
                        // settings.
                        case "EPOI":
                            m.EPOI.ID = ID;
                            m.EPOI.NrItem = er.ReadInt32();
                            m.EPOI.Items = new List<nkm.EPOi>();
                            for (j = 0; j < m.EPOI.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.EPOI.Items.Add(new nkm.EPOi());
                                m.EPOI.Items[j].X = er.ReadInt32() / 4096.0f;
                                m.EPOI.Items[j].Y = er.ReadInt32() / 4096.0f;
                                m.EPOI.Items[j].Z = er.ReadInt32() / 4096.0f;
                                // PointSize uses the same 12-fraction-bit scaling, so 8192 gives
                                // 2.0.
                                m.EPOI.Items[j].PointSize = er.ReadInt32() / 4096.0f;
                                m.EPOI.Items[j].Setting1 = er.ReadBytes(4);
                                m.EPOI.Items[j].Setting2 = er.ReadBytes(4);

                                item.SubItems.Add(m.EPOI.Items[j].X.ToString());
                                item.SubItems.Add(m.EPOI.Items[j].Y.ToString());
                                item.SubItems.Add(m.EPOI.Items[j].Z.ToString());
                                item.SubItems.Add(m.EPOI.Items[j].PointSize.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.EPOI.Items[j].Setting1).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.EPOI.Items[j].Setting2).Replace("-", ""));
                            }
                            break;
                        // EPAT shares CPAT's 12-byte layout with the last field as Setting1.
                        case "EPAT":
                            m.EPAT.ID = ID;
                            m.EPAT.NrItem = er.ReadInt32();
                            m.EPAT.Items = new List<nkm.EPAt>();
                            for (j = 0; j < m.EPAT.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.EPAT.Items.Add(new nkm.EPAt());
                                m.EPAT.Items[j].Start = er.ReadInt16();
                                m.EPAT.Items[j].Length = er.ReadInt16();
                                m.EPAT.Items[j].GoesTo1 = er.ReadSByte();
                                m.EPAT.Items[j].GoesTo2 = er.ReadSByte();
                                m.EPAT.Items[j].GoesTo3 = er.ReadSByte();
                                m.EPAT.Items[j].ComesFrom1 = er.ReadSByte();
                                m.EPAT.Items[j].ComesFrom2 = er.ReadSByte();
                                m.EPAT.Items[j].ComesFrom3 = er.ReadSByte();
                                m.EPAT.Items[j].Setting1 = er.ReadInt16();

                                item.SubItems.Add(m.EPAT.Items[j].Start.ToString());
                                item.SubItems.Add(m.EPAT.Items[j].Length.ToString());
                                item.SubItems.Add(m.EPAT.Items[j].GoesTo1.ToString());
                                item.SubItems.Add(m.EPAT.Items[j].GoesTo2.ToString());
                                item.SubItems.Add(m.EPAT.Items[j].GoesTo3.ToString());
                                item.SubItems.Add(m.EPAT.Items[j].ComesFrom1.ToString());
                                item.SubItems.Add(m.EPAT.Items[j].ComesFrom2.ToString());
                                item.SubItems.Add(m.EPAT.Items[j].ComesFrom3.ToString());
                                item.SubItems.Add(m.EPAT.Items[j].Setting1.ToString());
                            }
                            break;
                        // MEPO shares EPOI's 24-byte layout.
                        case "MEPO":
                            m.MEPO.ID = ID;
                            m.MEPO.NrItem = er.ReadInt32();
                            m.MEPO.Items = new List<nkm.MEPo>();
                            for (j = 0; j < m.MEPO.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.MEPO.Items.Add(new nkm.MEPo());
                                m.MEPO.Items[j].X = er.ReadInt32() / 4096.0f;
                                m.MEPO.Items[j].Y = er.ReadInt32() / 4096.0f;
                                m.MEPO.Items[j].Z = er.ReadInt32() / 4096.0f;
                                m.MEPO.Items[j].PointSize = er.ReadInt32() / 4096.0f;
                                m.MEPO.Items[j].Setting1 = er.ReadBytes(4);
                                m.MEPO.Items[j].Setting2 = er.ReadBytes(4);

                                item.SubItems.Add(m.MEPO.Items[j].X.ToString());
                                item.SubItems.Add(m.MEPO.Items[j].Y.ToString());
                                item.SubItems.Add(m.MEPO.Items[j].Z.ToString());
                                item.SubItems.Add(m.MEPO.Items[j].PointSize.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.MEPO.Items[j].Setting1).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.MEPO.Items[j].Setting2).Replace("-", ""));
                            }
                            break;
                        // Each MEPA entry is five raw 4-byte settings, 20 bytes in all.
                        case "MEPA":
                            m.MEPA.ID = ID;
                            m.MEPA.NrItem = er.ReadInt32();
                            m.MEPA.Items = new List<nkm.MEPa>();
                            for (j = 0; j < m.MEPA.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.MEPA.Items.Add(new nkm.MEPa());
                                m.MEPA.Items[j].Setting1 = er.ReadBytes(4);
                                m.MEPA.Items[j].Setting2 = er.ReadBytes(4);
                                m.MEPA.Items[j].Setting3 = er.ReadBytes(4);
                                m.MEPA.Items[j].Setting4 = er.ReadBytes(4);
                                m.MEPA.Items[j].Setting5 = er.ReadBytes(4);

                                item.SubItems.Add(m.MEPA.Items[j].Setting1.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting2).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting3).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting4).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.MEPA.Items[j].Setting5).Replace("-", ""));
                            }
                            break;
                        // Each AREA entry is 72 bytes: six fixed-point values (24), ten 4-byte
                        // settings (40), 3 bytes plus one signed byte (4), and a final 4-byte
                        // setting.
                        case "AREA":
                            m.AREA.ID = ID;
                            m.AREA.NrItem = er.ReadInt32();
                            m.AREA.Items = new List<nkm.AREa>();
                            for (j = 0; j < m.AREA.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.AREA.Items.Add(new nkm.AREa());
                                m.AREA.Items[j].TransX = er.ReadInt32() / 4096.0f;
                                m.AREA.Items[j].TransY = er.ReadInt32() / 4096.0f;
                                m.AREA.Items[j].TransZ = er.ReadInt32() / 4096.0f;
                                // These three settings are scaled by 4096 like coordinates, unlike
                                // the raw byte settings that follow.
                                m.AREA.Items[j].Setting1 = er.ReadInt32() / 4096.0f;
                                m.AREA.Items[j].Setting2 = er.ReadInt32() / 4096.0f;
                                m.AREA.Items[j].Setting3 = er.ReadInt32() / 4096.0f;
                                m.AREA.Items[j].Setting4 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting5 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting6 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting7 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting8 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting9 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting10 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting11 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting12 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting13 = er.ReadBytes(4);
                                m.AREA.Items[j].Setting14 = er.ReadBytes(3);
                                // Setting14 takes 3 bytes so that LinkedCame's single signed byte
                                // completes a 4-byte group.
                                m.AREA.Items[j].LinkedCame = er.ReadSByte();
                                m.AREA.Items[j].Setting15 = er.ReadBytes(4);

                                item.SubItems.Add(m.AREA.Items[j].TransX.ToString());
                                item.SubItems.Add(m.AREA.Items[j].TransY.ToString());
                                item.SubItems.Add(m.AREA.Items[j].TransZ.ToString());
                                item.SubItems.Add(m.AREA.Items[j].Setting1.ToString());
                                item.SubItems.Add(m.AREA.Items[j].Setting2.ToString());
                                item.SubItems.Add(m.AREA.Items[j].Setting3.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting4).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting5).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting6).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting7).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting8).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting9).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting10).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting11).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting12).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting13).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting14).Replace("-", ""));
                                item.SubItems.Add(m.AREA.Items[j].LinkedCame.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.AREA.Items[j].Setting15).Replace("-", ""));
                            }
                            break;
                        // Each CAME entry is 76 bytes: twelve fixed-point values (48), four 4-byte
                        // settings (16), five 16-bit values (10) and 2 trailing raw bytes.
                        case "CAME":
                            m.CAME.ID = ID;
                            m.CAME.NrItem = er.ReadInt32();
                            m.CAME.Items = new List<nkm.CAMe>();
                            for (j = 0; j < m.CAME.NrItem; j++)
                            {
                                int ij = j + 1;
                                var item = new ListViewItem(ij.ToString());
                                m.CAME.Items.Add(new nkm.CAMe());

                                m.CAME.Items[j].X1 = er.ReadInt32() / 4096.0f;
                                m.CAME.Items[j].Y1 = er.ReadInt32() / 4096.0f;
                                m.CAME.Items[j].Z1 = er.ReadInt32() / 4096.0f;

                                // These three are read and scaled like the coordinates around
                                // them.
                                m.CAME.Items[j].Zero1 = er.ReadInt32() / 4096.0f;
                                m.CAME.Items[j].Zero2 = er.ReadInt32() / 4096.0f;
                                m.CAME.Items[j].Zero3 = er.ReadInt32() / 4096.0f;

                                m.CAME.Items[j].X2 = er.ReadInt32() / 4096.0f;
                                m.CAME.Items[j].Y2 = er.ReadInt32() / 4096.0f;
                                m.CAME.Items[j].Z2 = er.ReadInt32() / 4096.0f;

                                m.CAME.Items[j].X3 = er.ReadInt32() / 4096.0f;
                                m.CAME.Items[j].Y3 = er.ReadInt32() / 4096.0f;
                                m.CAME.Items[j].Z3 = er.ReadInt32() / 4096.0f;

                                m.CAME.Items[j].Setting1 = er.ReadBytes(4);
                                m.CAME.Items[j].Setting2 = er.ReadBytes(4);
                                m.CAME.Items[j].Setting3 = er.ReadBytes(4);
                                m.CAME.Items[j].Setting4 = er.ReadBytes(4);

                                // LinkedRoute, RouteSpeed and ViewPointSpeed are signed 16-bit
                                // values kept as read.
                                m.CAME.Items[j].LinkedRoute = er.ReadInt16();
                                m.CAME.Items[j].RouteSpeed = er.ReadInt16();
                                m.CAME.Items[j].ViewPointSpeed = er.ReadInt16();
                                // The value is a frame count at 60 per second, so 120 becomes a
                                // TimeSpan of 2 seconds.
                                m.CAME.Items[j].AnimLength = TimeSpan.FromSeconds(er.ReadInt16() / 60.0);
                                m.CAME.Items[j].NextCame = er.ReadInt16();
                                m.CAME.Items[j].Setting5 = er.ReadBytes(2);

                                item.SubItems.Add(m.CAME.Items[j].X1.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Y1.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Z1.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Zero1.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Zero2.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Zero3.ToString());
                                item.SubItems.Add(m.CAME.Items[j].X2.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Y2.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Z2.ToString());
                                item.SubItems.Add(m.CAME.Items[j].X3.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Y3.ToString());
                                item.SubItems.Add(m.CAME.Items[j].Z3.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting1).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting2).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting3).Replace("-", ""));
                                item.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting4).Replace("-", ""));
                                item.SubItems.Add(m.CAME.Items[j].LinkedRoute.ToString());
                                item.SubItems.Add(m.CAME.Items[j].RouteSpeed.ToString());
                                item.SubItems.Add(m.CAME.Items[j].ViewPointSpeed.ToString());
                                item.SubItems.Add(m.CAME.Items[j].AnimLength.TotalSeconds.ToString());
                                item.SubItems.Add(m.CAME.Items[j].NextCame.ToString());
                                item.SubItems.Add(BitConverter.ToString(m.CAME.Items[j].Setting5).Replace("-", ""));
                            }
                            break;
                        // An unknown section ID shows a message and closes the form. It returns
                        // without parsing any later sections.
                        default:
                            // Closing the reader before Close releases the file. Control then
                            // returns to CourseEditor_Load, which still calls ParseNKM on the
                            // sections read so far.
                            MessageBox.Show("error");
                            er.Close();
                            Close();
                            return;

                    }
                }
                // Reached only when every section ID was recognized.
                er.Close();
            }
        }
        /// <summary>
        /// Appends a model for every OBJI item whose ID has a case below. Other IDs, and "0100",
        /// add nothing to the lists.
        /// </summary>
        private void ParseNKM()
        {
            // This is the running total of materials in models already loaded. It seeds the offset
            // for the next renderer, and each AddModel returns the updated total.
            int mats = 0;
            // Sums the course model and the optional V model. With 30 and 5 materials, the first
            // map object's renderer starts at offset 35.
            foreach (Nsbmd n in nsbm)
            {
                mats += n.models[0].Materials.Count;
            }

            // Items are visited in file order, so the model list and the tree nodes follow OBJI
            // order, minus the items that add nothing.
            for (int i = 0; i < m.OBJI.Items.Count; i++)
            {
                // The stored scale is divided by this per-ID factor. A question box stored at
                // scale 32 draws at 1.0.
                float sc = getScale2(BitConverter.ToString(m.OBJI.Items[i].ObjectID).Replace("-", ""));

                // The key is the two ID bytes as hex in file order, so the bytes 65 00 give
                // "6500".
                switch (BitConverter.ToString(m.OBJI.Items[i].ObjectID).Replace("-", ""))
                {
                    // The start position draws no model. Skipping it here has the same effect as
                    // the default case.
                    case "0100":
                        continue;
                    // The water models come from the MapObj folder under path, like most cases
                    // below.
                    case "0300":
                        {
                            string pathh = path + "\\unpack\\MapObj\\town_waterA.nsbmd";
                            // Each case builds its transform the same way: the stored position
                            // unchanged, the stored rotation and the scale divided by sc.
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            // tix is 1 or 0 only because AddModel takes an int flag. AddModel
                            // turns it back into a bool for tt.
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            
                            // Water adds two models for one map item, A and C. Both share the
                            // item's transform and both point obj at the same OBJi.
                            mats = AddModel(pathh, posi, mat,ro,sca,tix, m.OBJI.Items[i]);

                            // mats here is the total returned by the first call. If the A model
                            // loaded, C's renderer offset follows A's materials; if A's file is
                            // missing, C takes the offset A would have had.
                            mats = AddModel(path + "\\unpack\\MapObj\\town_waterC.nsbmd",new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ),mats, new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ), new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc),(m.OBJI.Items[i].TT) ? 1 : 0, m.OBJI.Items[i]);
                        }
                        break;
                    case "6500":
                        {
                            // The item box comes from path3, the only model loaded from that
                            // folder.
                            string pathh = path3 + "\\unpack\\itembox.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            // The returned total carries into the next item's offset, so material
                            // numbers keep increasing over the whole loop.
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "CA00":
                        {
                            // Cases from here on differ only in model file and, for D100, in the
                            // added rotation.
                            string pathh = path + "\\unpack\\MapObj\\koopa_block.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "CB00":
                        {
                            string pathh = path + "\\unpack\\MapObj\\gear_black.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "CD00":
                        {
                            string pathh = path + "\\unpack\\MapObj\\second_hand.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "CE00":
                        {
                            string pathh = path + "\\unpack\\MapObj\\test_cylinder.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "CF00":
                        {
                            string pathh = path + "\\unpack\\MapObj\\pendulum.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "D000":
                        {
                            string pathh = path + "\\unpack\\MapObj\\rotary_room.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "D100":
                        {
                            string pathh = path + "\\unpack\\MapObj\\rotary_bridge.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            // This model gets 90 degrees added on each axis on top of the stored
                            // rotation.
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX + 90, m.OBJI.Items[i].RotY + 90, m.OBJI.Items[i].RotZ + 90);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            // Apart from the file name and the added 90 degrees, D100 follows the
                            // same steps as the other cases.
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "2E01":
                        {
                            string pathh = path + "\\unpack\\MapObj\\BeachTree1.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "3A01":
                        {
                            string pathh = path + "\\unpack\\MapObj\\CrossTree1.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    // 9601 and A501 load the same model file, and getScale2 gives both a divisor
                    // of 64.
                    case "9601":
                        {
                            string pathh = path + "\\unpack\\MapObj\\wanwan.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "9B01":
                        {
                            string pathh = path + "\\unpack\\MapObj\\PukuPuku.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "A501":
                        {
                            // The same file as 9601, so each item gets its own loaded copy,
                            // renderer and entry.
                            string pathh = path + "\\unpack\\MapObj\\wanwan.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    case "A601":
                        {
                            string pathh = path + "\\unpack\\MapObj\\ob_pakkun_sf.nsbmd";
                            Vector3 posi = new Vector3(m.OBJI.Items[i].TransX, m.OBJI.Items[i].TransY, m.OBJI.Items[i].TransZ);
                            int mat = mats;
                            Vector3 ro = new Vector3(m.OBJI.Items[i].RotX, m.OBJI.Items[i].RotY, m.OBJI.Items[i].RotZ);
                            Vector3 sca = new Vector3(m.OBJI.Items[i].ScaleX / sc, m.OBJI.Items[i].ScaleY / sc, m.OBJI.Items[i].ScaleZ / sc);
                            int tix;
                            if (m.OBJI.Items[i].TT)
                                tix = 1;
                            else
                                tix = 0;
                            mats = AddModel(pathh, posi, mat, ro, sca, tix, m.OBJI.Items[i]);
                        }
                        break;
                    default:
                        // Unlisted IDs add no entry and no tree node, so they cannot be selected.
                        continue;
                }
            }
        }
        /// <summary>
        /// Appends one map-object model to every parallel list and returns the material total after
        /// it. For example, an offset of 40 plus a model with 6 materials returns 46. Unlike the
        /// course model, MatchTextures failures here are not caught. A model file missing from the
        /// folder adds nothing and returns the total unchanged.
        /// </summary>
        private int AddModel(string pathh, Vector3 posi, int mats,Vector3 ro, Vector3 sc, int ti, object ob)
        {
            // Checking before any list is touched keeps all parallel lists the same length when a
            // file is missing.
            if (!File.Exists(pathh))
                return mats;
            nsbm.Add(NsbmdLoader.LoadNsbmd(File.OpenRead(pathh)));
            // Called on the entry just added. A throw here leaves nsbm one entry longer than the
            // other lists, because the remaining appends have not run yet.
            nsbm[nsbm.Count - 1].MatchTextures();
            // The renderer takes the offset before this model's materials are added, so its
            // materials start right after those of every earlier model.
            renderers.Add(new NsbmdGlRenderer(mats));
            // Adds this model's material count to form the value returned to ParseNKM.
            mats += nsbm[nsbm.Count - 1].models[0].Materials.Count;
            pos.Add(posi);
            scale.Add(sc);
            rot.Add(ro);
            obj.Add(ob);
            // Map objects are drawn in time-trial mode only when their item flag was exactly 1.
            if (ti == 1)
                tt.Add(true);
            else
                tt.Add(false);
            // The animation file is looked up next to the model with the .nsbta extension. Without
            // it, empty placeholders keep the lists aligned.
            if (File.Exists(pathh.Replace(".nsbmd",".nsbta")))
            {
                // Replace swaps every ".nsbmd" in the full path, not only the extension.
                ani.Add(MKDS_Course_Editor.NSBTA.NSBTA.Read(pathh.Replace(".nsbmd", ".nsbta")));
                aniframeS.Add(new int[ani[ani.Count - 1].MAT.num_objs]);
                aniframeT.Add(new int[ani[ani.Count - 1].MAT.num_objs]);
                aniframeR.Add(new int[ani[ani.Count - 1].MAT.num_objs]);
                aniScaleS.Add(new int[ani[ani.Count - 1].MAT.num_objs]);
                aniScaleT.Add(new int[ani[ani.Count - 1].MAT.num_objs]);
            }
            else
            {
                ani.Add(new NSBTA_File());
                aniframeS.Add(new int[0]);
                aniframeT.Add(new int[0]);
                aniframeR.Add(new int[0]);
                aniScaleS.Add(new int[0]);
                aniScaleT.Add(new int[0]);
            }

            // Tree nodes are added only for map objects, in model-list order. The node click
            // handler relies on that order to turn a node index back into a list index.
            if (ob is nkm.OBJi)
                treeView1.Nodes.Add(BitConverter.ToString((ob as nkm.OBJi).ObjectID).Replace("-", ""));

            // Returns the total including this model, which the caller uses as the next offset.
            return mats;

        }
        /// <summary>
        /// Maps a viewport pixel to a point at the given depth in front of the camera, using the
        /// current X, Y, dist, ang and elev. Both pixel sizes use the same tangent, scaled by the
        /// control's size, so the centre pixel maps to no offset.
        /// </summary>
        private Vector3 Get3DCoords(Point coords2d, float depth)
        {
            // Starts from the camera position, with dist negated as in RenderFunc1.
            Vector3 pos = new Vector3(X, Y, -dist);

            // Steps back along the view direction by depth, using ang and elev through Math.Cos
            // and Math.Sin.
            pos.X = pos.X - depth * (float)Math.Cos(elev) * (float)Math.Cos(ang);
            pos.Y = pos.Y - depth * (float)Math.Sin(ang);
            pos.Z = pos.Z - depth * (float)Math.Sin(elev) * (float)Math.Cos(ang);

            // A control with a height of zero makes this division produce infinity or NaN.
            float aspectratio = (float)simpleOpenGlControl1.Width / simpleOpenGlControl1.Height;
            // Only the width term carries the aspect ratio, so a horizontal pixel covers more
            // world distance than a vertical one when the control is wider than tall.
            float pixelWidth = 2 * (float)Math.Tan(0.6108652381980153) * aspectratio / simpleOpenGlControl1.Width;
            float pixelHeight = 2 * ((float)Math.Tan(0.6108652381980153)) / simpleOpenGlControl1.Height;

            // Offsets are measured from the control's centre. On a 400-wide control, x = 400 gives
            // 200 pixels times pixelWidth times depth.
            float mx = (coords2d.X - (float)simpleOpenGlControl1.Width / 2) * pixelWidth * depth;
            // Negated because screen Y grows downward while the world offset grows upward.
            float my = -(coords2d.Y - (float)simpleOpenGlControl1.Height / 2) * pixelHeight * depth;

            // Rotates the screen-plane offsets by the same angles used for the depth step, then
            // adds them to the point.
            pos.X = pos.X + (mx * (float)Math.Sin(elev) - my * (float)Math.Sin(ang) * (float)Math.Cos(elev));
            pos.Y = pos.Y + (my * (float)Math.Cos(ang));
            pos.Z = pos.Z - (mx * (float)Math.Cos(elev) + my * (float)Math.Sin(ang) * (float)Math.Sin(elev));

            // Returns a new vector. The camera values are left unchanged.
            return pos;

        }
        /// <summary>
        /// Draws a still frame, passing false so animations do not advance.
        /// </summary>
        private void RenderFunc1()
        {
            RenderFunc1(false);
        }
        /// <summary>
        /// Defaults to four times the course model's boundScale. Listed course ids override that
        /// with fixed values.
        /// </summary>
        public float getScale()
        {
            // Unlisted course ids keep this computed value. The listed ones replace it with a
            // fixed power of two.
            float s = nsbm[0].models[0].boundScale * 4.0f;
            // Only course_id picks the override. The model is still read first, so nsbm must hold
            // the course model even for listed ids.
            switch (course_id)
            {
                case 1: //Luigi 1
                    s = 1024;
                    break;
                case 3: //Peach 1
                    s = 1024;
                    break;
                case 4: //Koopa 1
                    s = 512;
                    break;
                case 5: //Toad 1
                    s = 1024;
                    break;
                case 9: //Daisy 1
                    s = 2048;
                    break;
                case 10: //Yoshi 1
                    s = 1024;
                    break;
                case 13: //Mario 1
                    s = 1024;
                    break;
                case 35: //Luigi 2
                    s = 1024;
                    break;
                case 39: //Bowser 2
                    s = 1024;
                    break;
                case 42: //Waluigi 2
                    s = 2048;
                    break;
                case 52: //Wario 3
                    s = 4096;
                    break;
                // Leaves the boundScale-based value in place.
                default: break;

            }
            return s;
        }
        /// <summary>
        /// Divisor for a map object's stored scale, keyed by hex object ID. IDs not listed use 1.
        /// </summary>
        public float getScale2(string objid)
        {
            // IDs not in the switch fall through with 1.0, so their stored scale is drawn as is.
            float sc = 1.0f;
            switch (objid)
            {
                // These first two entries return the same 1.0 as the default.
                case "0100": //start position
                    sc = 1.0f;
                    break;
                case "0300": //water
                    sc = 1.0f;
                    break;
                // A stored scale of 32 divided by 32 draws the box at 1.0.
                case "6500": //question box
                    sc = 32.0f;
                    break;
                case "CA00": //Bridge
                    sc = 16.0f;
                    break;
                case "CB00": //Cog
                    sc = 8.0f;
                    break;
                case "CD00": //Missing rooms
                    sc = 4.0F;
                    break;
                case "CE00": //Missing piece
                    sc = 4.0F;
                    break;
                case "CF00": //Drop Pendulum
                    sc = 4.0F;
                    break;
                case "D000": //Rotary Levitating Block
                    sc = 16.0F;
                    break;
                case "D100": //Rope Bridge
                    sc = 2.0F;
                    break;
                case "2E01": //Grass tree
                    sc = 64.0f;
                    break;
                case "3A01": //Small grass tree
                    sc = 16.0f;
                    break;
                case "9601": //Cheepo
                    sc = 64.0f;
                    break;
                case "9B01": //Pukupuku
                    sc = 16.0f;
                    break;
                case "A501":
                    sc = 64.0f;
                    break;
                case "A601": //blooper
                    sc = 32.0f;
                    break;
            }
            return sc;
        }
        /// <summary>
        /// Redraws every model. When anim is true, the renderers advance their texture animations.
        /// </summary>
        private void RenderFunc1(bool anim)
        {
            // Resetting the viewport on every frame is what lets a resize need nothing more than a
            // repaint.
            Gl.glViewport(0, 0, simpleOpenGlControl1.Width, simpleOpenGlControl1.Height);

            // A zero height makes this ratio infinite or NaN, which gluPerspective then receives.
            float aspectratio = (float)simpleOpenGlControl1.Width / simpleOpenGlControl1.Height;
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            // The projection is rebuilt from identity each frame, so camera changes never pile up.
            Gl.glLoadIdentity();
            // Uses a 90-degree field of view with near 0.02 and far 1000. With 16 depth bits, a
            // large far-to-near ratio coarsens depth precision.
            Glu.gluPerspective(90, aspectratio, 0.02f, 1000);

            // The camera translate and rotations are applied to the projection matrix as well,
            // here with +ang.
            Gl.glTranslatef(X, Y, -dist);
            Gl.glRotatef(elev, 1f, 0f, 0f);
            Gl.glRotatef(ang, 0f, 1f, 0f);

            // The modelview setup below uses -ang. It is then replaced by identity before any
            // model is drawn.
            Gl.glMatrixMode(Gl.GL_MODELVIEW);

            Gl.glLoadIdentity();
            Gl.glTranslatef(X, Y, -dist);
            Gl.glRotatef(elev, 1f, 0f, 0f);
            Gl.glRotatef(-ang, 0f, 1f, 0f);
            // Sets the diffuse color of the first four lights to white.
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_DIFFUSE, new float[] { 1f, 1f, 1f, 0f });
            Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_DIFFUSE, new float[] { 1f, 1f, 1f, 0f });
            Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_DIFFUSE, new float[] { 1f, 1f, 1f, 0f });
            Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_DIFFUSE, new float[] { 1f, 1f, 1f, 0f });

            // Resets the modelview before clearing, so each model below starts from identity.
            Gl.glLoadIdentity();

            // Unbinds textures and resets the color to white so no state from the last model
            // carries into the clear.
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, 0);
            Gl.glColor3f(1, 1, 1);
            // glClear only clears depth when depth writes are on, so this must come before it in
            // case a model left the mask off.
            Gl.glDepthMask(1);
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            // Resetting to 0 means that if no model covers the mouse pixel, the result is index 0,
            // which MouseUp treats as no selection.
            m_PickingFrameBuffer[0] = 0;

            // Draw order follows list order: the course models first, then map objects in OBJI
            // order.
            for (int i = 0; i < nsbm.Count; i++)
            {
                // A failure in one model is swallowed, and the loop moves on to the next.
                try
                {
                    // This local m is the model and hides the map field m inside the loop.
                    NsbmdModel m = nsbm[i].models[0];

                    // A missing model ends the whole frame, not just this entry.
                    if (m == null)
                        return;
                    // With the time-trial button checked, only entries whose flag is true are
                    // drawn. The course models always pass.
                    if (toolStripButton1.Checked && !tt[i])
                        continue;

                    // Renderers get their model only on the first pass. Later frames reuse that
                    // assignment.
                    if (tex == false)
                    {
                        renderers[i].Model = nsbm[i].models[0];
                    }
                    {
                        // Each model starts from identity, so the transforms of earlier models do
                        // not leak into this one.
                        Gl.glMatrixMode(Gl.GL_MODELVIEW);
                        Gl.glLoadIdentity();

                        // Push and pop bracket the per-model transform around the draw.
                        Gl.glPushMatrix();
                        // Positions are in course units and the course model is drawn in its
                        // own units, course units divided by its modelScale: on a course model
                        // scaled by 64, a stored X of 128 moves 2 units.
                        float courseScale = nsbm[0].models[0].modelScale;
                        Gl.glTranslatef(pos[i].X / courseScale,
                            pos[i].Y / courseScale,
                            pos[i].Z / courseScale);

                        // Rotations are applied X, then Y, then Z, each in degrees.
                        Gl.glRotatef(rot[i].X, 1.0f, 0.0f, 0.0f);
                        Gl.glRotatef(rot[i].Y, 0.0f, 1.0f, 0.0f);
                        Gl.glRotatef(rot[i].Z, 0.0f, 0.0f, 1.0f);
                        // Scaling is skipped for the first one or two entries, which are the
                        // course model and the optional V model. Only map objects are scaled.
                        if (!(i < 1 + ((File.Exists(path + "\\unpack\\course_model_V.nsbmd")) ? 1 : 0)))
                            Gl.glScalef(scale[i].X, scale[i].Y, scale[i].Z);

                        // Picking: the depth under the mouse drops where this model is drawn in
                        // front, so element 0 ends as the index of the model seen there.
                        float[] before = new float[1], after = new float[1];
                        // Reads the single depth value at the mouse pixel. The Y flip turns the
                        // top-left mouse origin into GL's bottom-left.
                        Gl.glReadPixels(mouse.X, simpleOpenGlControl1.Height - 1 - mouse.Y, 1, 1, Gl.GL_DEPTH_COMPONENT, Gl.GL_FLOAT, before);
                        // The selected entry goes through this branch, and all other entries
                        // through the branch below.
                        if (i == selected)
                        {
                            renderers[i].RenderModel("", ani[i], aniframeS[i], aniframeT[i], aniScaleS[i], aniScaleT[i], aniframeR[i], new NSBCA_File(), anim, -1, X, Y, dist, elev, ang, new NSBTP_File(),nsbm[i]);
                        }
                        else
                        {
                            renderers[i].RenderModel("", ani[i], aniframeS[i], aniframeT[i], aniScaleS[i], aniScaleT[i], aniframeR[i], new NSBCA_File(), anim, -1, X, Y, dist, elev, ang, new NSBTP_File(), nsbm[i]);
                        }

                        // Popping before the second read does not affect it, because the depth
                        // buffer already holds what was drawn.
                        Gl.glPopMatrix();
                        // Reads the same pixel again after drawing, to compare with the value
                        // taken before.
                        Gl.glReadPixels(mouse.X, simpleOpenGlControl1.Height - 1 - mouse.Y, 1, 1, Gl.GL_DEPTH_COMPONENT, Gl.GL_FLOAT, after);
                        // Only a strictly nearer depth claims the pixel. A model drawn at the same
                        // depth as an earlier one does not replace it.
                        if (after[0] < before[0])
                            m_PickingFrameBuffer[0] = (uint)i;

                        if (!wrote)
                        {
                            wrote = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // A null model returns before this line, so tex stays false and the next frame assigns
            // the renderer models again.
            tex = true;
        }


        /// <summary>
        /// Euclid's algorithm. For example, GCD(12, 18) works through GCD(18, 12), then GCD(12, 6),
        /// then GCD(6, 0), and returns 6.
        /// </summary>
        private static int GCD(int a, int b)
        {
            // A b of 0 ends the recursion, so GCD(a, 0) returns a.
            return b == 0 ? a : GCD(b, a % b);
        }
        /// <summary>
        /// Arrow keys turn the view by 1 degree and Z, X, A and S pan it by 0.05. W toggles
        /// wireframe, Escape resets the camera, and T looks straight down. Returning true stops the
        /// key from reaching the focused control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // keyData includes modifier bits, so Shift+Right does not match Keys.Right and goes to
            // the base handler.
            switch (keyData)
            {
                case Keys.Right:
                    // Adds one degree, turning by the same step as the matching Left case.
                    ang += 1;
                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.Left:
                    ang += -1;
                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.Up:
                    // Adds one degree per press. The value is not clamped, so repeated presses
                    // pass 90 and keep going.
                    elev += 1;

                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.Down:
                    elev += -1;
                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.Z:
                    // Pan steps are fixed and do not scale with dist.
                    X += -0.05f;
                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.X:
                    X += 0.05f;
                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.A:
                    Y += -0.05f;
                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.S:
                    Y += 0.05f;
                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.W:
                    // Polygon mode is global GL state, so wire must mirror it for the next press
                    // to flip it correctly.
                    if (wire == false)
                    {
                        // Switches both faces to lines for every later draw until W is pressed
                        // again.
                        Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_LINE);
                        simpleOpenGlControl1.Refresh();
                        wire = true;
                    }
                    else
                    {
                        Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_FILL);
                        simpleOpenGlControl1.Refresh();
                        wire = false;
                    }

                    return true;
                case Keys.Escape:
                    // Resets all five camera values that RenderFunc1 and Get3DCoords read,
                    // returning to the start view.
                    X = 0.0f;
                    Y = 0.0f;
                    ang = 0.0f;
                    dist = 0.0f;
                    elev = 0.0f;
                    simpleOpenGlControl1.Refresh();
                    return true;
                case Keys.T:
                    // Sets the top-down view without touching X, Y or dist.
                    elev = 90.0f;
                    ang = 0.0f;
                    simpleOpenGlControl1.Refresh();
                    return true;
                default:
                    // Keys not handled here keep their normal processing.
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        /// <summary>
        /// RenderFunc1 reads the control's current size each frame, so a repaint is all a resize
        /// needs.
        /// </summary>
        private void simpleOpenGlControl1_Resize(object sender, EventArgs e)
        {
            simpleOpenGlControl1.Refresh();
        }
        /// <summary>
        /// Fires at the interval set on timer1 for as long as the timer runs.
        /// </summary>
        private void timer1_Tick_1(object sender, EventArgs e)
        {
            // Tag is true only during this refresh, so only timer-driven paints advance
            // animations.
            simpleOpenGlControl1.Tag = true;
            // Refresh paints synchronously, so the Paint handler sees true before the next line
            // sets Tag back.
            simpleOpenGlControl1.Refresh();
            // Any paint after this line that is not driven by the timer draws a still frame.
            simpleOpenGlControl1.Tag = false;
        }
        /// <summary>
        /// Runs as the form starts to close, before it is disposed.
        /// </summary>
        private void nsbmd_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer keeps ticks from refreshing the control while the form closes.
            timer1.Stop();
        }
        /// <summary>
        /// BitConverter.GetBytes returns 4 bytes in the machine's byte order. On a little-endian
        /// machine, 1 gives 01 00 00 00.
        /// </summary>
        private byte[] inttobyte(int a)
        {
            return BitConverter.GetBytes(a);
        }
        
        /// <summary>
        /// The button flips its own Checked state, and the repaint lets RenderFunc1 apply the new
        /// filter.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            simpleOpenGlControl1.Refresh();
        }

        /// <summary>
        /// Tag must hold a bool, or the cast throws. The constructor and the timer keep it one.
        /// </summary>
        private void simpleOpenGlControl1_Paint(object sender, PaintEventArgs e)
        {
            RenderFunc1((bool)simpleOpenGlControl1.Tag);
        }

        /// <summary>
        /// Runs when the GL control loads and sets blend and alpha states that CourseEditor_Load
        /// also sets.
        /// </summary>
        private void simpleOpenGlControl1_Load(object sender, EventArgs e)
        {
            Gl.glEnable(Gl.GL_POLYGON_SMOOTH);
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glEnable(Gl.GL_DEPTH);
            Gl.glEnable(Gl.GL_ALPHA_TEST);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glAlphaFunc(Gl.GL_GREATER, 0.0f);
        }
        /// <summary>
        /// Selection needs a full repaint, because picking happens inside RenderFunc1 and not by a
        /// separate query.
        /// </summary>
        private void simpleOpenGlControl1_MouseUp(object sender, MouseEventArgs e)
        {
            // Drawing fills the picking buffer for the pixel under the mouse.
            mouse = e.Location;
            // Refresh paints at once, so m_PickingFrameBuffer already reflects the new mouse
            // position when it is read on the next line.
            simpleOpenGlControl1.Refresh();
            // Element 0 is used as a list index. The value 0 is the course model and is treated as
            // no selection.
            int s = (int)m_PickingFrameBuffer[0];
            // An index of 0 covers both the course model under the cursor and no model at all.
            if (s != 0)
            {
                // Only map-object entries are selectable. Entries whose obj is null are ignored.
                if (obj[s] is nkm.OBJi)
                {
                    // obj holds the map item itself, so the property view below works on that
                    // item's byte arrays.
                    nkm.OBJi picked = (obj[s] as nkm.OBJi);
                    // The grid does not change the index. A later tree click or mouse-up replaces
                    // it.
                    selected = s;

                    // A new view is built on every pick, so earlier grid edits to floats are not
                    // kept.
                    OBJIProperty properties = new OBJIProperty();
                    properties.X = picked.TransX;
                    properties.Y = picked.TransY;
                    properties.Z = picked.TransZ;

                    properties.RotationX = picked.RotX;
                    properties.RotationY = picked.RotY;
                    properties.RotationZ = picked.RotZ;

                    properties.ScaleX = picked.ScaleX;
                    properties.ScaleY = picked.ScaleY;
                    properties.ScaleZ = picked.ScaleZ;

                    // These assignments pass the item's arrays themselves, so grid edits to their
                    // bytes reach the map item.
                    properties.Object = picked.ObjectID;
                    properties.Setting1 = picked.Setting1;
                    properties.Setting2 = picked.Setting2;
                    properties.Setting3 = picked.Setting3;
                    properties.Setting4 = picked.Setting4;
                    properties.Setting5 = picked.TT;

                    // Replaces whatever the grid showed before with the picked item.
                    propertyGrid1.SelectedObject = properties;

                    // Repaints after the grid is set, drawing the frame with the new selection.
                    simpleOpenGlControl1.Refresh();
                }
            }
        }
        /// <summary>
        /// Repaints on every move without updating mouse, so picking keeps reading the last
        /// mouse-up point.
        /// </summary>
        private void simpleOpenGlControl1_MouseMove(object sender, MouseEventArgs e)
        {
           simpleOpenGlControl1.Refresh();
        }
        /// <summary>
        /// Runs on a node click, whether or not the node changes.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Converts the clicked node's position into a model-list index: map objects follow the
            // course model and, if its file exists, the V model.
            selected = treeView1.Nodes.IndexOf(e.Node) + ((File.Exists(path + "\\unpack\\course_model_V.nsbmd")) ? 2 : 1);
            // Repaints so the frame is drawn with the newly selected index.
            simpleOpenGlControl1.Refresh();
        }
    }
}
