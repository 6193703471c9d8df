using System.Drawing;
using System.Windows.Forms;
using Tao.OpenGl;
using Tao.Platform.Windows;

namespace MKDS_Course_Editor.NSBMD
{
    /// <summary>
    /// The camera of a model view. Dragging with the left button or the arrow keys turn the view;
    /// the wheel or the + and - keys zoom it.
    /// </summary>
    class ViewCamera
    {
        public float ang, elev, dist;
        SimpleOpenGlControl view;
        Point lastMouse;

        public ViewCamera(SimpleOpenGlControl view, float dist)
        {
            this.view = view;
            this.dist = dist;
            view.MouseDown += (s, e) => lastMouse = e.Location;
            view.MouseMove += (s, e) =>
            {
                if (e.Button != MouseButtons.Left)
                    return;
                ang += e.X - lastMouse.X;
                elev += e.Y - lastMouse.Y;
                lastMouse = e.Location;
                view.Refresh();
            };
            // One wheel notch moves a tenth of the way to the turning point.
            view.MouseWheel += (s, e) => { this.dist -= this.dist * e.Delta / 1200.0f; view.Refresh(); };
            view.Resize += (s, e) => view.Refresh();
        }

        /// <summary>
        /// Sets the viewport, the projection and the turned view.
        /// </summary>
        public void Apply()
        {
            Gl.glViewport(0, 0, view.Width, view.Height);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadIdentity();
            Glu.gluPerspective(60, (float)view.Width / view.Height, dist / 100 + 0.01f, dist * 10 + 100);

            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glLoadIdentity();
            Gl.glTranslatef(0, 0, -dist);
            Gl.glRotatef(elev, 1f, 0f, 0f);
            Gl.glRotatef(ang, 0f, 1f, 0f);
        }

        /// <summary>
        /// Turns or zooms the view for the arrow, + and - keys; false for any other key.
        /// </summary>
        public bool Key(Keys keyData)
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
                    return false;
            }
            view.Refresh();
            return true;
        }
    }
}
