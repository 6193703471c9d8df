using System;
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
    /// Shows the first model of a model file in a 3D view.
    /// </summary>
    public partial class nsbmd : Form
    {
        Nsbmd file;
        NsbmdGlRenderer renderer = new NsbmdGlRenderer();

        ViewCamera camera;
        /// <summary>
        /// The point the view turns around, in the units the model is drawn in.
        /// </summary>
        float[] target = new float[3];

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
            camera = new ViewCamera(simpleOpenGlControl1, 2 * Math.Max(box[3], Math.Max(box[4], box[5])) * bs / file.models[0].modelScale);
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
            camera.Apply();
            Gl.glTranslatef(-target[0], -target[1], -target[2]);

            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            renderer.RenderModel("", new NSBTA_File(), new int[0], new int[0], new int[0], new int[0], new int[0], new NSBCA_File(), false, -1, 0, 0, camera.dist, camera.elev, camera.ang, new NSBTP_File(), file);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return camera.Key(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
