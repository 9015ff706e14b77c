using System.Drawing;

namespace TALLENEX.Shared.Graphics3D
{
    /// <summary>
    /// The graphics interfaces a 3D view can ask for. Every one is drawn by the GDI+ renderer,
    /// the only one this library has.
    /// </summary>
    public enum RenderAPI
    {
        OpenGL,
        DirectX,
        Software
    }

    /// <summary>
    /// How solids are drawn: Solid fills faces only, Line fills faces and draws the edge lines
    /// asked for, Wireframe leaves faces unfilled.
    /// </summary>
    public enum DrawMode
    {
        Solid,
        Line,
        Wireframe
    }

    /// <summary>
    /// The end of a drawn line: nothing, an arrow head, or a short bar across it.
    /// </summary>
    public enum ArrowHeadStyle
    {
        None,
        Both,
        Cap
    }

    /// <summary>
    /// A corner of the view.
    /// </summary>
    public enum AxisPosition
    {
        None,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// Names of renderer states.
    /// </summary>
    public static class RenderConst
    {
        public enum BlendMode { Off, Standard }
        public enum DepthStencilState { DepthWrite, DepthTest }
        public enum LineDrawState { Stipple }
        public enum PrimitiveType { Lines, LineStrip, Triangles }
        /// <summary>
        /// Default draws at the true depth; OutlineEdges pulls lines slightly towards the viewer
        /// so edges lying on a face show over its fill.
        /// </summary>
        public enum ZOffset { Default, OutlineEdges }
    }

    /// <summary>
    /// A light of the lighting rig.
    /// </summary>
    public abstract class Light
    {
        public Color DiffuseColor { get; set; } = Color.White;
        public Color SpecularColor { get; set; } = Color.White;
        public bool CastShadows { get; set; }
        public bool LensFlare { get; set; }
    }

    /// <summary>
    /// A light shining from far away, from the direction Pitch degrees above and Yaw degrees
    /// round from the viewer's line of sight.
    /// </summary>
    public class DirectionalLight : Light
    {
        public double Pitch { get; set; }
        public double Yaw { get; set; }
    }

    /// <summary>
    /// What the view shows behind the model.
    /// </summary>
    public abstract class Background
    {
        public abstract void Draw(View3DControl view);
    }

    /// <summary>
    /// A background of one colour.
    /// </summary>
    public class SolidBackground : Background
    {
        public SolidBackground(Color colour)
        {
            Colour = colour;
        }

        public Color Colour { get; private set; }

        public override void Draw(View3DControl view)
        {
            Render.Impl.Clear(Colour);
        }
    }

    /// <summary>
    /// The renderer in use and its helpers.
    /// </summary>
    public static class Render
    {
        private static readonly RenderImpl mImpl = new RenderImpl();

        /// <summary>
        /// The renderer every draw call goes to; it draws into the view being painted.
        /// </summary>
        public static RenderImpl Impl
        {
            get { return mImpl; }
        }

        public static DrawMode CurrentDrawMode { get; set; } = DrawMode.Solid;

        /// <summary>
        /// Makes renderer objects.
        /// </summary>
        public static class Factory
        {
            public static DirectionalLight CreateDirectionalLight()
            {
                return new DirectionalLight();
            }
        }

        /// <summary>
        /// Shader programs. The GDI+ renderer has none, so pushing a program gives null.
        /// </summary>
        public static class EffectsManager
        {
            public enum ProgramId
            {
                PerVertexPhong
            }

            public static void Stop()
            {
            }

            public static object PushActiveProgram(ProgramId program)
            {
                return null;
            }

            public static void PopActiveProgram()
            {
            }
        }

        /// <summary>
        /// Text placement about a point.
        /// </summary>
        public static class FontManager
        {
            public enum HorizontalAlignment { Left, Center, Right }
            public enum VerticalAlignment { Top, Center, Bottom }
        }
    }
}
