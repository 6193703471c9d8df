// Replacement of Tao.Platform.Windows.SimpleOpenGlControl: a control with an OpenGL context on its window, made through OpenTK.
using System;
using System.Reflection;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace Tao.Platform.Windows
{
    public class SimpleOpenGlControl : UserControl
    {
        static bool toolkitReady;
        IGraphicsContext context;
        IWindowInfo windowInfo;

        public byte AccumBits { get; set; }
        public byte ColorBits { get; set; } = 32;
        public byte DepthBits { get; set; } = 16;
        public byte StencilBits { get; set; }
        /// <summary>
        /// Stored and never read here; Tao's control checks glGetError after each paint when this
        /// is set.
        /// </summary>
        public bool AutoCheckErrors { get; set; }
        public bool AutoFinish { get; set; }
        public bool AutoMakeCurrent { get; set; } = true;
        public bool AutoSwapBuffers { get; set; } = true;

        public SimpleOpenGlControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
        }

        /// <summary>
        /// Makes the OpenGL context on this control's window and makes it current.
        /// </summary>
        public void InitializeContexts()
        {
            if (!toolkitReady)
            {
                OpenTK.Toolkit.Init();
                // Each control keeps its own textures and lists, as a context of its own does.
                GraphicsContext.ShareContexts = false;
                toolkitReady = true;
            }
            // Tao's control makes only Windows contexts. Under Mono this one makes an X11 context
            // instead, taking the display, root window and screen from private static fields of
            // Mono's Windows Forms X11 driver.
            if (Type.GetType("Mono.Runtime") != null)
            {
                Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
                BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
                IntPtr display = (IntPtr)x11.GetField("DisplayHandle", flags).GetValue(null);
                IntPtr root = (IntPtr)x11.GetField("RootWindow", flags).GetValue(null);
                int screen = (int)x11.GetField("ScreenNo", flags).GetValue(null);
                windowInfo = Utilities.CreateX11WindowInfo(display, screen, Handle, root, IntPtr.Zero);
            }
            else
                windowInfo = Utilities.CreateWindowsWindowInfo(Handle);
            context = new GraphicsContext(new GraphicsMode(ColorBits, DepthBits, StencilBits, 0, AccumBits), windowInfo);
            context.MakeCurrent(windowInfo);
            ((IGraphicsContextInternal)context).LoadAll();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (context == null)
                base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (context == null)
            {
                base.OnPaint(e);
                return;
            }
            if (AutoMakeCurrent)
                context.MakeCurrent(windowInfo);
            base.OnPaint(e);
            if (AutoFinish)
                OpenTK.Graphics.OpenGL.GL.Finish();
            if (AutoSwapBuffers)
                context.SwapBuffers();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && context != null)
            {
                context.Dispose();
                context = null;
            }
            base.Dispose(disposing);
        }
    }
}
