/*
 * Fills the static geometry state once a graphics device exists. It derives scale factors from the
 * back buffer and creates the render targets and depth buffers. It then writes fixed vertex and
 * index arrays for cubes, quads, particle pools and two curved strips, and ends with vertex
 * declarations, aspect ratios and the camera matrix. Steps run top to bottom in one Initialize
 * call: Device is read by every resource, so it is assigned first, and CubeFaceVerticesF copies
 * the quarter-texture quads, so it comes after them. The arrays are only written here, never
 * allocated, and the index arrays assume the vertex layouts of 24 vertices per cube and 4 per
 * quad.
 */
using AlmeDor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

public static partial class GeometryBuilder
{
    /// <summary>
    /// Every array written here must already exist with at least: 24 entries per CubeFaceVertices
    /// array, 4 per quad array and per corner-square array, 8 for BeamVertices, 2400 for
    /// ParticleVertices and 5600 for ParticleVertexPool. The index arrays need 36 for EdgeIndicesA,
    /// 3600 for TileIndices, 24 for FaceIndices, 6 each for quadIndices and EdgeIndicesB and 8400
    /// for ParticleIndexPool. The strips need 22 per TerrainVertices array and 60 for QuadIndices.
    /// A shorter array throws IndexOutOfRangeException partway through, and every field after that
    /// point stays unset. A null device fails at the first Device read below.
    /// </summary>
    public static void Initialize(GraphicsDevice device, ContentManager content)
    {
        // Device and Content are set first because every resource below reads Device.
        Device = device;
        Content = content;
        // Half of one back-buffer pixel in each axis. At 1280x720 this gives 0.000390625 by
        // 0.000694444. It is read from the back buffer at startup, so a later resolution change
        // leaves it stale until Initialize runs again.
        ScreenSize = new Vector2(0.5f / Device.PresentationParameters.BackBufferWidth, 0.5f / Device.PresentationParameters.BackBufferHeight);
        // X scales by 2/width of the actual back buffer, but Y is fixed at 1/360 (2/720). Only at
        // a 720-pixel-high back buffer do both axes map pixels to the -1..1 range.
        ClipScale = new Vector2(2f / Device.PresentationParameters.BackBufferWidth, 0.0027777778f);
        // Fixed at 1/640 and 1/360, which is 2/1280 and 2/720. It matches the 1280x720 glow and
        // post targets, not the back buffer.
        InverseScale = new Vector2(0.0015625f, 0.0027777778f);
        // Sized to the back buffer so the scene can be drawn off-screen at full resolution.
        // PreserveContents keeps earlier passes when the target is set again within a frame.
        sceneTarget = new RenderTarget2D(Device, Device.PresentationParameters.BackBufferWidth, Device.PresentationParameters.BackBufferHeight, 1, SurfaceFormat.Color, RenderTargetUsage.PreserveContents);
        // The glow and post targets are fixed at 1280x720 whatever the back buffer is.
        // InverseScale and SecondaryDepthBuffer assume this size, so change all three together.
        GlowTarget = new RenderTarget2D(Device, 1280, 720, 1, SurfaceFormat.Color, RenderTargetUsage.PreserveContents);
        // All three Color targets have one mip level. At four bytes per pixel, each 1280x720
        // target takes 921,600 pixels times 4, which is 3,686,400 bytes, about 3.5 MB, whatever
        // the back buffer size.
        PostTarget = new RenderTarget2D(Device, 1280, 720, 1, SurfaceFormat.Color, RenderTargetUsage.PreserveContents);
        // This depth buffer is paired with sceneTarget. In XNA 3 a depth buffer used with a render
        // target must be at least as large as it, so both follow the back buffer size.
        depthBuffer = new DepthStencilBuffer(Device, Device.PresentationParameters.BackBufferWidth, Device.PresentationParameters.BackBufferHeight, DepthFormat.Depth24Stencil8);
        // Matches the 1280x720 glow and post targets. The back-buffer-sized depthBuffer could be
        // smaller than these targets at low resolutions.
        SecondaryDepthBuffer = new DepthStencilBuffer(Device, 1280, 720, DepthFormat.Depth24Stencil8);

        // Skybox cube of side 1000, centred on the origin. Each face takes four vertices in the
        // order top-left, top-right, bottom-left, bottom-right of its texture. EdgeIndicesA relies
        // on this order when it builds triangles (3,2,1) and (0,1,2) for each face.
        CubeFaceVerticesG[0] = new VertexPositionNormalTexture(new Vector3(-500f, -500f, 500f), Vector3.Up, new Vector2(0f, 1f));
        // The faces come in this order: y=-500 with normal +Y, z=-500 with +Z, y=+500 with -Y,
        // z=+500 with -Z, x=-500 with +X and x=+500 with -X. Every normal therefore points toward
        // the box's centre.
        CubeFaceVerticesG[1] = new VertexPositionNormalTexture(new Vector3(500f, -500f, 500f), Vector3.Up, new Vector2(1f, 1f));
        // On this first face, V is 1 along the z=+500 edge and 0 along the z=-500 edge. U is 0 at
        // x=-500 and 1 at x=+500.
        CubeFaceVerticesG[2] = new VertexPositionNormalTexture(new Vector3(-500f, -500f, -500f), Vector3.Up, new Vector2(0f, 0f));
        CubeFaceVerticesG[3] = new VertexPositionNormalTexture(new Vector3(500f, -500f, -500f), Vector3.Up, new Vector2(1f, 0f));
        // On the second face, at z=-500, U runs from 1 at x=+500 to 0 at x=-500, and V runs from 0
        // at y=+500 to 1 at y=-500.
        CubeFaceVerticesG[4] = new VertexPositionNormalTexture(new Vector3(500f, 500f, -500f), Vector3.Backward, new Vector2(1f, 0f));
        CubeFaceVerticesG[5] = new VertexPositionNormalTexture(new Vector3(-500f, 500f, -500f), Vector3.Backward, new Vector2(0f, 0f));
        CubeFaceVerticesG[6] = new VertexPositionNormalTexture(new Vector3(500f, -500f, -500f), Vector3.Backward, new Vector2(1f, 1f));
        CubeFaceVerticesG[7] = new VertexPositionNormalTexture(new Vector3(-500f, -500f, -500f), Vector3.Backward, new Vector2(0f, 1f));
        // On the third face, the top at y=+500, U is 1 at x=+500, and V is 0 along z=+500 and 1
        // along z=-500. The bottom face had V=1 along z=+500, so the two faces run V in opposite
        // directions.
        CubeFaceVerticesG[8] = new VertexPositionNormalTexture(new Vector3(500f, 500f, 500f), Vector3.Down, new Vector2(1f, 0f));
        CubeFaceVerticesG[9] = new VertexPositionNormalTexture(new Vector3(-500f, 500f, 500f), Vector3.Down, new Vector2(0f, 0f));
        CubeFaceVerticesG[10] = new VertexPositionNormalTexture(new Vector3(500f, 500f, -500f), Vector3.Down, new Vector2(1f, 1f));
        CubeFaceVerticesG[11] = new VertexPositionNormalTexture(new Vector3(-500f, 500f, -500f), Vector3.Down, new Vector2(0f, 1f));
        // On the fourth face, at z=+500, V is 1 at y=+500 and 0 at y=-500. That is the reverse of
        // the z=-500 face, where V was 0 at the top.
        CubeFaceVerticesG[12] = new VertexPositionNormalTexture(new Vector3(-500f, 500f, 500f), Vector3.Forward, new Vector2(0f, 1f));
        CubeFaceVerticesG[13] = new VertexPositionNormalTexture(new Vector3(500f, 500f, 500f), Vector3.Forward, new Vector2(1f, 1f));
        CubeFaceVerticesG[14] = new VertexPositionNormalTexture(new Vector3(-500f, -500f, 500f), Vector3.Forward, new Vector2(0f, 0f));
        CubeFaceVerticesG[15] = new VertexPositionNormalTexture(new Vector3(500f, -500f, 500f), Vector3.Forward, new Vector2(1f, 0f));
        // On the x=-500 face, U is 1 at z=-500 and 0 at z=+500, with V from 0 at the top to 1 at
        // the bottom. The x=+500 face that follows runs U from 1 at z=+500 to 0 at z=-500.
        CubeFaceVerticesG[16] = new VertexPositionNormalTexture(new Vector3(-500f, 500f, -500f), Vector3.Right, new Vector2(1f, 0f));
        CubeFaceVerticesG[17] = new VertexPositionNormalTexture(new Vector3(-500f, 500f, 500f), Vector3.Right, new Vector2(0f, 0f));
        CubeFaceVerticesG[18] = new VertexPositionNormalTexture(new Vector3(-500f, -500f, -500f), Vector3.Right, new Vector2(1f, 1f));
        CubeFaceVerticesG[19] = new VertexPositionNormalTexture(new Vector3(-500f, -500f, 500f), Vector3.Right, new Vector2(0f, 1f));
        CubeFaceVerticesG[20] = new VertexPositionNormalTexture(new Vector3(500f, 500f, 500f), Vector3.Left, new Vector2(1f, 0f));
        CubeFaceVerticesG[21] = new VertexPositionNormalTexture(new Vector3(500f, 500f, -500f), Vector3.Left, new Vector2(0f, 0f));
        CubeFaceVerticesG[22] = new VertexPositionNormalTexture(new Vector3(500f, -500f, 500f), Vector3.Left, new Vector2(1f, 1f));
        CubeFaceVerticesG[23] = new VertexPositionNormalTexture(new Vector3(500f, -500f, -500f), Vector3.Left, new Vector2(0f, 1f));

        // Floor slab 16 units wide and 1.008 thick, spanning -8.51..7.51 in X and Z, so it is
        // centred on -0.5 to line up with unit cells whose centres are whole numbers. The 0.01
        // overhang past the cell edges and the 0.004 extra thickness keep its sides from sharing
        // planes with neighbouring geometry.
        CubeFaceVerticesH[0] = new VertexPositionNormalTexture(new Vector3(-8.51f, 0.504f, -8.51f), Vector3.Right, new Vector2(0f, 0f));
        // U runs 0..16 across each side and 0..16 on the top and bottom, so the texture repeats
        // once per unit cell. This only tiles if the sampler uses wrap addressing.
        CubeFaceVerticesH[1] = new VertexPositionNormalTexture(new Vector3(-8.51f, 0.504f, 7.51f), Vector3.Right, new Vector2(16f, 0f));
        // Side faces use V 0 on the y=0.504 row and 1 on the y=-0.504 row. The 1.008 height
        // therefore shows the texture once vertically, while U repeats 16 times along the
        // 16.02-unit edge.
        CubeFaceVerticesH[2] = new VertexPositionNormalTexture(new Vector3(-8.51f, -0.504f, -8.51f), Vector3.Right, new Vector2(0f, 1f));
        CubeFaceVerticesH[3] = new VertexPositionNormalTexture(new Vector3(-8.51f, -0.504f, 7.51f), Vector3.Right, new Vector2(16f, 1f));
        // The second side sits at x=7.51 with normal -X. Its U starts at 0 on the z=7.51 corner
        // and reaches 16 at z=-8.51, the opposite direction to the x=-8.51 side.
        CubeFaceVerticesH[4] = new VertexPositionNormalTexture(new Vector3(7.51f, 0.504f, 7.51f), Vector3.Left, new Vector2(0f, 0f));
        CubeFaceVerticesH[5] = new VertexPositionNormalTexture(new Vector3(7.51f, 0.504f, -8.51f), Vector3.Left, new Vector2(16f, 0f));
        CubeFaceVerticesH[6] = new VertexPositionNormalTexture(new Vector3(7.51f, -0.504f, 7.51f), Vector3.Left, new Vector2(0f, 1f));
        CubeFaceVerticesH[7] = new VertexPositionNormalTexture(new Vector3(7.51f, -0.504f, -8.51f), Vector3.Left, new Vector2(16f, 1f));
        // The third side sits at z=-8.51 with normal +Z, U running from 0 at x=7.51 to 16 at
        // x=-8.51. The fourth side, at z=7.51 with normal -Z, follows and runs U from 0 at x=-8.51
        // to 16 at x=7.51.
        CubeFaceVerticesH[8] = new VertexPositionNormalTexture(new Vector3(7.51f, 0.504f, -8.51f), Vector3.Backward, new Vector2(0f, 0f));
        CubeFaceVerticesH[9] = new VertexPositionNormalTexture(new Vector3(-8.51f, 0.504f, -8.51f), Vector3.Backward, new Vector2(16f, 0f));
        CubeFaceVerticesH[10] = new VertexPositionNormalTexture(new Vector3(7.51f, -0.504f, -8.51f), Vector3.Backward, new Vector2(0f, 1f));
        CubeFaceVerticesH[11] = new VertexPositionNormalTexture(new Vector3(-8.51f, -0.504f, -8.51f), Vector3.Backward, new Vector2(16f, 1f));
        CubeFaceVerticesH[12] = new VertexPositionNormalTexture(new Vector3(-8.51f, 0.504f, 7.51f), Vector3.Forward, new Vector2(0f, 0f));
        CubeFaceVerticesH[13] = new VertexPositionNormalTexture(new Vector3(7.51f, 0.504f, 7.51f), Vector3.Forward, new Vector2(16f, 0f));
        CubeFaceVerticesH[14] = new VertexPositionNormalTexture(new Vector3(-8.51f, -0.504f, 7.51f), Vector3.Forward, new Vector2(0f, 1f));
        CubeFaceVerticesH[15] = new VertexPositionNormalTexture(new Vector3(7.51f, -0.504f, 7.51f), Vector3.Forward, new Vector2(16f, 1f));
        // On the top face at y=0.504, U goes from 0 at x=7.51 to 16 at x=-8.51, and V from 0 at
        // z=7.51 to 16 at z=-8.51. Each UV unit spans 16.02/16 = 1.00125 world units, so a texture
        // tile is slightly wider than one unit cell.
        CubeFaceVerticesH[16] = new VertexPositionNormalTexture(new Vector3(7.51f, 0.504f, 7.51f), Vector3.Up, new Vector2(0f, 0f));
        CubeFaceVerticesH[17] = new VertexPositionNormalTexture(new Vector3(-8.51f, 0.504f, 7.51f), Vector3.Up, new Vector2(16f, 0f));
        CubeFaceVerticesH[18] = new VertexPositionNormalTexture(new Vector3(7.51f, 0.504f, -8.51f), Vector3.Up, new Vector2(0f, 16f));
        CubeFaceVerticesH[19] = new VertexPositionNormalTexture(new Vector3(-8.51f, 0.504f, -8.51f), Vector3.Up, new Vector2(16f, 16f));
        // The bottom face at y=-0.504 gives each (x, z) corner the same UV as the top face above
        // it, for example U=16, V=0 at x=-8.51, z=7.51. Its vertex order is swapped in x, so the
        // shared index pattern winds it the other way when seen from the same side.
        CubeFaceVerticesH[20] = new VertexPositionNormalTexture(new Vector3(-8.51f, -0.504f, 7.51f), Vector3.Down, new Vector2(16f, 0f));
        CubeFaceVerticesH[21] = new VertexPositionNormalTexture(new Vector3(7.51f, -0.504f, 7.51f), Vector3.Down, new Vector2(0f, 0f));
        CubeFaceVerticesH[22] = new VertexPositionNormalTexture(new Vector3(-8.51f, -0.504f, -8.51f), Vector3.Down, new Vector2(16f, 16f));
        CubeFaceVerticesH[23] = new VertexPositionNormalTexture(new Vector3(7.51f, -0.504f, -8.51f), Vector3.Down, new Vector2(0f, 16f));

        // Each of these six quads is one face of a unit cube with full 0..1 texture coordinates.
        // CubeFaceVerticesC, D and E hold the same 24 vertices in the same face order (Right,
        // Left, Backward, Forward, Up, Down).
        BackgroundQuads[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Right, new Vector2(0f, 0f));
        // This is face 0 of the unit cube: x=-0.5 with normal +X. U runs from 0 at z=-0.5 to 1 at
        // z=+0.5, and V from 0 at y=+0.5 to 1 at y=-0.5.
        BackgroundQuads[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Right, new Vector2(1f, 0f));
        BackgroundQuads[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Right, new Vector2(0f, 1f));
        BackgroundQuads[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Right, new Vector2(1f, 1f));

        // Face 1 lies at x=+0.5 with normal -X. U starts at 0 on the z=+0.5 edge, the reverse of
        // face 0, and V again runs from 0 at the top to 1 at the bottom.
        BorderQuads[0] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Left, new Vector2(0f, 0f));
        BorderQuads[1] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Left, new Vector2(1f, 0f));
        BorderQuads[2] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Left, new Vector2(0f, 1f));
        BorderQuads[3] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Left, new Vector2(1f, 1f));

        // Face 2 lies at z=-0.5 with normal +Z. U runs from 0 at x=+0.5 to 1 at x=-0.5.
        PanelQuads[0] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(0f, 0f));
        PanelQuads[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 0f));
        PanelQuads[2] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(0f, 1f));
        PanelQuads[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 1f));

        // Face 3 lies at z=+0.5 with normal -Z. U runs from 0 at x=-0.5 to 1 at x=+0.5, the
        // reverse of face 2.
        ButtonQuads[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(0f, 0f));
        ButtonQuads[1] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 0f));
        ButtonQuads[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(0f, 1f));
        ButtonQuads[3] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 1f));

        // Face 4 lies at y=+0.5 with normal +Y. U is 0 at x=+0.5 and 1 at x=-0.5, and V is 0 at
        // z=+0.5 and 1 at z=-0.5.
        IconQuads[0] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(0f, 0f));
        IconQuads[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(1f, 0f));
        IconQuads[2] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(0f, 1f));
        IconQuads[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(1f, 1f));

        // Face 5 lies at y=-0.5 with normal -Y. It gives each (x, z) corner the same UV as
        // IconQuads, but its first two vertices are swapped in x, so EdgeIndicesA's pattern winds
        // it opposite to IconQuads when both are viewed from the same side.
        LabelQuads[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(1f, 0f));
        LabelQuads[1] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(0f, 0f));
        LabelQuads[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(1f, 1f));
        LabelQuads[3] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(0f, 1f));

        // These are the same 24 values as the six named quads, written out again in one array
        // rather than copied. Editing one copy leaves the other unchanged. The face blocks of four
        // are what EdgeIndicesA indexes.
        CubeFaceVerticesC[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Right, new Vector2(0f, 0f));
        CubeFaceVerticesC[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Right, new Vector2(1f, 0f));
        CubeFaceVerticesC[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Right, new Vector2(0f, 1f));
        CubeFaceVerticesC[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Right, new Vector2(1f, 1f));
        CubeFaceVerticesC[4] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Left, new Vector2(0f, 0f));
        CubeFaceVerticesC[5] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Left, new Vector2(1f, 0f));
        CubeFaceVerticesC[6] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Left, new Vector2(0f, 1f));
        CubeFaceVerticesC[7] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Left, new Vector2(1f, 1f));
        CubeFaceVerticesC[8] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(0f, 0f));
        CubeFaceVerticesC[9] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 0f));
        CubeFaceVerticesC[10] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(0f, 1f));
        CubeFaceVerticesC[11] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 1f));
        CubeFaceVerticesC[12] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(0f, 0f));
        CubeFaceVerticesC[13] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 0f));
        CubeFaceVerticesC[14] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(0f, 1f));
        CubeFaceVerticesC[15] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 1f));
        CubeFaceVerticesC[16] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(0f, 0f));
        CubeFaceVerticesC[17] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(1f, 0f));
        CubeFaceVerticesC[18] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(0f, 1f));
        CubeFaceVerticesC[19] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(1f, 1f));
        CubeFaceVerticesC[20] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(1f, 0f));
        CubeFaceVerticesC[21] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(0f, 0f));
        CubeFaceVerticesC[22] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(1f, 1f));
        CubeFaceVerticesC[23] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(0f, 1f));

        // These six quads use only one quarter of the texture each. The Right, Left, Backward and
        // Forward faces take U or V from 0..0.5 and one of them 0.5..1, while Up and Down use the
        // lower-right quarter (U and V both 0.5..1).
        CursorQuads[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Right, new Vector2(0.5f, 0f));
        // CursorQuads takes the upper-right quarter of the texture: U runs from 0.5 at z=-0.5 to 1
        // at z=+0.5, and V from 0 at the top to 0.5 at the bottom.
        CursorQuads[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Right, new Vector2(1f, 0f));
        CursorQuads[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Right, new Vector2(0.5f, 0.5f));
        CursorQuads[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Right, new Vector2(1f, 0.5f));

        // ProgressQuads takes the upper-left quarter: U from 0 to 0.5 and V from 0 to 0.5, over
        // the same positions as BorderQuads.
        ProgressQuads[0] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Left, new Vector2(0f, 0f));
        ProgressQuads[1] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Left, new Vector2(0.5f, 0f));
        ProgressQuads[2] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Left, new Vector2(0f, 0.5f));
        ProgressQuads[3] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Left, new Vector2(0.5f, 0.5f));

        // TooltipQuads takes the upper-right quarter again: U from 0.5 at x=+0.5 to 1 at x=-0.5,
        // and V from 0 to 0.5.
        TooltipQuads[0] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(0.5f, 0f));
        TooltipQuads[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 0f));
        TooltipQuads[2] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(0.5f, 0.5f));
        TooltipQuads[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 0.5f));

        // MinimapQuads takes the upper-right quarter as well, with U from 0.5 at x=-0.5 to 1 at
        // x=+0.5, over the ButtonQuads positions.
        MinimapQuads[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(0.5f, 0f));
        MinimapQuads[1] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 0f));
        MinimapQuads[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(0.5f, 0.5f));
        MinimapQuads[3] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 0.5f));

        // OverlayQuads takes the lower-right quarter: U from 0.5 at x=+0.5 to 1 at x=-0.5, and V
        // from 0.5 at z=+0.5 to 1 at z=-0.5.
        OverlayQuads[0] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(0.5f, 0.5f));
        OverlayQuads[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(1f, 0.5f));
        OverlayQuads[2] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(0.5f, 1f));
        OverlayQuads[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(1f, 1f));

        // FrameQuads takes the lower-left quarter: U from 0.5 at x=-0.5 down to 0 at x=+0.5, and V
        // from 0.5 to 1. Like LabelQuads, its U falls as x rises.
        FrameQuads[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(0.5f, 0.5f));
        FrameQuads[1] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(0f, 0.5f));
        FrameQuads[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(0.5f, 1f));
        FrameQuads[3] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(0f, 1f));

        // 100 small cubes (0.248 wide, 0.998 tall, standing on y=0.001) are packed into one array
        // at 24 vertices per cube. The third texture component carries the cube's index 0..99, so
        // one draw call can tell the cubes apart. The array must hold at least 2400 entries.
        for (int block = 0; block < 100; block++)
        {
            // Texture coordinates span only 0..0.25, one sixteenth of the texture. Which tile is
            // shown must come from elsewhere, such as the per-cube index in Z.
            ParticleVertices[block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.999f, -0.124f), Vector3.Right, new Vector3(0f, 0f, block));
            // Block b fills entries 24b to 24b+23, so block 3 writes 72 to 95 and block 99 ends at
            // 2399. Apart from the third texture component, every block writes identical values,
            // so the 100 cubes differ only in that index.
            ParticleVertices[1 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.999f, 0.124f), Vector3.Right, new Vector3(0.25f, 0f, block));
            ParticleVertices[2 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.001f, -0.124f), Vector3.Right, new Vector3(0f, 0.25f, block));
            ParticleVertices[3 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.001f, 0.124f), Vector3.Right, new Vector3(0.25f, 0.25f, block));
            // Positions are the unit cube scaled to ±0.124 in X and Z, with Y running from 0.001
            // to 0.999. The faces follow CubeFaceVerticesC's order, which is why TileIndices can
            // repeat EdgeIndicesA's pattern.
            ParticleVertices[4 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.999f, 0.124f), Vector3.Left, new Vector3(0f, 0f, block));
            ParticleVertices[5 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.999f, -0.124f), Vector3.Left, new Vector3(0.25f, 0f, block));
            ParticleVertices[6 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.001f, 0.124f), Vector3.Left, new Vector3(0f, 0.25f, block));
            ParticleVertices[7 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.001f, -0.124f), Vector3.Left, new Vector3(0.25f, 0.25f, block));
            // The third face lies at z=-0.124 with normal +Z. The fourth face follows at z=+0.124
            // with normal -Z, and both use the same 0 to 0.25 UV square.
            ParticleVertices[8 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.999f, -0.124f), Vector3.Backward, new Vector3(0f, 0f, block));
            ParticleVertices[9 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.999f, -0.124f), Vector3.Backward, new Vector3(0.25f, 0f, block));
            ParticleVertices[10 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.001f, -0.124f), Vector3.Backward, new Vector3(0f, 0.25f, block));
            ParticleVertices[11 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.001f, -0.124f), Vector3.Backward, new Vector3(0.25f, 0.25f, block));
            ParticleVertices[12 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.999f, 0.124f), Vector3.Forward, new Vector3(0f, 0f, block));
            ParticleVertices[13 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.999f, 0.124f), Vector3.Forward, new Vector3(0.25f, 0f, block));
            ParticleVertices[14 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.001f, 0.124f), Vector3.Forward, new Vector3(0f, 0.25f, block));
            ParticleVertices[15 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.001f, 0.124f), Vector3.Forward, new Vector3(0.25f, 0.25f, block));
            // The top face lies at y=0.999 with normal +Y. U is 0 at x=+0.124 and 0.25 at
            // x=-0.124.
            ParticleVertices[16 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.999f, 0.124f), Vector3.Up, new Vector3(0f, 0f, block));
            ParticleVertices[17 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.999f, 0.124f), Vector3.Up, new Vector3(0.25f, 0f, block));
            ParticleVertices[18 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.999f, -0.124f), Vector3.Up, new Vector3(0f, 0.25f, block));
            ParticleVertices[19 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.999f, -0.124f), Vector3.Up, new Vector3(0.25f, 0.25f, block));
            // The bottom face at y=0.001 gives each (x, z) corner the same UV as the top face, for
            // example U=0.25, V=0 at x=-0.124, z=+0.124. Only its vertex order differs.
            ParticleVertices[20 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.001f, 0.124f), Vector3.Down, new Vector3(0.25f, 0f, block));
            ParticleVertices[21 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.001f, 0.124f), Vector3.Down, new Vector3(0f, 0f, block));
            ParticleVertices[22 + block * 24] = new PrimaryVertexElement(new Vector3(-0.124f, 0.001f, -0.124f), Vector3.Down, new Vector3(0.25f, 0.25f, block));
            ParticleVertices[23 + block * 24] = new PrimaryVertexElement(new Vector3(0.124f, 0.001f, -0.124f), Vector3.Down, new Vector3(0f, 0.25f, block));
        }
        // The eight corners of a unit cube with zero normals and zero texture coordinates.
        // FaceIndices draws them as lines.
        BeamVertices[0] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Zero, Vector2.Zero);
        // Corners 0 to 3 walk around the z=+0.5 face as (+,+), (-,+), (-,-), (+,-) in x and y.
        // Corners 4 to 7 repeat that walk at z=-0.5, so corner i and corner i+4 differ only in z.
        BeamVertices[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Zero, Vector2.Zero);
        BeamVertices[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Zero, Vector2.Zero);
        BeamVertices[3] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Zero, Vector2.Zero);
        BeamVertices[4] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Zero, Vector2.Zero);
        BeamVertices[5] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Zero, Vector2.Zero);
        BeamVertices[6] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Zero, Vector2.Zero);
        BeamVertices[7] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Zero, Vector2.Zero);
        // The corners are listed bottom-left, bottom-right, top-left, top-right. V rises with Y,
        // so V=0 is on the y=-1 row. Each unit of position maps to half a unit of UV, for example
        // (0,0) maps to UV (0.5,0.5).
        LogoVertices[0] = new VertexPositionTexture(new Vector3(-1f, -1f, 0f), new Vector2(0f, 0f));
        LogoVertices[1] = new VertexPositionTexture(new Vector3(1f, -1f, 0f), new Vector2(1f, 0f));
        LogoVertices[2] = new VertexPositionTexture(new Vector3(-1f, 1f, 0f), new Vector2(0f, 1f));
        LogoVertices[3] = new VertexPositionTexture(new Vector3(1f, 1f, 0f), new Vector2(1f, 1f));
        // Same square and UVs as LogoVertices, with a +Y normal added although the square lies in
        // the z=0 plane. The normal gives it the VertexPositionNormalTexture layout, so it pairs
        // with PositionTextureDeclaration rather than ColorDeclaration.
        ShadowQuads[0] = new VertexPositionNormalTexture(new Vector3(-1f, -1f, 0f), Vector3.Up, new Vector2(0f, 0f));
        ShadowQuads[1] = new VertexPositionNormalTexture(new Vector3(1f, -1f, 0f), Vector3.Up, new Vector2(1f, 0f));
        ShadowQuads[2] = new VertexPositionNormalTexture(new Vector3(-1f, 1f, 0f), Vector3.Up, new Vector2(0f, 1f));
        ShadowQuads[3] = new VertexPositionNormalTexture(new Vector3(1f, 1f, 0f), Vector3.Up, new Vector2(1f, 1f));

        // 1400 particle quads at four vertices each gives 5600 vertices. Every quad starts as the
        // same -1..1 square, and ParticleIndexPool addresses these vertices by quad*4.
        for (int quad = 0; quad < 1400; quad++)
        {
            // For quad 2 this writes entries 8 to 11, and quad 1399 ends at 5599. The corner order
            // matches LogoVertices, so ParticleIndexPool's pattern forms the same two triangles as
            // EdgeIndicesB, listed in the other order.
            ParticleVertexPool[quad * 4] = new VertexPositionTexture(new Vector3(-1f, -1f, 0f), new Vector2(0f, 0f));
            ParticleVertexPool[1 + quad * 4] = new VertexPositionTexture(new Vector3(1f, -1f, 0f), new Vector2(1f, 0f));
            // The pool quads list their corners in the order bottom-left, bottom-right, top-left,
            // top-right, as the glyph writers fill them, so ParticleIndexPool's two triangles
            // cover the whole quad.
            ParticleVertexPool[2 + quad * 4] = new VertexPositionTexture(new Vector3(-1f, 1f, 0f), new Vector2(0f, 1f));
            ParticleVertexPool[3 + quad * 4] = new VertexPositionTexture(new Vector3(1f, 1f, 0f), new Vector2(1f, 1f));
        }
        // The corners here go around the square: bottom-left, bottom-right, top-right, top-left.
        // That differs from LogoVertices, so an index list written for LogoVertices forms
        // different triangles here. Taken as (0,1,2) and (0,2,3), this order covers the square.
        TitleVertices[0] = new VertexPositionTexture(new Vector3(-1f, -1f, 0f), new Vector2(0f, 0f));
        TitleVertices[1] = new VertexPositionTexture(new Vector3(1f, -1f, 0f), new Vector2(1f, 0f));
        TitleVertices[2] = new VertexPositionTexture(new Vector3(1f, 1f, 0f), new Vector2(1f, 1f));
        TitleVertices[3] = new VertexPositionTexture(new Vector3(-1f, 1f, 0f), new Vector2(0f, 1f));
        // The values match TitleVertices entry for entry. The two arrays are filled separately, so
        // a change to one must be repeated in the other to keep them equal.
        quadVertices[0] = new VertexPositionTexture(new Vector3(-1f, -1f, 0f), new Vector2(0f, 0f));
        quadVertices[1] = new VertexPositionTexture(new Vector3(1f, -1f, 0f), new Vector2(1f, 0f));
        quadVertices[2] = new VertexPositionTexture(new Vector3(1f, 1f, 0f), new Vector2(1f, 1f));
        quadVertices[3] = new VertexPositionTexture(new Vector3(-1f, 1f, 0f), new Vector2(0f, 1f));
        // Six indices per face for 24 face vertices gives 36 in total. Face f uses vertices
        // 4f..4f+3 as triangles (4f+3,4f+2,4f+1) and (4f,4f+1,4f+2). This fits every 24-vertex
        // cube array built above.
        EdgeIndicesA[0] = 3; EdgeIndicesA[1] = 2; EdgeIndicesA[2] = 1; EdgeIndicesA[3] = 0;
        // Face 1 takes entries 6 to 11: 7,6,5 and then 4,5,6, the face-0 pattern shifted by four
        // vertices.
        EdgeIndicesA[4] = 1; EdgeIndicesA[5] = 2; EdgeIndicesA[6] = 7; EdgeIndicesA[7] = 6;
        EdgeIndicesA[8] = 5; EdgeIndicesA[9] = 4; EdgeIndicesA[10] = 5; EdgeIndicesA[11] = 6;
        EdgeIndicesA[12] = 11; EdgeIndicesA[13] = 10; EdgeIndicesA[14] = 9; EdgeIndicesA[15] = 8;
        EdgeIndicesA[16] = 9; EdgeIndicesA[17] = 10; EdgeIndicesA[18] = 15; EdgeIndicesA[19] = 14;
        EdgeIndicesA[20] = 13; EdgeIndicesA[21] = 12; EdgeIndicesA[22] = 13; EdgeIndicesA[23] = 14;
        // Face 4, vertices 16 to 19, takes entries 24 to 29: 19,18,17 and 16,17,18.
        EdgeIndicesA[24] = 19; EdgeIndicesA[25] = 18; EdgeIndicesA[26] = 17; EdgeIndicesA[27] = 16;
        EdgeIndicesA[28] = 17; EdgeIndicesA[29] = 18; EdgeIndicesA[30] = 23; EdgeIndicesA[31] = 22;
        // The last face, vertices 20 to 23, ends at entry 35. The array needs 36 slots, and its
        // largest vertex index is 23, so it only addresses the first 24 vertices of whatever array
        // it is drawn with.
        EdgeIndicesA[32] = 21; EdgeIndicesA[33] = 20; EdgeIndicesA[34] = 21; EdgeIndicesA[35] = 22;
        // next runs from 0 to 3600 (100 cubes x 36 indices). The offset block*24 must stay in step
        // with the ParticleVertices layout.
        int next = 0;
        // Each block repeats EdgeIndicesA's 36 entries, shifted by block*24. For block 1 the first
        // six are 27,26,25 and 24,25,26. For block 99 the base is 2376, so the largest index is
        // 2399, the last ParticleVertices entry.
        for (int block = 0; block < 100; block++)
        {
            // next is advanced on every write, so the order of the 36 assignments per block sets
            // their positions. Reordering them changes the triangles.
            TileIndices[next++] = block * 24 + 3; TileIndices[next++] = block * 24 + 2; TileIndices[next++] = block * 24 + 1; TileIndices[next++] = block * 24;
            TileIndices[next++] = block * 24 + 1; TileIndices[next++] = block * 24 + 2; TileIndices[next++] = block * 24 + 7; TileIndices[next++] = block * 24 + 6;
            TileIndices[next++] = block * 24 + 5; TileIndices[next++] = block * 24 + 4; TileIndices[next++] = block * 24 + 5; TileIndices[next++] = block * 24 + 6;
            TileIndices[next++] = block * 24 + 11; TileIndices[next++] = block * 24 + 10; TileIndices[next++] = block * 24 + 9; TileIndices[next++] = block * 24 + 8;
            TileIndices[next++] = block * 24 + 9; TileIndices[next++] = block * 24 + 10; TileIndices[next++] = block * 24 + 15; TileIndices[next++] = block * 24 + 14;
            TileIndices[next++] = block * 24 + 13; TileIndices[next++] = block * 24 + 12; TileIndices[next++] = block * 24 + 13; TileIndices[next++] = block * 24 + 14;
            TileIndices[next++] = block * 24 + 19; TileIndices[next++] = block * 24 + 18; TileIndices[next++] = block * 24 + 17; TileIndices[next++] = block * 24 + 16;
            TileIndices[next++] = block * 24 + 17; TileIndices[next++] = block * 24 + 18; TileIndices[next++] = block * 24 + 23; TileIndices[next++] = block * 24 + 22;
            TileIndices[next++] = block * 24 + 21; TileIndices[next++] = block * 24 + 20; TileIndices[next++] = block * 24 + 21; TileIndices[next++] = block * 24 + 22;
        }
        // 24 indices form 12 line pairs over the eight BeamVertices corners: four edges of the
        // front face, four of the back face, then four joining front to back.
        FaceIndices[0] = 0; FaceIndices[1] = 1; FaceIndices[2] = 1; FaceIndices[3] = 2;
        FaceIndices[4] = 2; FaceIndices[5] = 3; FaceIndices[6] = 3; FaceIndices[7] = 0;
        FaceIndices[8] = 4; FaceIndices[9] = 5; FaceIndices[10] = 5; FaceIndices[11] = 6;
        FaceIndices[12] = 6; FaceIndices[13] = 7; FaceIndices[14] = 7; FaceIndices[15] = 4;
        // The pairs (0,4), (1,5), (2,6) and (3,7) join each z=+0.5 corner to the z=-0.5 corner
        // with the same x and y.
        FaceIndices[16] = 0; FaceIndices[17] = 4; FaceIndices[18] = 1; FaceIndices[19] = 5;
        FaceIndices[20] = 2; FaceIndices[21] = 6; FaceIndices[22] = 3; FaceIndices[23] = 7;
        // These are the same six indices as ParticleIndexPool's first quad, triangles (3,2,1) and
        // (0,1,2). They cover a square whose corners come bottom-left, bottom-right, top-left,
        // top-right.
        quadIndices[0] = 3; quadIndices[1] = 2; quadIndices[2] = 1; quadIndices[3] = 0; quadIndices[4] = 1; quadIndices[5] = 2;
        // Six indices per quad over 1400 quads gives 8400 indices. The largest vertex index is
        // 5599, which fits in a 16-bit index.
        for (int quad = 0; quad < 1400; quad++)
        {
            // For quad 2 the entries 12 to 17 become 11,10,9 and 8,9,10. The last quad, 1399,
            // writes entries 8394 to 8399.
            ParticleIndexPool[quad * 6] = quad * 4 + 3; ParticleIndexPool[1 + quad * 6] = quad * 4 + 2; ParticleIndexPool[2 + quad * 6] = quad * 4 + 1;
            ParticleIndexPool[3 + quad * 6] = quad * 4; ParticleIndexPool[4 + quad * 6] = quad * 4 + 1; ParticleIndexPool[5 + quad * 6] = quad * 4 + 2;
        }
        // This index order fits LogoVertices and ShadowQuads, whose corner order is bottom-left,
        // bottom-right, top-left, top-right.
        EdgeIndicesB[0] = 0; EdgeIndicesB[1] = 1; EdgeIndicesB[2] = 2; EdgeIndicesB[3] = 3; EdgeIndicesB[4] = 2; EdgeIndicesB[5] = 1;

        // These are the same 24 values as CubeFaceVerticesC and CubeFaceVerticesD, written out
        // again rather than copied. Each copy has to be edited on its own to keep them equal.
        CubeFaceVerticesE[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Right, new Vector2(0f, 0f));
        CubeFaceVerticesE[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Right, new Vector2(1f, 0f));
        CubeFaceVerticesE[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Right, new Vector2(0f, 1f));
        CubeFaceVerticesE[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Right, new Vector2(1f, 1f));
        CubeFaceVerticesE[4] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Left, new Vector2(0f, 0f));
        CubeFaceVerticesE[5] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Left, new Vector2(1f, 0f));
        CubeFaceVerticesE[6] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Left, new Vector2(0f, 1f));
        CubeFaceVerticesE[7] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Left, new Vector2(1f, 1f));
        CubeFaceVerticesE[8] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(0f, 0f));
        CubeFaceVerticesE[9] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 0f));
        CubeFaceVerticesE[10] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(0f, 1f));
        CubeFaceVerticesE[11] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 1f));
        CubeFaceVerticesE[12] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(0f, 0f));
        CubeFaceVerticesE[13] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 0f));
        CubeFaceVerticesE[14] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(0f, 1f));
        CubeFaceVerticesE[15] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 1f));
        CubeFaceVerticesE[16] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(0f, 0f));
        CubeFaceVerticesE[17] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(1f, 0f));
        CubeFaceVerticesE[18] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(0f, 1f));
        CubeFaceVerticesE[19] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(1f, 1f));
        CubeFaceVerticesE[20] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(1f, 0f));
        CubeFaceVerticesE[21] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(0f, 0f));
        CubeFaceVerticesE[22] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(1f, 1f));
        CubeFaceVerticesE[23] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(0f, 1f));

        // CubeFaceVerticesD is filled after E here. The order makes no difference, since neither
        // reads the other.
        CubeFaceVerticesD[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Right, new Vector2(0f, 0f));
        CubeFaceVerticesD[1] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Right, new Vector2(1f, 0f));
        CubeFaceVerticesD[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Right, new Vector2(0f, 1f));
        CubeFaceVerticesD[3] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Right, new Vector2(1f, 1f));
        CubeFaceVerticesD[4] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Left, new Vector2(0f, 0f));
        CubeFaceVerticesD[5] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Left, new Vector2(1f, 0f));
        CubeFaceVerticesD[6] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Left, new Vector2(0f, 1f));
        CubeFaceVerticesD[7] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Left, new Vector2(1f, 1f));
        CubeFaceVerticesD[8] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(0f, 0f));
        CubeFaceVerticesD[9] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 0f));
        CubeFaceVerticesD[10] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(0f, 1f));
        CubeFaceVerticesD[11] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Backward, new Vector2(1f, 1f));
        CubeFaceVerticesD[12] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(0f, 0f));
        CubeFaceVerticesD[13] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 0f));
        CubeFaceVerticesD[14] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(0f, 1f));
        CubeFaceVerticesD[15] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Forward, new Vector2(1f, 1f));
        CubeFaceVerticesD[16] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(0f, 0f));
        CubeFaceVerticesD[17] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.5f), Vector3.Up, new Vector2(1f, 0f));
        CubeFaceVerticesD[18] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(0f, 1f));
        CubeFaceVerticesD[19] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, -0.5f), Vector3.Up, new Vector2(1f, 1f));
        CubeFaceVerticesD[20] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(1f, 0f));
        CubeFaceVerticesD[21] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.5f), Vector3.Down, new Vector2(0f, 0f));
        CubeFaceVerticesD[22] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(1f, 1f));
        CubeFaceVerticesD[23] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, -0.5f), Vector3.Down, new Vector2(0f, 1f));

        // This block must stay after the six quarter-texture quads are filled in. The vertices are
        // structs, so they are copied here, and later changes to CursorQuads and the others do not
        // reach CubeFaceVerticesF.
        CubeFaceVerticesF[0] = CursorQuads[0];
        // CubeFaceVerticesF ends up with the same 24 positions and normals as CubeFaceVerticesC,
        // in the same face order. Only the UVs differ, so EdgeIndicesA's pattern fits it too.
        CubeFaceVerticesF[1] = CursorQuads[1];
        CubeFaceVerticesF[2] = CursorQuads[2];
        CubeFaceVerticesF[3] = CursorQuads[3];
        CubeFaceVerticesF[4] = ProgressQuads[0];
        CubeFaceVerticesF[5] = ProgressQuads[1];
        CubeFaceVerticesF[6] = ProgressQuads[2];
        CubeFaceVerticesF[7] = ProgressQuads[3];
        CubeFaceVerticesF[8] = TooltipQuads[0];
        CubeFaceVerticesF[9] = TooltipQuads[1];
        CubeFaceVerticesF[10] = TooltipQuads[2];
        CubeFaceVerticesF[11] = TooltipQuads[3];
        CubeFaceVerticesF[12] = MinimapQuads[0];
        CubeFaceVerticesF[13] = MinimapQuads[1];
        CubeFaceVerticesF[14] = MinimapQuads[2];
        CubeFaceVerticesF[15] = MinimapQuads[3];
        CubeFaceVerticesF[16] = OverlayQuads[0];
        CubeFaceVerticesF[17] = OverlayQuads[1];
        CubeFaceVerticesF[18] = OverlayQuads[2];
        CubeFaceVerticesF[19] = OverlayQuads[3];
        CubeFaceVerticesF[20] = FrameQuads[0];
        CubeFaceVerticesF[21] = FrameQuads[1];
        CubeFaceVerticesF[22] = FrameQuads[2];
        CubeFaceVerticesF[23] = FrameQuads[3];
        // Builds a curved strip of 10 segments across x = -1..1 (step 0.2), with a top and bottom
        // vertex per column, giving 22 vertices. Z bulges to its peak of 0.173 at the middle
        // column and is symmetric. U runs 1 down to 0, so the texture is mirrored horizontally.
        int segments = 10;
        // Counts the TerrainVerticesA entries written; it reaches 22 after the last column.
        int vertex = 0;
        // Counts the QuadIndices entries written, six per segment, ending at 60.
        int index = 0;
        // Index of the top vertex in the left column of the segment being indexed; it rises by 2
        // per column, from 0 up to 18.
        int baseVertex = 0;
        // x of the next column to write. The rows stay at y=+1 and y=-1, so only x, z and U change
        // from column to column.
        float xPos = -1f;
        // With segments at 10 this is 0.2, and texStep is -0.1, so column k sits at x = -1 + 0.2k
        // with U = 1 - 0.1k. Column 3, for example, lands near x=-0.4, U=0.7. The 11 columns are
        // written out by hand, so changing segments alters the spacing but not the count, and the
        // strip would stop short of x=1 or run past it.
        float step = 2f / segments;
        float texU = 1f;
        float texStep = -1f / segments;
        // Column 0 is at x=-1, z=0, U=1. The top vertex at y=1 gets V=0 and the bottom at y=-1
        // gets V=1, so even entries are top vertices and odd entries bottom ones, which the index
        // pattern relies on.
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0f), new Vector2(texU, 1f));
        // xPos and texU step together after each column, so column k's U always pairs with its x.
        xPos += step; texU += texStep;
        // Column 1 is at x≈-0.8, U≈0.9, depth 0.062.
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.062f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.062f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        // Each segment after the first is indexed as (b, b+2, b+1) and (b+3, b+1, b+2), with
        // baseVertex b advancing by 2 per column. Ten segments give 60 indices, and the largest
        // index is 21.
        QuadIndices[index++] = 0; QuadIndices[index++] = 2; QuadIndices[index++] = 1; QuadIndices[index++] = 3; QuadIndices[index++] = 1; QuadIndices[index++] = 2;
        // baseVertex is now 2, column 1's top vertex, so the next six indices join columns 1 and
        // 2.
        baseVertex += 2;
        // Column 2 is at x≈-0.6, U≈0.8, depth 0.11.
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.11f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.11f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        // For segment 1 this gives (2,4,3) and (5,3,4). Both triangles of a segment are clockwise
        // when viewed with +X right and +Y up, so the whole strip shares one winding.
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;
        baseVertex += 2;
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.145f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.145f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;
        baseVertex += 2;
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.166f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.166f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;
        baseVertex += 2;
        // Column 5 is the middle, at x≈0, U≈0.5, with the peak depth. Columns 4 and 6 are both
        // 0.166 deep, as are each other pair at the same distance from the middle.
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.173f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.173f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;
        baseVertex += 2;
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.166f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.166f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;
        baseVertex += 2;
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.145f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.145f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;
        baseVertex += 2;
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.11f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.11f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;
        baseVertex += 2;
        // Column 9 is at x≈0.8, U≈0.1, depth 0.062, matching column 1.
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.062f), new Vector2(texU, 0f));
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.062f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;
        baseVertex += 2;
        // xPos has been advanced by adding 0.2 ten times, so this last column lands close to 1 but
        // not exactly on it, due to float rounding.
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0f), new Vector2(texU, 0f));
        // Vertex 21 is the last entry written, so vertex ends at 22.
        TerrainVerticesA[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0f), new Vector2(texU, 1f));
        // baseVertex is 18 here, giving (18,20,19) and (21,19,20). This joins columns 9 and 10 and
        // brings index to 60.
        QuadIndices[index++] = baseVertex; QuadIndices[index++] = 2 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 3 + baseVertex; QuadIndices[index++] = 1 + baseVertex; QuadIndices[index++] = 2 + baseVertex;

        // Same layout as TerrainVerticesA, 22 vertices in the same order, but with roughly half
        // the bulge (peak 0.0865). QuadIndices is not rebuilt, so it serves both strips only while
        // the two layouts match.
        segments = 10;
        // Only vertex, xPos and texU need resetting for the second strip. index and baseVertex
        // keep 60 and 18 and are not read again in this method.
        vertex = 0;
        xPos = -1f;
        // This recomputes the same 0.2 step, and texStep below is again -0.1. The same float
        // additions are repeated, so every column's x and U match TerrainVerticesA's exactly.
        step = 2f / segments;
        texU = 1f;
        texStep = -1f / segments;
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        // Every depth in this strip is exactly half of TerrainVerticesA's depth for the same
        // column: 0.031 for 0.062, 0.055 for 0.11, 0.0725 for 0.145, 0.083 for 0.166 and 0.0865
        // for 0.173.
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.031f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.031f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.055f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.055f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.0725f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.0725f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.083f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.083f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        // Column 5 is the middle and deepest column; the depths after it repeat those before it in
        // reverse.
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.0865f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.0865f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.083f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.083f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.0725f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.0725f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.055f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.055f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0.031f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0.031f), new Vector2(texU, 1f));
        xPos += step; texU += texStep;
        // The last column returns to z=0. Its x is the same accumulated value as
        // TerrainVerticesA's last column, because the additions are identical.
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, 1f, 0f), new Vector2(texU, 0f));
        TerrainVerticesB[vertex++] = new VertexPositionTexture(new Vector3(xPos, -1f, 0f), new Vector2(texU, 1f));

        // Each declaration takes its element layout from the vertex type named in its argument,
        // not from the field name. Check the argument before pairing a declaration with a vertex
        // array.
        PositionNormalDeclaration = new VertexDeclaration(Device, PrimaryVertexElement.VertexElements);
        // Built from VertexPositionNormalTexture, with position, normal and one 2D texture
        // coordinate. It fits the cube face arrays, the named quads, BeamVertices and ShadowQuads.
        // The declaration above it, built from PrimaryVertexElement, is the one that fits
        // ParticleVertices.
        PositionTextureDeclaration = new VertexDeclaration(Device, VertexPositionNormalTexture.VertexElements);
        // Built from VertexPositionTexture, with position and a 2D texture coordinate but no color
        // element. It fits LogoVertices, ParticleVertexPool, TitleVertices, quadVertices and both
        // TerrainVertices strips.
        ColorDeclaration = new VertexDeclaration(Device, VertexPositionTexture.VertexElements);
        // The cast to float prevents integer division. For example, 1280x720 gives 1.7778 and
        // 0.5625. These use the viewport, unlike ScreenSize, which uses the back buffer.
        AspectRatio = Device.Viewport.Width / (float)Device.Viewport.Height;
        // This is the reciprocal of AspectRatio, 720/1280 = 0.5625 for a 1280x720 viewport. The
        // division is in float, so a zero width gives infinity instead of throwing.
        InverseAspectRatio = Device.Viewport.Height / (float)Device.Viewport.Width;
        // Camera at (0,0,-1) looking at the origin, with a 90-degree field of view (pi/2), aspect
        // ratio 1, and near and far planes at 0.00001 and 10. The very small near plane spreads
        // depth precision thinly over the whole range.
        WorldMatrix = Matrix.Identity * Matrix.CreateLookAt(Vector3.Forward, Vector3.Zero, Vector3.Up) * Matrix.CreatePerspectiveFieldOfView(1.5707964f, 1f, 1E-05f, 10f);
        // GameAssets must already be loaded when Initialize runs, or this call fails at startup.
        GameAssets.BlockWorldParameter.SetValue(DefaultWorld);
    }
}
