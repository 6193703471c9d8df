using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Tao.OpenGl;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Shows an HBDF/MDLF model with its textures in a 3D view. Dragging with the left button or
    /// the arrow keys turn the view; the wheel or the + and - keys zoom it.
    /// </summary>
    public partial class HBDF_MDLF : Form
    {
        MDLF.MDLF model;

        float ang = 0.0f;
        float elev = 0.0f;
        float dist = 2.0f;
        Point lastMouse;

        public HBDF_MDLF(string path)
        {
            InitializeComponent();
            simpleOpenGlControl1.InitializeContexts();
            this.simpleOpenGlControl1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.simpleOpenGlControl1_MouseWheel);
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
            Gl.glViewport(0, 0, simpleOpenGlControl1.Width, simpleOpenGlControl1.Height);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadIdentity();
            Glu.gluPerspective(60, (float)simpleOpenGlControl1.Width / (float)simpleOpenGlControl1.Height, dist / 100, dist * 10 + 100);

            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glLoadIdentity();
            Gl.glTranslatef(0, 0, -dist);
            Gl.glRotatef(elev, 1f, 0f, 0f);
            Gl.glRotatef(ang, 0f, 1f, 0f);

            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            model.Render();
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
            // One wheel notch moves a tenth of the way to the model's centre.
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
