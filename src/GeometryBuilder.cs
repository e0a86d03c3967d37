/*
 * Holds the shared static state of a rendering helper: the graphics device and content manager,
 * textures, render targets, depth buffers, effects and their parameters, vertex declarations, and
 * preallocated vertex and index arrays. Because every field is static, one set of these values
 * exists for the whole program, and every part of the partial class reads and writes the same
 * instances. The arrays are allocated once, at fixed sizes, when the type initializes. Reference
 * fields without an initializer, such as the device, targets and effects, start null.
 */
using AlmeDor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public static partial class GeometryBuilder
{
	private static GraphicsDevice Device;

	private static Microsoft.Xna.Framework.Content.ContentManager Content;

	private static Texture2D PrimaryTexture;

	private static Texture2D SecondaryTexture;

	private static RenderTarget2D sceneTarget;

	private static RenderTarget2D GlowTarget;

	private static RenderTarget2D PostTarget;

	private static DepthStencilBuffer depthBuffer;

	private static DepthStencilBuffer SecondaryDepthBuffer;

	public static Effect ActiveEffect;

	private static Effect PostEffect;

	public static EffectParameter TintParameter;

	public static EffectParameter DiffuseMapParameter;

	private static VertexDeclaration PositionNormalDeclaration;

	private static VertexDeclaration PositionTextureDeclaration;

	private static VertexDeclaration ColorDeclaration;

	private static Vector2 ScreenSize;

	/// <summary>
	/// Both scale vectors start at (1,1), so multiplying component-wise by them leaves a value
	/// unchanged until they are reassigned.
	/// </summary>
	public static Vector2 ClipScale = Vector2.One;

	public static Vector2 InverseScale = Vector2.One;

	private static Vector4 ClearBounds = Vector4.Zero;

	/// <summary>
	/// The 1280 by 720 reference size has a 16:9 ratio, and the back buffer fields start at that
	/// same size.
	/// </summary>
	public static int ReferenceWidth = 1280;

	public static int ReferenceHeight = 720;

	public static int BackBufferWidth = 1280;

	public static int BackBufferHeight = 720;

	public static bool IsPaused = false;

	public static bool IsEnabled = true;

	public static bool UseSoftShadows = true;

	/// <summary>
	/// Starts at zero rather than 1280/720 ≈ 1.78, so it holds no usable ratio until assigned. The
	/// inverse ratio and the viewport size likewise start at zero.
	/// </summary>
	public static float AspectRatio = 0f;

	public static float InverseAspectRatio = 0f;

	public static int ViewportWidth = 0;

	public static int ViewportHeight = 0;

	public static Color AccentColor = new Color(0, 137, 255);

	public static Color HighlightColor = new Color(0, 128, 255);

	/// <summary>
	/// Each of these arrays holds four vertices, the corner count of a single quad.
	/// </summary>
	public static VertexPositionNormalTexture[] BackgroundQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] BorderQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] PanelQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] ButtonQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] IconQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] LabelQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] CursorQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] ProgressQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] TooltipQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] MinimapQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] OverlayQuads = new VertexPositionNormalTexture[4];

	public static VertexPositionNormalTexture[] FrameQuads = new VertexPositionNormalTexture[4];

	/// <summary>
	/// 24 entries give room for six faces of four vertices each.
	/// </summary>
	public static VertexPositionNormalTexture[] CubeFaceVerticesA = new VertexPositionNormalTexture[24];

	public static VertexPositionNormalTexture[] CubeFaceVerticesB = new VertexPositionNormalTexture[24];

	public static VertexPositionNormalTexture[] CubeFaceVerticesC = new VertexPositionNormalTexture[24];

	public static VertexPositionNormalTexture[] CubeFaceVerticesD = new VertexPositionNormalTexture[24];

	public static VertexPositionNormalTexture[] CubeFaceVerticesE = new VertexPositionNormalTexture[24];

	public static VertexPositionNormalTexture[] CubeFaceVerticesF = new VertexPositionNormalTexture[24];

	public static VertexPositionNormalTexture[] CubeFaceVerticesG = new VertexPositionNormalTexture[24];

	public static VertexPositionNormalTexture[] CubeFaceVerticesH = new VertexPositionNormalTexture[24];

	public static PrimaryVertexElement[] ParticleVertices = new PrimaryVertexElement[2400];

	/// <summary>
	/// The sine and cosine tables have the same length, 400, so any index valid in one is valid in
	/// the other.
	/// </summary>
	private static float[] SinTable = new float[400];

	private static float[] CosTable = new float[400];

	public static VertexPositionNormalTexture[] BeamVertices = new VertexPositionNormalTexture[8];

	/// <summary>
	/// 3600 indices are 600 groups of six, the count two triangles over four corners need.
	/// </summary>
	private static int[] TileIndices = new int[3600];

	/// <summary>
	/// 36 indices make 12 triangles of three indices each.
	/// </summary>
	private static int[] EdgeIndicesA = new int[36];

	private static int[] EdgeIndicesB = new int[36];

	private static int[] FaceIndices = new int[24];

	public static VertexPositionTexture[] LogoVertices = new VertexPositionTexture[4];

	public static VertexPositionTexture[] TitleVertices = new VertexPositionTexture[4];

	public static VertexPositionTexture[] quadVertices = new VertexPositionTexture[4];

	public static VertexPositionTexture[] TerrainVerticesA = new VertexPositionTexture[22];

	public static VertexPositionTexture[] TerrainVerticesB = new VertexPositionTexture[22];

	/// <summary>
	/// Differs from quadIndices below only by letter case. C# treats the two names as separate
	/// fields: this one has 60 entries, ten groups of six.
	/// </summary>
	public static int[] QuadIndices = new int[60];

	public static VertexPositionNormalTexture[] ShadowQuads = new VertexPositionNormalTexture[4];

	/// <summary>
	/// Six indices describe two triangles over the four corners in quadVertices.
	/// </summary>
	public static int[] quadIndices = new int[6];

	/// <summary>
	/// The vertex and index pools describe the same number of quads: 5600/4 = 1400 and 8400/6 =
	/// 1400.
	/// </summary>
	public static VertexPositionTexture[] ParticleVertexPool = new VertexPositionTexture[5600];

	public static int[] ParticleIndexPool = new int[8400];

	public static bool IsBatchOpen = false;

	/// <summary>
	/// CreateWorld at the origin, facing Vector3.Forward with Vector3.Up, yields the identity
	/// matrix.
	/// </summary>
	private static Matrix DefaultWorld = Matrix.CreateWorld(Vector3.Zero, Vector3.Forward, Vector3.Up);

	private static Matrix WorldMatrix;

	public static float FadeAmount = 0f;

	public static float PulseAmount = 0f;

	/// <summary>
	/// The three grid sizes step by 32.
	/// </summary>
	public static int SmallGridSize = 32;

	public static int MediumGridSize = 64;

	public static int LargeGridSize = 96;

	/// <summary>
	/// The line widths are one, two and three eighths.
	/// </summary>
	public static float ThinLine = 0.125f;

	public static float MediumLine = 0.25f;

	public static float ThickLine = 0.375f;

	public static bool ShowGrid = true;

	/// <summary>
	/// All four lighting terms start at the same value, 0.75.
	/// </summary>
	public static float AmbientLight = 0.75f;

	public static float DiffuseLight = 0.75f;

	public static float SpecularLight = 0.75f;

	public static float RimLight = 0.75f;

	public static SpriteBatch Sprites;

	public static Color BaseColor = Color.White;

	public static float Opacity = 0.5f;

	public static float Brightness = 1f;

	public static bool IsDebugOverlay = false;

	public static Color OutlineColor = Color.White;

	public static float OutlineWidth = 0.5f;

	public static float GlowIntensity = 1f;

	public static float BloomStrength = 1f;

	public static float HaloSize = 0.5f;

	/// <summary>
	/// Null until assigned, so any code that reads it must allow for no entity being set.
	/// </summary>
	private static Entity FocusEntity = null;
}
