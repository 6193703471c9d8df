using System;
using System.IO;
using System.Windows.Forms;
using Tao.OpenGl;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Shows an HBDF/MDLF model with its textures in a 3D view.
    /// </summary>
    public partial class HBDF_MDLF : Form
    {
        MDLF.MDLF model;
        NSBMD.ViewCamera camera;

        public HBDF_MDLF(string path)
        {
            InitializeComponent();
            simpleOpenGlControl1.InitializeContexts();
            camera = new NSBMD.ViewCamera(simpleOpenGlControl1, 2.0f);
            // Reading uploads the textures, so the context must be current by now.
            model = MDLF.MDLF.Read(path);
            Text = Path.GetFileName(path);
        }

        private void HBDF_MDLF_Load(object sender, EventArgs e)
        {
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glClearDepth(1.0f);
            Gl.glClearColor(0.2f, 0.2f, 0.2f, 1.0f);
        }

        private void simpleOpenGlControl1_Paint(object sender, PaintEventArgs e)
        {
            camera.Apply();
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            model.Render();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return camera.Key(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
