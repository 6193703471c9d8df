// Replacement of Tao.OpenGl: the Gl and Glu calls the program makes, handed on to OpenTK.
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Tao.OpenGl
{
    /// <summary>
    /// Only this subset of constants and calls exists here, and each call is handed to OpenTK's GL;
    /// Tao.OpenGl's Gl declares the whole OpenGL API.
    /// </summary>
    public static class Gl
    {
        public const int GL_DEPTH_BUFFER_BIT = 0x0100;
        public const int GL_COLOR_BUFFER_BIT = 0x4000;

        public const int GL_TRIANGLES = 0x0004;
        public const int GL_TRIANGLE_STRIP = 0x0005;
        public const int GL_QUADS = 0x0007;
        public const int GL_QUAD_STRIP = 0x0008;

        public const int GL_GREATER = 0x0204;
        public const int GL_SRC_ALPHA = 0x0302;
        public const int GL_ONE_MINUS_SRC_ALPHA = 0x0303;
        public const int GL_FRONT_AND_BACK = 0x0408;
        public const int GL_CCW = 0x0901;

        public const int GL_POLYGON_SMOOTH = 0x0B41;
        public const int GL_CULL_FACE = 0x0B44;
        public const int GL_COLOR_MATERIAL = 0x0B57;
        public const int GL_DEPTH_TEST = 0x0B71;
        public const int GL_MODELVIEW_MATRIX = 0x0BA6;
        public const int GL_PROJECTION_MATRIX = 0x0BA7;
        public const int GL_TEXTURE_MATRIX = 0x0BA8;
        public const int GL_ALPHA_TEST = 0x0BC0;
        public const int GL_BLEND = 0x0BE2;
        public const int GL_TEXTURE_2D = 0x0DE1;

        public const int GL_UNSIGNED_BYTE = 0x1401;
        public const int GL_FLOAT = 0x1406;
        public const int GL_MODELVIEW = 0x1700;
        public const int GL_PROJECTION = 0x1701;
        public const int GL_TEXTURE = 0x1702;
        public const int GL_DEPTH = 0x1801;
        public const int GL_DEPTH_COMPONENT = 0x1902;
        public const int GL_RGBA = 0x1908;
        public const int GL_LINE = 0x1B01;
        public const int GL_FILL = 0x1B02;
        public const int GL_DIFFUSE = 0x1201;

        public const int GL_MODULATE = 0x2100;
        public const int GL_TEXTURE_ENV_MODE = 0x2200;
        public const int GL_TEXTURE_ENV = 0x2300;
        public const int GL_NEAREST = 0x2600;
        public const int GL_TEXTURE_MAG_FILTER = 0x2800;
        public const int GL_TEXTURE_MIN_FILTER = 0x2801;
        public const int GL_TEXTURE_WRAP_S = 0x2802;
        public const int GL_TEXTURE_WRAP_T = 0x2803;
        public const int GL_REPEAT = 0x2901;
        public const int GL_CLAMP_TO_EDGE = 0x812F;
        public const int GL_MIRRORED_REPEAT = 0x8370;
        public const int GL_RESCALE_NORMAL = 0x803A;

        public const int GL_LIGHT0 = 0x4000;
        public const int GL_LIGHT1 = 0x4001;
        public const int GL_LIGHT2 = 0x4002;
        public const int GL_LIGHT3 = 0x4003;

        // Enums are passed through unchecked; GL itself ignores the ones it does not know.
        public static void glEnable(int cap) { GL.Enable((EnableCap)cap); }
        public static void glDisable(int cap) { GL.Disable((EnableCap)cap); }
        public static void glBlendFunc(int sfactor, int dfactor) { GL.BlendFunc((BlendingFactorSrc)sfactor, (BlendingFactorDest)dfactor); }
        public static void glAlphaFunc(int func, float reference) { GL.AlphaFunc((AlphaFunction)func, reference); }
        public static void glFrontFace(int mode) { GL.FrontFace((FrontFaceDirection)mode); }
        public static void glPolygonMode(int face, int mode) { GL.PolygonMode((MaterialFace)face, (PolygonMode)mode); }
        public static void glDepthMask(int flag) { GL.DepthMask(flag != 0); }
        public static void glClearColor(float red, float green, float blue, float alpha) { GL.ClearColor(red, green, blue, alpha); }
        public static void glClearDepth(double depth) { GL.ClearDepth(depth); }
        public static void glClear(int mask) { GL.Clear((ClearBufferMask)mask); }

        public static void glMatrixMode(int mode) { GL.MatrixMode((MatrixMode)mode); }
        public static void glLoadIdentity() { GL.LoadIdentity(); }
        public static void glPushMatrix() { GL.PushMatrix(); }
        public static void glPopMatrix() { GL.PopMatrix(); }
        public static void glTranslatef(float x, float y, float z) { GL.Translate(x, y, z); }
        public static void glRotatef(float angle, float x, float y, float z) { GL.Rotate(angle, x, y, z); }
        public static void glScalef(float x, float y, float z) { GL.Scale(x, y, z); }
        public static void glViewport(int x, int y, int width, int height) { GL.Viewport(x, y, width, height); }
        public static void glReadPixels(int x, int y, int width, int height, int format, int type, float[] pixels) { GL.ReadPixels(x, y, width, height, (PixelFormat)format, (PixelType)type, pixels); }

        public static void glLightfv(int light, int pname, float[] @params) { GL.Light((LightName)light, (LightParameter)pname, @params); }
        public static void glColor3f(float red, float green, float blue) { GL.Color3(red, green, blue); }
        public static void glColor4f(float red, float green, float blue, float alpha) { GL.Color4(red, green, blue, alpha); }

        public static void glBindTexture(int target, int texture) { GL.BindTexture((TextureTarget)target, texture); }
        public static void glTexEnvi(int target, int pname, int param) { GL.TexEnv((TextureEnvTarget)target, (TextureEnvParameter)pname, param); }
        public static void glTexParameteri(int target, int pname, int param) { GL.TexParameter((TextureTarget)target, (TextureParameterName)pname, param); }
        public static void glTexImage2D(int target, int level, int internalformat, int width, int height, int border, int format, int type, byte[] pixels)
        {
            GL.TexImage2D((TextureTarget)target, level, (PixelInternalFormat)internalformat, width, height, border, (PixelFormat)format, (PixelType)type, pixels);
        }

        public static void glBegin(int mode) { GL.Begin((PrimitiveType)mode); }
        public static void glEnd() { GL.End(); }
        public static void glVertex3fv(float[] v) { GL.Vertex3(v); }
        public static void glNormal3f(float x, float y, float z) { GL.Normal3(x, y, z); }
        public static void glTexCoord2f(float s, float t) { GL.TexCoord2(s, t); }
    }

    public static class Glu
    {
        /// <summary>
        /// OpenTK's CreatePerspectiveFieldOfView throws ArgumentOutOfRangeException when fovy is
        /// not above 0 or is above 180 degrees, when aspect, zNear or zFar is 0 or below, or when
        /// zNear is not below zFar. GLU's gluPerspective throws nothing, and for a zero near-far
        /// gap, a zero aspect or a zero sine of the angle it leaves the matrix unchanged.
        /// </summary>
        public static void gluPerspective(double fovy, double aspect, double zNear, double zFar)
        {
            Matrix4d m = Matrix4d.CreatePerspectiveFieldOfView(MathHelper.DegreesToRadians(fovy), aspect, zNear, zFar);
            GL.MultMatrix(ref m);
        }
    }
}
