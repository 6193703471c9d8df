// Replacement of SharpGL: the scene and the immediate-mode calls the program makes, handed on to OpenTK.
using System.Drawing;
using OpenTK.Graphics.OpenGL;

namespace SharpGL
{
    /// <summary>
    /// Only these members are here; SharpGL's Polygon holds vertices, faces and texture coordinates
    /// and renders itself, while this class is empty.
    /// </summary>
    public class OpenGL
    {
        public void Begin(uint mode) { GL.Begin((PrimitiveType)mode); }
        public void End() { GL.End(); }
        public void Scale(float x, float y, float z) { GL.Scale(x, y, z); }
        public void Color(float red, float green, float blue) { GL.Color3(red, green, blue); }
        public void Normal(float x, float y, float z) { GL.Normal3(x, y, z); }
        public void TexCoord2f(float s, float t) { GL.TexCoord2(s, t); }
        public void Vertex(float x, float y, float z) { GL.Vertex3(x, y, z); }
    }
}

namespace SharpGL.SceneGraph
{
    public class Scene
    {
        public Color ClearColor { get; set; }
        public bool DrawExtras { get; set; }
        public SharpGL.OpenGL OpenGL { get; } = new SharpGL.OpenGL();
    }

    public class Polygon
    {
    }
}

namespace SharpGL.SceneGraph.Assets
{
}
