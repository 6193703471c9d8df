using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Tao.OpenGl;
using LibNDSFormats.NSBMD;
using LibNDSFormats.NSBTX;
using NSBTA_File = MKDS_Course_Editor.NSBTA.NSBTA.NSBTA_File;
using NSBTP_File = MKDS_Course_Editor.NSBTP.NSBTP.NSBTP_File;
using NSBCA_File = MKDS_Course_Editor.NSBCA.NSBCA.NSBCA_File;

namespace MKDS_Course_Editor.NSBMD
{
    /// <summary>
    /// Shows the first model of a model file in a 3D view. Dragging with the left button or the
    /// arrow keys turn the view; the wheel or the + and - keys zoom it.
    /// </summary>
    public partial class nsbmd : Form
    {
        Nsbmd file;
        NsbmdGlRenderer renderer = new NsbmdGlRenderer();

        float ang = 0.0f;
        float elev = 0.0f;
        float dist = 0.0f;
        /// <summary>
        /// The point the view turns around, in the units the model is drawn in.
        /// </summary>
        float[] target = new float[3];
        Point lastMouse;

        public nsbmd(string path)
            : this(File.ReadAllBytes(path), null, path, null)
        {
        }

        public nsbmd(byte[] nsbmd)
            : this(nsbmd, null, null, null)
        {
        }

        /// <summary>
        /// Loads the model; when texture data is given, its textures replace the model's own.
        /// </summary>
        public nsbmd(byte[] nsbmd, byte[] nsbtx, string nsbmdPath, string nsbtxPath)
        {
            InitializeComponent();
            // The GL context has to exist before the Load handler sets the GL state.
            simpleOpenGlControl1.InitializeContexts();
            this.simpleOpenGlControl1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.simpleOpenGlControl1_MouseWheel);

            file = NsbmdLoader.LoadNsbmd(new MemoryStream(nsbmd));
            if (nsbtx != null)
                file.materials = NsbtxLoader.LoadNsbtx(new MemoryStream(nsbtx), out file.Textures, out file.Palettes);
            try { file.MatchTextures(); }
            catch { }
            renderer.Model = file.models[0];

            if (nsbmdPath != null)
                Text = Path.GetFileName(nsbmdPath) + (nsbtxPath != null ? " - " + Path.GetFileName(nsbtxPath) : "");

            // Starts centred on the bounding box, far enough back to see all of it.
            float[] box = file.models[0].BoundingBox;
            float bs = file.models[0].boundScale;
            dist = 2 * Math.Max(box[3], Math.Max(box[4], box[5])) * bs / file.models[0].modelScale;
            lookAt((box[0] + box[3] / 2) * bs, (box[1] + box[4] / 2) * bs, (box[2] + box[5] / 2) * bs);
        }

        /// <summary>
        /// Turns the view around the given point of the model (in the model file's units).
        /// </summary>
        public void lookAt(double x, double y, double z)
        {
            float scale = file.models[0].modelScale;
            target[0] = (float)x / scale;
            target[1] = (float)y / scale;
            target[2] = (float)z / scale;
            simpleOpenGlControl1.Refresh();
        }

        private void nsbmd_Load(object sender, EventArgs e)
        {
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glClearDepth(1.0f);
            Gl.glEnable(Gl.GL_ALPHA_TEST);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glAlphaFunc(Gl.GL_GREATER, 0.0f);
            Gl.glClearColor(0.2f, 0.2f, 0.2f, 1.0f);
        }

        private void simpleOpenGlControl1_Paint(object sender, PaintEventArgs e)
        {
            Gl.glViewport(0, 0, simpleOpenGlControl1.Width, simpleOpenGlControl1.Height);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadIdentity();
            Glu.gluPerspective(60, (float)simpleOpenGlControl1.Width / (float)simpleOpenGlControl1.Height, dist / 100 + 0.01f, dist * 10 + 100);

            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glLoadIdentity();
            Gl.glTranslatef(0, 0, -dist);
            Gl.glRotatef(elev, 1f, 0f, 0f);
            Gl.glRotatef(ang, 0f, 1f, 0f);
            Gl.glTranslatef(-target[0], -target[1], -target[2]);

            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            renderer.RenderModel("", new NSBTA_File(), new int[0], new int[0], new int[0], new int[0], new int[0], new NSBCA_File(), false, -1, 0, 0, dist, elev, ang, new NSBTP_File(), file);
        }

        private void simpleOpenGlControl1_MouseDown(object sender, MouseEventArgs e)
        {
            lastMouse = e.Location;
        }

        private void simpleOpenGlControl1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            ang += e.X - lastMouse.X;
            elev += e.Y - lastMouse.Y;
            lastMouse = e.Location;
            simpleOpenGlControl1.Refresh();
        }

        private void simpleOpenGlControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            // One wheel notch moves a tenth of the way to the turning point.
            dist -= dist * e.Delta / 1200.0f;
            simpleOpenGlControl1.Refresh();
        }

        private void simpleOpenGlControl1_Resize(object sender, EventArgs e)
        {
            simpleOpenGlControl1.Refresh();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Right:
                    ang += 5;
                    break;
                case Keys.Left:
                    ang -= 5;
                    break;
                case Keys.Up:
                    elev += 5;
                    break;
                case Keys.Down:
                    elev -= 5;
                    break;
                case Keys.Add:
                case Keys.Oemplus:
                    dist *= 0.9f;
                    break;
                case Keys.Subtract:
                case Keys.OemMinus:
                    dist /= 0.9f;
                    break;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
            simpleOpenGlControl1.Refresh();
            return true;
        }
    }
}
