/*
 * Draws six textured four-vertex faces with the first player's camera. It then draws additive glow
 * and flame quads on the active entities' firing thrusters, once per player, and finally a
 * three-plane marker at the point where the focused entity's COM is drawn. RenderThrusterEffects
 * sets shared device and effect state once at the start. It then runs three passes over every
 * player and active entity, each pass binding one texture and overwriting the shared ShadowQuads
 * array before every quad it draws. The flame pass writes false into each lit direction flag on
 * the last player's iteration, so it runs after the two glow passes that test those same flags.
 * Culling is off until the last line; the blend and depth-write settings are left as set.
 */
using System.Collections.Generic;

using Microsoft.Win32;
using System.Management;
using System.Windows.Forms;
using System.Net.Sockets;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using AlmeDor;
using static Controllers.Navigation;

public static partial class GeometryBuilder
{
    /// <summary>
    /// Takes no arguments and returns nothing; everything it draws comes from static state:
    /// UpdateScheduler.Players, Entity.List, each entity's Data.Thrusters, the shared vertex and
    /// index arrays and the GameAssets effect parameters. It needs at least one player, because the
    /// first block reads Players[0] directly. In XNA, effect parameter changes made while a pass is
    /// active reach the device only through CommitChanges, so every SetValue that a draw depends on
    /// is followed by a commit before that draw.
    /// </summary>
    private static void RenderThrusterEffects()
    {
        #region Render Skybox
        // Points CubeFaceVerticesA at the same array as CubeFaceVerticesG. The six draws below
        // read four vertices at a time from it, at offsets 0, 4, 8, 12, 16 and 20, so that array
        // needs at least 24 entries.
        CubeFaceVerticesA = CubeFaceVerticesG;
        // Ambient is set to 1 and light power to 0 for the faces. Nothing later in this method
        // sets them back, so the glow, flame and marker draws run with the same lighting values.
        GameAssets.BlockAmbientParameter.SetValue(1);
        GameAssets.BlockLightPowerParameter.SetValue(0);
        // With Vector3.Forward as forward and Vector3.Up as up, CreateWorld yields the identity
        // orientation at the origin, so the face vertices are used exactly as stored.
        DefaultWorld = Matrix.CreateWorld(Vector3.Zero, Vector3.Forward, Vector3.Up);
        GameAssets.BlockWorldParameter.SetValue(DefaultWorld);
        // Only Players[0]'s view and projection are used, so with several players these faces are
        // drawn once, from the first player's camera. An empty Players list makes this index fail.
        GameAssets.BlockWorldViewProjectionParameter.SetValue(DefaultWorld * UpdateScheduler.Players[0].Camera.View * UpdateScheduler.Players[0].Camera.Projection);
        // Culling is switched off here and stays off until the last line of the method. As a
        // result the faces and every glow, flame and marker quad below show from either side,
        // whatever their winding.
        Device.RenderState.CullMode = CullMode.None;

        // Each face repeats three steps: bind a texture, commit, draw. The draw reads four
        // vertices starting at the given offset, plus two triangles (six indices) from the start
        // of EdgeIndicesA. The indices count from that vertex offset, so one index array serves
        // all six faces.
        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.PlaceholderSpriteF.Texture);
        // Commits the texture just bound so the draw on the next line uses it; the same
        // commit-then-draw order holds for every face below.
        GameAssets.BlockEffect.CommitChanges();
        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, CubeFaceVerticesA, 0, 4, EdgeIndicesA, 0, 2);

        // Faces are taken in array order, and each sprite is paired only with its slice of the
        // array: F with vertices 0 to 3, C with 4 to 7, and so on. Reordering the texture lines
        // without moving the offsets changes which face shows which image.
        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.PlaceholderSpriteC.Texture);
        GameAssets.BlockEffect.CommitChanges();
        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, CubeFaceVerticesA, 4, 4, EdgeIndicesA, 0, 2);

        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.PlaceholderSpriteE.Texture);
        GameAssets.BlockEffect.CommitChanges();
        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, CubeFaceVerticesA, 8, 4, EdgeIndicesA, 0, 2);

        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.PlaceholderSpriteD.Texture);
        GameAssets.BlockEffect.CommitChanges();
        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, CubeFaceVerticesA, 12, 4, EdgeIndicesA, 0, 2);

        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.PlaceholderSpriteA.Texture);
        GameAssets.BlockEffect.CommitChanges();
        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, CubeFaceVerticesA, 16, 4, EdgeIndicesA, 0, 2);

        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.PlaceholderSpriteB.Texture);
        GameAssets.BlockEffect.CommitChanges();
        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, CubeFaceVerticesA, 20, 4, EdgeIndicesA, 0, 2);
        #endregion

        #region Blend State
        // The clip-alpha value goes to the device only with the next CommitChanges, which is the
        // per-entity commit inside the first glow pass.
        GameAssets.BlockClipAlphaParameter.SetValue(false);
        // SourceAlpha with One gives additive blending: result = source colour × source alpha +
        // destination colour. For example, a texel (1, 0.5, 0) with alpha 0.5 over a pixel (0.2,
        // 0.2, 0.2) gives (0.7, 0.45, 0.2). Because the sum does not depend on order, overlapping
        // glows and flames need no sorting.
        Device.RenderState.SourceBlend = Blend.SourceAlpha;
        Device.RenderState.DestinationBlend = Blend.One;
        Device.RenderState.AlphaSourceBlend = Blend.One;
        Device.RenderState.AlphaDestinationBlend = Blend.One;
        Device.RenderState.AlphaBlendEnable = true;
        // Depth writes go off but the depth test stays on. The quads are therefore still hidden
        // behind solid geometry already in the depth buffer, yet they never block each other or
        // anything drawn after them.
        Device.RenderState.DepthBufferWriteEnable = false;
        GameAssets.BlockClipAlphaParameter.SetValue(false);
        #endregion

        // Both locals are shared by every loop below, and each loop assigns them before reading
        // them.
        Player Player_Current;
        Entity Entity_Current;
        #region Render Thrusting Animations
        // Sizes are in the entity's local units. The inner glow square is 2 × 0.5 = 1.0 wide and
        // the outer 2 × 0.65 = 1.3. Each flame quad is 2 × 0.75 = 1.5 wide and runs from 0.31 to
        // 2.51 out from the thruster, a length of 2.2.
        float innerGlowSize = .500f, outerGlowSize = .650f, flameHalfWidth = .750f, flameLength = 2.51f;

        // First pass: the inner glow. The texture is bound once for the whole pass and committed
        // with the first entity's matrices by the per-entity CommitChanges below.
        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.ThrustFrontFullTexture);
        // Players are the outer loop, so each active entity is drawn once per player, each time
        // with that player's camera and with positions taken relative to that player.
        for (int i = 0; i < UpdateScheduler.Players.Count; i++)
        {
            Player_Current = UpdateScheduler.Players[i];
            for (int j = 0; j < Entity.List.Count; j++)
            {
                Entity_Current = Entity.List[j];
                // Inactive entities are skipped before any matrix or effect work, here and in
                // every later pass.
                if (!Entity_Current.Active) continue;

                // XNA multiplies row vectors on the left, so these factors apply in the order
                // written. A local point p becomes (p − COM), rotated by Rotation, then moved by
                // the entity's offset from the player. For example, with COM (1,0,0), no rotation
                // and the entity 10 units from the player on X, a thruster at (3,0,0) lands at
                // (12,0,0).
                DefaultWorld = Matrix.Identity;
                DefaultWorld *= Matrix.CreateTranslation(-Entity_Current.COM);
                DefaultWorld *= Matrix.CreateFromQuaternion(Entity_Current.Rotation);
                // Each axis is taken as the entity coordinate minus the player's X, Y and Z
                // values, subtracted in double before the cast to float. Keeping the
                // subtraction in double holds the precision of large absolute coordinates, and
                // only the small relative offset is squeezed into float.
                DefaultWorld *= Matrix.CreateTranslation(new Vector3(
                    (float)(Entity_Current.X - Player_Current.X),
                    (float)(Entity_Current.Y - Player_Current.Y),
                    (float)(Entity_Current.Z - Player_Current.Z)));

                // The world and the full world-view-projection are both set. The latter uses the
                // current player's camera, not Players[0] as the faces above did.
                GameAssets.BlockWorldParameter.SetValue(DefaultWorld);
                GameAssets.BlockWorldViewProjectionParameter.SetValue(DefaultWorld * Player_Current.Camera.View * Player_Current.Camera.Projection);
                // One commit per entity is enough: inside the thruster loop only the vertex array
                // changes, and it is handed straight to each draw rather than passed through the
                // effect.
                GameAssets.BlockEffect.CommitChanges();

                // An entity with an empty thruster list draws nothing here, but it has still gone
                // through the matrix set-up and commit above.
                for (int k = 0; k < Entity_Current.Data.Thrusters.Count; k++)
                {
                    // A thruster can have several direction flags set at once. Each set flag draws
                    // its own square, so one thruster can show glows on up to six sides.
                    Thruster thruster = Entity_Current.Data.Thrusters[k];
                    // Forward glow: a square in the plane z = location.Z − 0.51. For example, a
                    // thruster at (2, 3, 4) gives corners with x from 1.5 to 2.5, y from 2.5 to
                    // 3.5, and z at 3.49.
                    if (thruster.Thrusting_Forward)
                    {
                        // Position is in the entity's local space, before the COM shift and
                        // rotation of the world matrix are applied.
                        Vector3 location = thruster.Position;
                        // The vertex layout is the same for every quad in this method. Vertex 0 is
                        // (−,+) with UV (0,0), 1 is (+,+) with (1,0), 2 is (−,−) with (0,1), and 3
                        // is (+,−) with (1,1). The texture's top edge therefore lies on the
                        // positive side of the second axis. quadIndices has to give two triangles
                        // over vertices 0 to 3 in this layout.
                        ShadowQuads[0].Position.X = location.X - innerGlowSize;
                        ShadowQuads[0].Position.Y = location.Y + innerGlowSize;
                        ShadowQuads[0].Position.Z = location.Z - 0.51f;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + innerGlowSize;
                        ShadowQuads[1].Position.Y = location.Y + innerGlowSize;
                        ShadowQuads[1].Position.Z = location.Z - 0.51f;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - innerGlowSize;
                        ShadowQuads[2].Position.Y = location.Y - innerGlowSize;
                        ShadowQuads[2].Position.Z = location.Z - 0.51f;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + innerGlowSize;
                        ShadowQuads[3].Position.Y = location.Y - innerGlowSize;
                        ShadowQuads[3].Position.Z = location.Z - 0.51f;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        // Reads the first four entries of ShadowQuads and the first six indices of
                        // quadIndices. ShadowQuads is overwritten for the next quad straight
                        // after, so each draw must come right after its own four corner writes.
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Backward glow: the same square moved to z = location.Z + 0.51, on the
                    // opposite side of the position from the forward one.
                    if (thruster.Thrusting_Backward)
                    {
                        Vector3 location = thruster.Position;
                        ShadowQuads[0].Position.X = location.X - innerGlowSize;
                        ShadowQuads[0].Position.Y = location.Y + innerGlowSize;
                        ShadowQuads[0].Position.Z = location.Z + 0.51f;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + innerGlowSize;
                        ShadowQuads[1].Position.Y = location.Y + innerGlowSize;
                        ShadowQuads[1].Position.Z = location.Z + 0.51f;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - innerGlowSize;
                        ShadowQuads[2].Position.Y = location.Y - innerGlowSize;
                        ShadowQuads[2].Position.Z = location.Z + 0.51f;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + innerGlowSize;
                        ShadowQuads[3].Position.Y = location.Y - innerGlowSize;
                        ShadowQuads[3].Position.Z = location.Z + 0.51f;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Left glow lies in the plane x = location.X − 0.51. The horizontal texture
                    // axis runs along Z and the vertical along −Y.
                    if (thruster.Thrusting_Left)
                    {
                        Vector3 location = thruster.Position;
                        ShadowQuads[0].Position.X = location.X - 0.51f;
                        ShadowQuads[0].Position.Y = location.Y + innerGlowSize;
                        ShadowQuads[0].Position.Z = location.Z - innerGlowSize;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X - 0.51f;
                        ShadowQuads[1].Position.Y = location.Y + innerGlowSize;
                        ShadowQuads[1].Position.Z = location.Z + innerGlowSize;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - 0.51f;
                        ShadowQuads[2].Position.Y = location.Y - innerGlowSize;
                        ShadowQuads[2].Position.Z = location.Z - innerGlowSize;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X - 0.51f;
                        ShadowQuads[3].Position.Y = location.Y - innerGlowSize;
                        ShadowQuads[3].Position.Z = location.Z + innerGlowSize;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Right glow mirrors the left one at x = location.X + 0.51, with the same
                    // corner and UV layout.
                    if (thruster.Thrusting_Right)
                    {
                        Vector3 location = thruster.Position;
                        ShadowQuads[0].Position.X = location.X + 0.51f;
                        ShadowQuads[0].Position.Y = location.Y + innerGlowSize;
                        ShadowQuads[0].Position.Z = location.Z - innerGlowSize;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + 0.51f;
                        ShadowQuads[1].Position.Y = location.Y + innerGlowSize;
                        ShadowQuads[1].Position.Z = location.Z + innerGlowSize;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X + 0.51f;
                        ShadowQuads[2].Position.Y = location.Y - innerGlowSize;
                        ShadowQuads[2].Position.Z = location.Z - innerGlowSize;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + 0.51f;
                        ShadowQuads[3].Position.Y = location.Y - innerGlowSize;
                        ShadowQuads[3].Position.Z = location.Z + innerGlowSize;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Up glow lies in the plane y = location.Y − 0.51, on the negative-Y side of
                    // the position. U runs along X and V along −Z, so vertices 0 and 1 sit at +Z.
                    if (thruster.Thrusting_Up)
                    {
                        Vector3 location = thruster.Position;
                        ShadowQuads[0].Position.X = location.X - innerGlowSize;
                        ShadowQuads[0].Position.Y = location.Y - 0.51f;
                        ShadowQuads[0].Position.Z = location.Z + innerGlowSize;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + innerGlowSize;
                        ShadowQuads[1].Position.Y = location.Y - 0.51f;
                        ShadowQuads[1].Position.Z = location.Z + innerGlowSize;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - innerGlowSize;
                        ShadowQuads[2].Position.Y = location.Y - 0.51f;
                        ShadowQuads[2].Position.Z = location.Z - innerGlowSize;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + innerGlowSize;
                        ShadowQuads[3].Position.Y = location.Y - 0.51f;
                        ShadowQuads[3].Position.Z = location.Z - innerGlowSize;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Down glow lies at y = location.Y + 0.51, on the positive-Y side, with the
                    // same X and Z layout as the up glow.
                    if (thruster.Thrusting_Down)
                    {
                        Vector3 location = thruster.Position;
                        ShadowQuads[0].Position.X = location.X - innerGlowSize;
                        ShadowQuads[0].Position.Y = location.Y + 0.51f;
                        ShadowQuads[0].Position.Z = location.Z + innerGlowSize;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + innerGlowSize;
                        ShadowQuads[1].Position.Y = location.Y + 0.51f;
                        ShadowQuads[1].Position.Z = location.Z + innerGlowSize;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - innerGlowSize;
                        ShadowQuads[2].Position.Y = location.Y + 0.51f;
                        ShadowQuads[2].Position.Z = location.Z - innerGlowSize;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + innerGlowSize;
                        ShadowQuads[3].Position.Y = location.Y + 0.51f;
                        ShadowQuads[3].Position.Z = location.Z - innerGlowSize;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                }
            }
        }
        // Second pass: the outer glow, using ThrustFrontTexture with the same loops, flags and
        // matrices as the first pass. Its squares are 1.3 wide instead of 1.0 and sit at 0.52
        // instead of 0.51, 0.01 further out, so the two layers never share a plane.
        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.ThrustFrontTexture);
        // The loop structure matches the first pass exactly; only the bound texture, the half-size
        // and the 0.52 offset differ.
        for (int i = 0; i < UpdateScheduler.Players.Count; i++)
        {
            Player_Current = UpdateScheduler.Players[i];
            for (int j = 0; j < Entity.List.Count; j++)
            {
                Entity_Current = Entity.List[j];
                if (!Entity_Current.Active) continue;

                // Rebuilt from scratch because DefaultWorld still holds the last entity of the
                // previous pass; it must come out identical to the first pass so the two glow
                // layers line up.
                DefaultWorld = Matrix.Identity;
                DefaultWorld *= Matrix.CreateTranslation(-Entity_Current.COM);
                DefaultWorld *= Matrix.CreateFromQuaternion(Entity_Current.Rotation);
                DefaultWorld *= Matrix.CreateTranslation(new Vector3(
                    (float)(Entity_Current.X - Player_Current.X),
                    (float)(Entity_Current.Y - Player_Current.Y),
                    (float)(Entity_Current.Z - Player_Current.Z)));

                GameAssets.BlockWorldParameter.SetValue(DefaultWorld);
                GameAssets.BlockWorldViewProjectionParameter.SetValue(DefaultWorld * Player_Current.Camera.View * Player_Current.Camera.Projection);
                GameAssets.BlockEffect.CommitChanges();

                for (int k = 0; k < Entity_Current.Data.Thrusters.Count; k++)
                {
                    // Reads the same flags the first pass read. They are unchanged at this point,
                    // since only the third pass writes to them.
                    Thruster temporary = Entity_Current.Data.Thrusters[k];
                    // Forward outer glow. For example, a thruster at (2, 3, 4) gives x from 1.35
                    // to 2.65, y from 2.35 to 3.65, and z at 3.48.
                    if (temporary.Thrusting_Forward)
                    {
                        Vector3 location = temporary.Position;
                        ShadowQuads[0].Position.X = location.X - outerGlowSize;
                        ShadowQuads[0].Position.Y = location.Y + outerGlowSize;
                        ShadowQuads[0].Position.Z = location.Z - 0.52f;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + outerGlowSize;
                        ShadowQuads[1].Position.Y = location.Y + outerGlowSize;
                        ShadowQuads[1].Position.Z = location.Z - 0.52f;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - outerGlowSize;
                        ShadowQuads[2].Position.Y = location.Y - outerGlowSize;
                        ShadowQuads[2].Position.Z = location.Z - 0.52f;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + outerGlowSize;
                        ShadowQuads[3].Position.Y = location.Y - outerGlowSize;
                        ShadowQuads[3].Position.Z = location.Z - 0.52f;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Backward outer glow at z = location.Z + 0.52.
                    if (temporary.Thrusting_Backward)
                    {
                        Vector3 location = temporary.Position;
                        ShadowQuads[0].Position.X = location.X - outerGlowSize;
                        ShadowQuads[0].Position.Y = location.Y + outerGlowSize;
                        ShadowQuads[0].Position.Z = location.Z + 0.52f;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + outerGlowSize;
                        ShadowQuads[1].Position.Y = location.Y + outerGlowSize;
                        ShadowQuads[1].Position.Z = location.Z + 0.52f;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - outerGlowSize;
                        ShadowQuads[2].Position.Y = location.Y - outerGlowSize;
                        ShadowQuads[2].Position.Z = location.Z + 0.52f;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + outerGlowSize;
                        ShadowQuads[3].Position.Y = location.Y - outerGlowSize;
                        ShadowQuads[3].Position.Z = location.Z + 0.52f;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Left outer glow at x = location.X − 0.52, with U along Z and V along −Y.
                    if (temporary.Thrusting_Left)
                    {
                        Vector3 location = temporary.Position;
                        ShadowQuads[0].Position.X = location.X - 0.52f;
                        ShadowQuads[0].Position.Y = location.Y + outerGlowSize;
                        ShadowQuads[0].Position.Z = location.Z - outerGlowSize;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X - 0.52f;
                        ShadowQuads[1].Position.Y = location.Y + outerGlowSize;
                        ShadowQuads[1].Position.Z = location.Z + outerGlowSize;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - 0.52f;
                        ShadowQuads[2].Position.Y = location.Y - outerGlowSize;
                        ShadowQuads[2].Position.Z = location.Z - outerGlowSize;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X - 0.52f;
                        ShadowQuads[3].Position.Y = location.Y - outerGlowSize;
                        ShadowQuads[3].Position.Z = location.Z + outerGlowSize;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Right outer glow at x = location.X + 0.52.
                    if (temporary.Thrusting_Right)
                    {
                        Vector3 location = temporary.Position;
                        ShadowQuads[0].Position.X = location.X + 0.52f;
                        ShadowQuads[0].Position.Y = location.Y + outerGlowSize;
                        ShadowQuads[0].Position.Z = location.Z - outerGlowSize;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + 0.52f;
                        ShadowQuads[1].Position.Y = location.Y + outerGlowSize;
                        ShadowQuads[1].Position.Z = location.Z + outerGlowSize;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X + 0.52f;
                        ShadowQuads[2].Position.Y = location.Y - outerGlowSize;
                        ShadowQuads[2].Position.Z = location.Z - outerGlowSize;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + 0.52f;
                        ShadowQuads[3].Position.Y = location.Y - outerGlowSize;
                        ShadowQuads[3].Position.Z = location.Z + outerGlowSize;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Up outer glow at y = location.Y − 0.52, on the same side as the inner up
                    // glow.
                    if (temporary.Thrusting_Up)
                    {
                        Vector3 location = temporary.Position;
                        ShadowQuads[0].Position.X = location.X - outerGlowSize;
                        ShadowQuads[0].Position.Y = location.Y - 0.52f;
                        ShadowQuads[0].Position.Z = location.Z + outerGlowSize;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + outerGlowSize;
                        ShadowQuads[1].Position.Y = location.Y - 0.52f;
                        ShadowQuads[1].Position.Z = location.Z + outerGlowSize;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - outerGlowSize;
                        ShadowQuads[2].Position.Y = location.Y - 0.52f;
                        ShadowQuads[2].Position.Z = location.Z - outerGlowSize;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + outerGlowSize;
                        ShadowQuads[3].Position.Y = location.Y - 0.52f;
                        ShadowQuads[3].Position.Z = location.Z - outerGlowSize;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Down outer glow at y = location.Y + 0.52.
                    if (temporary.Thrusting_Down)
                    {
                        Vector3 location = temporary.Position;
                        ShadowQuads[0].Position.X = location.X - outerGlowSize;
                        ShadowQuads[0].Position.Y = location.Y + 0.52f;
                        ShadowQuads[0].Position.Z = location.Z + outerGlowSize;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + outerGlowSize;
                        ShadowQuads[1].Position.Y = location.Y + 0.52f;
                        ShadowQuads[1].Position.Z = location.Z + outerGlowSize;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - outerGlowSize;
                        ShadowQuads[2].Position.Y = location.Y + 0.52f;
                        ShadowQuads[2].Position.Z = location.Z - outerGlowSize;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + outerGlowSize;
                        ShadowQuads[3].Position.Y = location.Y + 0.52f;
                        ShadowQuads[3].Position.Z = location.Z - outerGlowSize;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                }
            }
        }
        // Third pass: the flames, drawn with ThrustSideTexture. It has to stay after both glow
        // passes, because it is the pass that writes false into the direction flags they test.
        GameAssets.BlockTextureMapParameter.SetValue(GameAssets.ThrustSideTexture);
        for (int i = 0; i < UpdateScheduler.Players.Count; i++)
        {
            Player_Current = UpdateScheduler.Players[i];
            // True only on the final value of i. With a single player it is true on the first and
            // only iteration. In every case, all earlier players have drawn their flames before
            // any flag is written.
            bool lastPlayer = i == UpdateScheduler.Players.Count - 1;
            // Same entity walk and world matrix as the glow passes, so the flames line up with the
            // glows around each thruster.
            for (int j = 0; j < Entity.List.Count; j++)
            {
                Entity_Current = Entity.List[j];
                if (!Entity_Current.Active) continue;

                DefaultWorld = Matrix.Identity;
                DefaultWorld *= Matrix.CreateTranslation(-Entity_Current.COM);
                DefaultWorld *= Matrix.CreateFromQuaternion(Entity_Current.Rotation);
                DefaultWorld *= Matrix.CreateTranslation(new Vector3(
                    (float)(Entity_Current.X - Player_Current.X),
                    (float)(Entity_Current.Y - Player_Current.Y),
                    (float)(Entity_Current.Z - Player_Current.Z)));

                GameAssets.BlockWorldParameter.SetValue(DefaultWorld);
                GameAssets.BlockWorldViewProjectionParameter.SetValue(DefaultWorld * Player_Current.Camera.View * Player_Current.Camera.Projection);
                GameAssets.BlockEffect.CommitChanges();

                for (int k = 0; k < Entity_Current.Data.Thrusters.Count; k++)
                {
                    Thruster temporary = Entity_Current.Data.Thrusters[k];
                    if (temporary.Thrusting_Forward)
                    {
                        // The flag is cleared in the last player's pass, so the flame shows for
                        // only one frame unless the flag is set again before the next draw, and
                        // every player sees it.
                        if (lastPlayer) temporary.Thrusting_Forward = false;
                        // The flag is written before the geometry, but the rest of this block
                        // reads only location, so this flame is still drawn in full.
                        Vector3 location = temporary.Position;

                        // First forward flame quad, in the horizontal plane y = location.Y. It is
                        // 1.5 wide on X and runs along −Z from 0.31 to 2.51 out, with V = 0 at the
                        // far end and 1 at the near end. For example, at (2, 3, 4) it spans x from
                        // 1.25 to 2.75 and z from 3.69 down to 1.49.
                        ShadowQuads[0].Position.X = location.X - flameHalfWidth;
                        ShadowQuads[0].Position.Y = location.Y;
                        ShadowQuads[0].Position.Z = location.Z - flameLength;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + flameHalfWidth;
                        ShadowQuads[1].Position.Y = location.Y;
                        ShadowQuads[1].Position.Z = location.Z - flameLength;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - flameHalfWidth;
                        ShadowQuads[2].Position.Y = location.Y;
                        ShadowQuads[2].Position.Z = location.Z - 0.31f;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + flameHalfWidth;
                        ShadowQuads[3].Position.Y = location.Y;
                        ShadowQuads[3].Position.Z = location.Z - 0.31f;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);

                        // Second quad, in the vertical plane x = location.X over the same Z span.
                        // It crosses the first along the flame's axis, so the pair still shows
                        // area when the view lines up edge-on with either plane.
                        ShadowQuads[0].Position.X = location.X;
                        ShadowQuads[0].Position.Y = location.Y - flameHalfWidth;
                        ShadowQuads[0].Position.Z = location.Z - flameLength;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X;
                        ShadowQuads[1].Position.Y = location.Y + flameHalfWidth;
                        ShadowQuads[1].Position.Z = location.Z - flameLength;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X;
                        ShadowQuads[2].Position.Y = location.Y - flameHalfWidth;
                        ShadowQuads[2].Position.Z = location.Z - 0.31f;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X;
                        ShadowQuads[3].Position.Y = location.Y + flameHalfWidth;
                        ShadowQuads[3].Position.Z = location.Z - 0.31f;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Backward flame: the same two crossed quads, reaching along +Z from z =
                    // location.Z + 0.31 to + 2.51.
                    if (temporary.Thrusting_Backward)
                    {
                        if (lastPlayer) temporary.Thrusting_Backward = false;
                        Vector3 location = temporary.Position;

                        ShadowQuads[0].Position.X = location.X - flameHalfWidth;
                        ShadowQuads[0].Position.Y = location.Y;
                        ShadowQuads[0].Position.Z = location.Z + flameLength;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + flameHalfWidth;
                        ShadowQuads[1].Position.Y = location.Y;
                        ShadowQuads[1].Position.Z = location.Z + flameLength;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - flameHalfWidth;
                        ShadowQuads[2].Position.Y = location.Y;
                        ShadowQuads[2].Position.Z = location.Z + 0.31f;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + flameHalfWidth;
                        ShadowQuads[3].Position.Y = location.Y;
                        ShadowQuads[3].Position.Z = location.Z + 0.31f;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);

                        ShadowQuads[0].Position.X = location.X;
                        ShadowQuads[0].Position.Y = location.Y - flameHalfWidth;
                        ShadowQuads[0].Position.Z = location.Z + flameLength;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X;
                        ShadowQuads[1].Position.Y = location.Y + flameHalfWidth;
                        ShadowQuads[1].Position.Z = location.Z + flameLength;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X;
                        ShadowQuads[2].Position.Y = location.Y - flameHalfWidth;
                        ShadowQuads[2].Position.Z = location.Z + 0.31f;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X;
                        ShadowQuads[3].Position.Y = location.Y + flameHalfWidth;
                        ShadowQuads[3].Position.Z = location.Z + 0.31f;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Left flame reaches along −X from location.X − 0.31 to − 2.51. Its first quad
                    // lies in y = location.Y, with its width on Z.
                    if (temporary.Thrusting_Left)
                    {
                        if (lastPlayer) temporary.Thrusting_Left = false;
                        Vector3 location = temporary.Position;

                        ShadowQuads[0].Position.X = location.X - flameLength;
                        ShadowQuads[0].Position.Y = location.Y;
                        ShadowQuads[0].Position.Z = location.Z - flameHalfWidth;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X - flameLength;
                        ShadowQuads[1].Position.Y = location.Y;
                        ShadowQuads[1].Position.Z = location.Z + flameHalfWidth;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - 0.31f;
                        ShadowQuads[2].Position.Y = location.Y;
                        ShadowQuads[2].Position.Z = location.Z - flameHalfWidth;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X - 0.31f;
                        ShadowQuads[3].Position.Y = location.Y;
                        ShadowQuads[3].Position.Z = location.Z + flameHalfWidth;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);

                        // Crossing quad in the plane z = location.Z, with its width on Y over the
                        // same X span.
                        ShadowQuads[0].Position.X = location.X - flameLength;
                        ShadowQuads[0].Position.Y = location.Y - flameHalfWidth;
                        ShadowQuads[0].Position.Z = location.Z;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X - flameLength;
                        ShadowQuads[1].Position.Y = location.Y + flameHalfWidth;
                        ShadowQuads[1].Position.Z = location.Z;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - 0.31f;
                        ShadowQuads[2].Position.Y = location.Y - flameHalfWidth;
                        ShadowQuads[2].Position.Z = location.Z;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X - 0.31f;
                        ShadowQuads[3].Position.Y = location.Y + flameHalfWidth;
                        ShadowQuads[3].Position.Z = location.Z;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Right flame: the left flame mirrored onto +X, from location.X + 0.31 to +
                    // 2.51.
                    if (temporary.Thrusting_Right)
                    {
                        if (lastPlayer) temporary.Thrusting_Right = false;
                        Vector3 location = temporary.Position;

                        ShadowQuads[0].Position.X = location.X + flameLength;
                        ShadowQuads[0].Position.Y = location.Y;
                        ShadowQuads[0].Position.Z = location.Z - flameHalfWidth;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + flameLength;
                        ShadowQuads[1].Position.Y = location.Y;
                        ShadowQuads[1].Position.Z = location.Z + flameHalfWidth;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X + 0.31f;
                        ShadowQuads[2].Position.Y = location.Y;
                        ShadowQuads[2].Position.Z = location.Z - flameHalfWidth;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + 0.31f;
                        ShadowQuads[3].Position.Y = location.Y;
                        ShadowQuads[3].Position.Z = location.Z + flameHalfWidth;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);

                        // Crossing quad for the right flame, in z = location.Z, with its width on
                        // Y.
                        ShadowQuads[0].Position.X = location.X + flameLength;
                        ShadowQuads[0].Position.Y = location.Y - flameHalfWidth;
                        ShadowQuads[0].Position.Z = location.Z;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + flameLength;
                        ShadowQuads[1].Position.Y = location.Y + flameHalfWidth;
                        ShadowQuads[1].Position.Z = location.Z;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X + 0.31f;
                        ShadowQuads[2].Position.Y = location.Y - flameHalfWidth;
                        ShadowQuads[2].Position.Z = location.Z;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + 0.31f;
                        ShadowQuads[3].Position.Y = location.Y + flameHalfWidth;
                        ShadowQuads[3].Position.Z = location.Z;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Up flame reaches along −Y from location.Y − 0.31 to − 2.51, on the same side
                    // as the up glows. Its first quad lies in x = location.X, with its width on Z.
                    if (temporary.Thrusting_Up)
                    {
                        if (lastPlayer) temporary.Thrusting_Up = false;
                        Vector3 location = temporary.Position;

                        ShadowQuads[0].Position.X = location.X;
                        ShadowQuads[0].Position.Y = location.Y - flameLength;
                        ShadowQuads[0].Position.Z = location.Z - flameHalfWidth;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X;
                        ShadowQuads[1].Position.Y = location.Y - flameLength;
                        ShadowQuads[1].Position.Z = location.Z + flameHalfWidth;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X;
                        ShadowQuads[2].Position.Y = location.Y - 0.31f;
                        ShadowQuads[2].Position.Z = location.Z - flameHalfWidth;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X;
                        ShadowQuads[3].Position.Y = location.Y - 0.31f;
                        ShadowQuads[3].Position.Z = location.Z + flameHalfWidth;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);

                        // Crossing quad in the plane z = location.Z, with its width on X.
                        ShadowQuads[0].Position.X = location.X - flameHalfWidth;
                        ShadowQuads[0].Position.Y = location.Y - flameLength;
                        ShadowQuads[0].Position.Z = location.Z;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + flameHalfWidth;
                        ShadowQuads[1].Position.Y = location.Y - flameLength;
                        ShadowQuads[1].Position.Z = location.Z;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - flameHalfWidth;
                        ShadowQuads[2].Position.Y = location.Y - 0.31f;
                        ShadowQuads[2].Position.Z = location.Z;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + flameHalfWidth;
                        ShadowQuads[3].Position.Y = location.Y - 0.31f;
                        ShadowQuads[3].Position.Z = location.Z;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                    // Down flame reaches along +Y from location.Y + 0.31 to + 2.51. Its two quads
                    // cross in x = location.X and z = location.Z, as for the up flame.
                    if (temporary.Thrusting_Down)
                    {
                        if (lastPlayer) temporary.Thrusting_Down = false;
                        Vector3 location = temporary.Position;

                        ShadowQuads[0].Position.X = location.X;
                        ShadowQuads[0].Position.Y = location.Y + flameLength;
                        ShadowQuads[0].Position.Z = location.Z - flameHalfWidth;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X;
                        ShadowQuads[1].Position.Y = location.Y + flameLength;
                        ShadowQuads[1].Position.Z = location.Z + flameHalfWidth;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X;
                        ShadowQuads[2].Position.Y = location.Y + 0.31f;
                        ShadowQuads[2].Position.Z = location.Z - flameHalfWidth;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X;
                        ShadowQuads[3].Position.Y = location.Y + 0.31f;
                        ShadowQuads[3].Position.Z = location.Z + flameHalfWidth;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);

                        ShadowQuads[0].Position.X = location.X - flameHalfWidth;
                        ShadowQuads[0].Position.Y = location.Y + flameLength;
                        ShadowQuads[0].Position.Z = location.Z;
                        ShadowQuads[0].TextureCoordinate.X = (float)0;
                        ShadowQuads[0].TextureCoordinate.Y = (float)0;
                        ShadowQuads[1].Position.X = location.X + flameHalfWidth;
                        ShadowQuads[1].Position.Y = location.Y + flameLength;
                        ShadowQuads[1].Position.Z = location.Z;
                        ShadowQuads[1].TextureCoordinate.X = (float)1;
                        ShadowQuads[1].TextureCoordinate.Y = (float)0;
                        ShadowQuads[2].Position.X = location.X - flameHalfWidth;
                        ShadowQuads[2].Position.Y = location.Y + 0.31f;
                        ShadowQuads[2].Position.Z = location.Z;
                        ShadowQuads[2].TextureCoordinate.X = (float)0;
                        ShadowQuads[2].TextureCoordinate.Y = (float)1;
                        ShadowQuads[3].Position.X = location.X + flameHalfWidth;
                        ShadowQuads[3].Position.Y = location.Y + 0.31f;
                        ShadowQuads[3].Position.Z = location.Z;
                        ShadowQuads[3].TextureCoordinate.X = (float)1;
                        ShadowQuads[3].TextureCoordinate.Y = (float)1;
                        Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                            (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
                    }
                }
            }
        }
        #endregion

        #region Render Focus Marker
        // With the depth test off, the marker is drawn over everything already on screen,
        // including geometry in front of it. Additive blending and disabled culling still apply.
        Device.RenderState.DepthBufferEnable = false;
        for (int i = 0; i < UpdateScheduler.Players.Count; i++)
        {
            Player_Current = UpdateScheduler.Players[i];
            // This test depends only on the marker's own state, not on the player. When the marker
            // is disabled or nothing is focused, every iteration skips and nothing is drawn.
            if (!IsEnabled || FocusEntity == null) continue;
            // GetType equality matches Human exactly, so a model whose type derives from Human is
            // neither cast nor skipped here. A player whose Human model is piloting sees no
            // marker; other players still do.
            if (Player_Current.Model.GetType() == typeof(Human) && ((Human)Player_Current.Model).Piloting) continue;

            // There is no COM shift here, unlike the thruster passes. The marker's origin goes to
            // the entity's offset from the player, which is exactly where the thruster passes
            // place a local point equal to COM, since (COM − COM) rotated is zero. The marker
            // therefore sits on the drawn position of the entity's COM.
            DefaultWorld = Matrix.Identity;
            DefaultWorld *= Matrix.CreateFromQuaternion(FocusEntity.Rotation);
            DefaultWorld *= Matrix.CreateTranslation(new Vector3(
                (float)(FocusEntity.X - Player_Current.X),
                (float)(FocusEntity.Y - Player_Current.Y),
                (float)(FocusEntity.Z - Player_Current.Z)));

            // These matrices are set for each player, so the marker is placed relative to the
            // player whose camera draws it.
            GameAssets.BlockWorldParameter.SetValue(DefaultWorld);
            GameAssets.BlockWorldViewProjectionParameter.SetValue(DefaultWorld * Player_Current.Camera.View * Player_Current.Camera.Projection);

            // The texture is bound and committed together with the matrices. One commit covers all
            // three squares because only the vertex array changes between them.
            GameAssets.BlockTextureMapParameter.SetValue(GameAssets.CenterOfMassTexture);
            GameAssets.BlockEffect.CommitChanges();
            // Three unit squares centred on the origin, one per axis plane: first y = 0 spanning X
            // and Z, then z = 0, then x = 0. All three turn with the entity's rotation.
            ShadowQuads[0].Position.X = -0.5f;
            ShadowQuads[0].Position.Y = 0f;
            ShadowQuads[0].Position.Z = -0.5f;
            ShadowQuads[0].TextureCoordinate.X = (float)0;
            ShadowQuads[0].TextureCoordinate.Y = (float)0;
            ShadowQuads[1].Position.X = 0.5f;
            ShadowQuads[1].Position.Y = 0f;
            ShadowQuads[1].Position.Z = -0.5f;
            ShadowQuads[1].TextureCoordinate.X = (float)1;
            ShadowQuads[1].TextureCoordinate.Y = (float)0;
            ShadowQuads[2].Position.X = -0.5f;
            ShadowQuads[2].Position.Y = 0f;
            ShadowQuads[2].Position.Z = 0.5f;
            ShadowQuads[2].TextureCoordinate.X = (float)0;
            ShadowQuads[2].TextureCoordinate.Y = (float)1;
            ShadowQuads[3].Position.X = 0.5f;
            ShadowQuads[3].Position.Y = 0f;
            ShadowQuads[3].Position.Z = 0.5f;
            ShadowQuads[3].TextureCoordinate.X = (float)1;
            ShadowQuads[3].TextureCoordinate.Y = (float)1;
            Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);

            // Second square, in the plane z = 0, with corners from −0.5 to 0.5 on X and Y.
            ShadowQuads[0].Position.X = -0.5f;
            ShadowQuads[0].Position.Y = -0.5f;
            ShadowQuads[0].Position.Z = 0f;
            ShadowQuads[0].TextureCoordinate.X = (float)0;
            ShadowQuads[0].TextureCoordinate.Y = (float)0;
            ShadowQuads[1].Position.X = 0.5f;
            ShadowQuads[1].Position.Y = -0.5f;
            ShadowQuads[1].Position.Z = 0f;
            ShadowQuads[1].TextureCoordinate.X = (float)1;
            ShadowQuads[1].TextureCoordinate.Y = (float)0;
            ShadowQuads[2].Position.X = -0.5f;
            ShadowQuads[2].Position.Y = 0.5f;
            ShadowQuads[2].Position.Z = 0f;
            ShadowQuads[2].TextureCoordinate.X = (float)0;
            ShadowQuads[2].TextureCoordinate.Y = (float)1;
            ShadowQuads[3].Position.X = 0.5f;
            ShadowQuads[3].Position.Y = 0.5f;
            ShadowQuads[3].Position.Z = 0f;
            ShadowQuads[3].TextureCoordinate.X = (float)1;
            ShadowQuads[3].TextureCoordinate.Y = (float)1;
            Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);

            // Third square, in the plane x = 0, spanning Y and Z.
            ShadowQuads[0].Position.X = 0f;
            ShadowQuads[0].Position.Y = -0.5f;
            ShadowQuads[0].Position.Z = -0.5f;
            ShadowQuads[0].TextureCoordinate.X = (float)0;
            ShadowQuads[0].TextureCoordinate.Y = (float)0;
            ShadowQuads[1].Position.X = 0f;
            ShadowQuads[1].Position.Y = -0.5f;
            ShadowQuads[1].Position.Z = 0.5f;
            ShadowQuads[1].TextureCoordinate.X = (float)1;
            ShadowQuads[1].TextureCoordinate.Y = (float)0;
            ShadowQuads[2].Position.X = 0f;
            ShadowQuads[2].Position.Y = 0.5f;
            ShadowQuads[2].Position.Z = -0.5f;
            ShadowQuads[2].TextureCoordinate.X = (float)0;
            ShadowQuads[2].TextureCoordinate.Y = (float)1;
            ShadowQuads[3].Position.X = 0f;
            ShadowQuads[3].Position.Y = 0.5f;
            ShadowQuads[3].Position.Z = 0.5f;
            ShadowQuads[3].TextureCoordinate.X = (float)1;
            ShadowQuads[3].TextureCoordinate.Y = (float)1;
            Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                (PrimitiveType.TriangleList, ShadowQuads, 0, 4, quadIndices, 0, 2);
        }
        // Depth testing is switched back on once every player's marker is drawn.
        Device.RenderState.DepthBufferEnable = true;
        #endregion

        // Sets culling to counter-clockwise, XNA's default, replacing the None set before the
        // faces were drawn. The blend, depth-write and clip-alpha settings made above are left as
        // they are when the method returns.
        Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
    }
}
