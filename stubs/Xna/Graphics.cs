// Stand-in for XNA Framework 3.1 graphics: no renderer is rebuilt. The device, render states,
// effects and draw calls take their arguments and draw nothing; textures keep real pixels.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        private byte r, g, b, a;

        public Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public Color(float r, float g, float b, float a) : this(ToByte(r), ToByte(g), ToByte(b), ToByte(a)) { }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Max(0f, Math.Min(1f, value)) * 255f);
        }

        public byte R { get { return r; } set { r = value; } }
        public byte G { get { return g; } set { g = value; } }
        public byte B { get { return b; } set { b = value; } }
        public byte A { get { return a; } set { a = value; } }

        public Vector4 ToVector4() { return new Vector4(r / 255f, g / 255f, b / 255f, a / 255f); }

        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object obj) { return obj is Color && this == (Color)obj; }
        public override int GetHashCode() { return (a << 24) | (r << 16) | (g << 8) | b; }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237); } }
        public static Color DarkBlue { get { return new Color(0, 0, 139); } }
        public static Color LightBlue { get { return new Color(173, 216, 230); } }
        public static Color LightGoldenrodYellow { get { return new Color(250, 250, 210); } }
        public static Color LimeGreen { get { return new Color(50, 205, 50); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
        public static Color TransparentWhite { get { return new Color(255, 255, 255, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
    }

    public enum Blend { One = 2, SourceColor = 3, InverseSourceColor = 4, SourceAlpha = 5, InverseSourceAlpha = 6, InverseDestinationColor = 10 }
    public enum BlendFunction { Add = 1 }
    public enum CompareFunction { LessEqual = 4 }
    public enum CullMode { None = 1, CullCounterClockwiseFace = 3 }
    public enum DepthFormat { Depth24Stencil8 = 0 }
    public enum ImageFileFormat { Png = 3 }
    public enum PrimitiveType { TriangleList = 4 }
    public enum RenderTargetUsage { PreserveContents = 1 }
    public enum SurfaceFormat { Color = 1, Dxt3 = 30 }
    public enum VertexElementFormat { Vector3 = 2 }
    public enum VertexElementMethod { Default = 0 }
    public enum VertexElementUsage { Position = 0, Normal = 3, TextureCoordinate = 5 }

    public sealed class Model { }
    public sealed class SpriteBatch { }

    public struct Viewport
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public sealed class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
    }

    public sealed class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public Blend AlphaSourceBlend { get; set; }
        public Blend AlphaDestinationBlend { get; set; }
        public BlendFunction BlendFunction { get; set; }
        public bool DepthBufferEnable { get; set; }
        public bool DepthBufferWriteEnable { get; set; }
        public CompareFunction DepthBufferFunction { get; set; }
        public CullMode CullMode { get; set; }
    }

    public struct VertexElement
    {
        public short Stream, Offset;
        public VertexElementFormat VertexElementFormat;
        public VertexElementMethod VertexElementMethod;
        public VertexElementUsage VertexElementUsage;
        public byte UsageIndex;

        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
            Stream = stream; Offset = offset; VertexElementFormat = elementFormat;
            VertexElementMethod = elementMethod; VertexElementUsage = elementUsage; UsageIndex = usageIndex;
        }
    }

    public struct VertexPositionTexture
    {
        public Vector3 Position;
        public Vector2 TextureCoordinate;

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            Position = position; TextureCoordinate = textureCoordinate;
        }

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        public VertexPositionNormalTexture(Vector3 position, Vector3 normal, Vector2 textureCoordinate)
        {
            Position = position; Normal = normal; TextureCoordinate = textureCoordinate;
        }

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 24, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };
    }

    public sealed class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }
    }

    public abstract class GraphicsResource : IDisposable
    {
        /// <summary>
        /// Does nothing in this stub, whereas XNA releases the underlying resource.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class DepthStencilBuffer : GraphicsResource
    {
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format) { }
    }

    public sealed class GraphicsDevice
    {
        private readonly PresentationParameters presentationParameters = new PresentationParameters();
        private readonly RenderState renderState = new RenderState();

        public PresentationParameters PresentationParameters { get { return presentationParameters; } }
        public RenderState RenderState { get { return renderState; } }
        public Viewport Viewport { get; set; }
        public DepthStencilBuffer DepthStencilBuffer { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }

        public void Clear(Color color) { }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget) { }

        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, int[] indexData, int indexOffset, int primitiveCount) { }

        internal void ResizeBackBuffer(int width, int height)
        {
            presentationParameters.BackBufferWidth = width;
            presentationParameters.BackBufferHeight = height;
            Viewport viewport = new Viewport();
            viewport.Width = width;
            viewport.Height = height;
            Viewport = viewport;
        }
    }

    public abstract class Texture : GraphicsResource
    {
        public abstract void Save(string filename, ImageFileFormat format);
    }

    /// <summary>A texture that keeps its pixels in memory, one Color per texel, row by row.</summary>
    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new Color[width * height];
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// Always reports Color in this stub, whereas XNA reports the surface format the texture
        /// was created with.
        /// </summary>
        public SurfaceFormat Format { get { return SurfaceFormat.Color; } }

        public void GetData<T>(T[] data) where T : struct
        {
            Array.Copy(pixels, data, Math.Min(pixels.Length, data.Length));
        }

        public void SetData<T>(T[] data) where T : struct
        {
            Array.Copy(data, pixels, Math.Min(pixels.Length, data.Length));
        }

        /// <summary>Decodes a PNG, JPEG or other image that System.Drawing reads.</summary>
        public static Texture2D FromFile(GraphicsDevice graphicsDevice, Stream textureStream)
        {
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(textureStream))
            {
                Texture2D texture = new Texture2D(graphicsDevice, bitmap.Width, bitmap.Height);
                for (int y = 0; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        System.Drawing.Color c = bitmap.GetPixel(x, y);
                        texture.pixels[x + y * bitmap.Width] = new Color(c.R, c.G, c.B, c.A);
                    }
                return texture;
            }
        }

        /// <summary>
        /// The format argument is ignored and the file is always written as PNG, whereas XNA writes
        /// the format that is asked for.
        /// </summary>
        public override void Save(string filename, ImageFileFormat format)
        {
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width, Height))
            {
                for (int y = 0; y < Height; y++)
                    for (int x = 0; x < Width; x++)
                    {
                        Color c = pixels[x + y * Width];
                        bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B));
                    }
                bitmap.Save(filename, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }

    public sealed class RenderTarget2D : GraphicsResource
    {
        private readonly Texture2D texture;

        /// <summary>
        /// The numberLevels, format and usage arguments are ignored. The device's draw calls never
        /// write into this texture, so its pixels stay transparent black unless SetData changes
        /// them. In XNA, GetTexture holds what was rendered to the target.
        /// </summary>
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, RenderTargetUsage usage)
        {
            texture = new Texture2D(graphicsDevice, width, height);
        }

        public Texture2D GetTexture() { return texture; }
    }

    public sealed class EffectParameter
    {
        internal object Value;

        public void SetValue(bool value) { Value = value; }
        public void SetValue(float value) { Value = value; }
        public void SetValue(int value) { Value = value; }
        public void SetValue(Matrix value) { Value = value; }
        public void SetValue(Texture value) { Value = value; }
        public void SetValue(Vector2 value) { Value = value; }
        public void SetValue(Vector3 value) { Value = value; }
        public void SetValue(Vector4 value) { Value = value; }
    }

    public sealed class EffectParameterCollection
    {
        private readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        /// <summary>
        /// A name that is not defined gives a new, empty parameter in this stub, unlike XNA, which
        /// returns null.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                    parameters[name] = parameter = new EffectParameter();
                return parameter;
            }
        }
    }

    public sealed class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public sealed class EffectPassCollection
    {
        private readonly EffectPass pass = new EffectPass();
        /// <summary>
        /// Every index gives the same single pass here, whereas XNA gives the pass at that index.
        /// </summary>
        public EffectPass this[int index] { get { return pass; } }
    }

    public sealed class EffectTechnique
    {
        private readonly EffectPassCollection passes = new EffectPassCollection();
        public EffectPassCollection Passes { get { return passes; } }
    }

    public sealed class EffectTechniqueCollection
    {
        private readonly EffectTechnique technique = new EffectTechnique();
        /// <summary>
        /// Every index gives the same single technique here, whereas XNA gives the technique at
        /// that index.
        /// </summary>
        public EffectTechnique this[int index] { get { return technique; } }
    }

    /// <summary>No shader ships or runs: an effect keeps its parameters and passes and draws nothing.</summary>
    public sealed class Effect : GraphicsResource
    {
        private readonly EffectParameterCollection parameters = new EffectParameterCollection();
        private readonly EffectTechniqueCollection techniques = new EffectTechniqueCollection();

        public EffectParameterCollection Parameters { get { return parameters; } }
        public EffectTechniqueCollection Techniques { get { return techniques; } }

        public void Begin() { }
        public void End() { }
        public void CommitChanges() { }
    }
}
