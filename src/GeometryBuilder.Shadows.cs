/*
 * Renders the per-player world pass into sceneTarget, then hands off to later passes that finish
 * the frame. RenderShadows fixes the order. The target is cleared and filled with BaseColor. The
 * block effect is configured and its first pass is opened. Active entities are drawn while that
 * pass stays open. The pass is closed and the targets are released. The visor and composition
 * steps run last. The Device, the effect parameters and the shared fields FocusEntity,
 * DefaultWorld and ShadowQuads carry state between these steps.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using static Controllers;
using AlmeDor;

public static partial class GeometryBuilder
{
    #region Pre-Process
    /// <summary>
    /// Binds the scene target and depth buffer, floods the target with BaseColor, and leaves the
    /// block effect's first pass begun for later draws in RenderShadows.
    /// </summary>
    private static void RenderShadowMap()
    {
        Device.VertexDeclaration = PositionTextureDeclaration;
       
        // Depth is off for the fill quad so it covers the whole target whatever the depth buffer
        // holds.
        Device.RenderState.DepthBufferWriteEnable = false;
        Device.RenderState.DepthBufferEnable = false;
        Device.SetRenderTarget(0, sceneTarget);
        Device.DepthStencilBuffer = depthBuffer;

        Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
        Device.Clear(Color.TransparentBlack);
        // The ClearEffect draws a four-vertex, two-triangle quad tinted with BaseColor over the
        // transparent black clear.
        GameAssets.ClearColorParameter.SetValue(BaseColor.ToVector4());
        GameAssets.ClearEffect.Begin();
        GameAssets.ClearEffect.Techniques[0].Passes[0].Begin();
        Device.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, LogoVertices, 0, 4, quadIndices, 0, 2);
        GameAssets.ClearEffect.Techniques[0].Passes[0].End();
        GameAssets.ClearEffect.End();


        // Depth testing and writing come back on with LessEqual before any geometry, so nearer
        // block faces hide farther ones.
        Device.RenderState.DepthBufferWriteEnable = true;
        Device.RenderState.DepthBufferEnable = true;
        Device.RenderState.DepthBufferFunction = CompareFunction.LessEqual;
        Device.RenderState.AlphaBlendEnable = false;


        // Fog in the block shader is on only while the debug overlay is on.
        GameAssets.BlockFogEnabledParameter.SetValue(IsDebugOverlay);
        
        // Rim and specular lighting reuse the diffuse and ambient values rather than holding their
        // own.
        RimLight = DiffuseLight;
        SpecularLight = AmbientLight;

        GameAssets.BlockLightPowerParameter.SetValue(DiffuseLight);
        GameAssets.BlockAmbientParameter.SetValue(AmbientLight);
        
        GameAssets.BlockFogColorParameter.SetValue(BaseColor.ToVector4());
        SecondaryTexture = GameAssets.DarkBlueFillTexture;
        PrimaryTexture = GameAssets.DarkBlueFillTexture;
        GameAssets.BlockLightPosParameter.SetValue(new Vector3(0, -100, 0));
        // The pass begun here stays open; EndShadowPass must close it, and every draw between them
        // uses these parameters.
        GameAssets.BlockEffect.Begin();
        GameAssets.BlockEffect.Techniques[0].Passes[0].Begin();
    }
    
    /// <summary>
    /// Closes the block pass opened by RenderShadowMap and unbinds render targets 0 and 1 so later
    /// passes can read or draw elsewhere.
    /// </summary>
    private static void EndShadowPass()
    {
        GameAssets.BlockEffect.Techniques[0].Passes[0].End();
        GameAssets.BlockEffect.End();
        
        Device.SetRenderTarget(0, null);
        Device.SetRenderTarget(1, null);
    }
    #endregion

    #region Primary Process
    public static void ApplyVertexDeclaration()
    {
        Device.VertexDeclaration = PositionTextureDeclaration;
    }
    /// <summary>
    /// The order matters: the pass must be open before the entity and thruster draws and closed
    /// before the visor pass and composition.
    /// </summary>
    public static void RenderShadows()
    {
        ApplyVertexDeclaration();
        RenderShadowMap();
        DrawEntityShadows();
        RenderThrusterEffects();
        EndShadowPass();
        RenderVisorPass();
        ComposeFrame();
    }
    #endregion

    #region Passes
    private static void DrawEntityShadows()
    {
        // Reset each frame so it stays null unless some player is inside an active entity; with
        // several players, the last match in loop order wins.
        FocusEntity = null;
        GameAssets.BlockClipAlphaParameter.SetValue(true);

        // Culling is off so block faces and grid quads show from either side.
        Device.RenderState.CullMode = CullMode.None;
        for (int q = 0; q < UpdateScheduler.Players.Count; q++)
        {
            Player P = UpdateScheduler.Players[q];
            for (int k = 0; k < Entity.List.Count; k++)
            {
                Entity E = Entity.List[k];
                if (!E.Active) { continue; }

                // Built in order as translate by minus the centre of mass, then rotate, then
                // offset, so the entity turns about its centre of mass.
                DefaultWorld = Matrix.Identity;
                DefaultWorld *= Matrix.CreateTranslation(-E.COM);
                DefaultWorld *= Matrix.CreateFromQuaternion(E.Rotation);
                // Subtracting the player's position before the float cast places the entity
                // relative to that player, keeping the values small.
                DefaultWorld *= Matrix.CreateTranslation(new Vector3((float)(E.X - P.X), (float)(E.Y - P.Y), (float)(E.Z - P.Z)));
                GameAssets.BlockTextureMapParameter.SetValue(E.Data.Textures_Solids[0]);
                GameAssets.BlockWorldParameter.SetValue(DefaultWorld);
                GameAssets.BlockWorldViewProjectionParameter.SetValue(DefaultWorld * P.Camera.View * P.Camera.Projection);
                GameAssets.BlockEffect.CommitChanges();

                for (int i = 0; i < E.Chunks_X; i++)
                {
                    for (int j = 0; j < E.Chunks_Y; j++)
                    {
                        for (int k2 = 0; k2 < E.Chunks_Z; k2++)
                        {
                            BlockChunk chunk = E.Data.Chunk[i, j, k2];
                            // Chunks with no solid vertices are skipped, which also keeps a
                            // zero-length buffer out of the draw call.
                            if (chunk.Vertices_Core_Solid == null || chunk.Vertices_Core_Solid.Length == 0) { continue; }

                            Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList,
                                chunk.Vertices_Core_Solid, 0, chunk.Vertices_Core_Solid.Length,
                                chunk.Indices_Core_Solid, 0, chunk.Indices_Core_Solid.Length / 3);
                        }
                    }
                }
                // A Human model that is piloting gets the entity's blocks but no floor grid.
                if (P.Model.GetType() == typeof(Navigation.Human) && ((Navigation.Human)P.Model).Piloting) { continue; }
                // Only the entity the player is inside gets the floor grid, drawn with the same
                // world transform and the grid texture.
                if (P.InsideEntity == E)
                {
                    FocusEntity = E;
                    DefaultWorld = Matrix.Identity;
                    DefaultWorld *= Matrix.CreateTranslation(-E.COM);
                    DefaultWorld *= Matrix.CreateFromQuaternion(E.Rotation);
                    DefaultWorld *= Matrix.CreateTranslation(new Vector3((float)(E.X - P.X), (float)(E.Y - P.Y), (float)(E.Z - P.Z)));

                    GameAssets.BlockWorldParameter.SetValue(DefaultWorld);
                    GameAssets.BlockWorldViewProjectionParameter.SetValue(DefaultWorld * P.Camera.View * P.Camera.Projection);
                    GameAssets.BlockTextureMapParameter.SetValue(GameAssets.GameGridTexture);
                    GameAssets.BlockEffect.CommitChanges();

                    // The grid spans the solid area plus 1.5 voxels each side, clamped to the
                    // entity's voxel range. For example, Solid_West 3, Solid_East 8 and Voxels_X
                    // 10 give XMIN 1.5 and XMAX 9.5.
                    float XMIN = Math.Max(-0.5f, E.Solid_West - 1.5f);
                    float ZMIN = Math.Max(-0.5f, E.Solid_North - 1.5f);
                    float XMAX = Math.Min(E.Voxels_X - 0.5f, E.Solid_East + 1.5f);
                    float ZMAX = Math.Min(E.Voxels_Z - 0.5f, E.Solid_South + 1.5f);

                    // The height comes from Solid_Bottom with a 0.51 offset, just past the
                    // half-voxel boundary.
                    ShadowQuads[0].Position.X = XMIN; ShadowQuads[0].Position.Y = -E.Solid_Bottom - 0.51f; ShadowQuads[0].Position.Z = ZMIN;
                    ShadowQuads[0].TextureCoordinate.X = 0; ShadowQuads[0].TextureCoordinate.Y = 0;

                    ShadowQuads[1].Position.X = XMAX; ShadowQuads[1].Position.Y = -E.Solid_Bottom - 0.51f; ShadowQuads[1].Position.Z = ZMIN;
                    // The texture coordinate equals the quad width in voxels, capped at the voxel
                    // count. In the example, min(10, 9.5 - 1.5) gives 8, one grid cell per voxel.
                    ShadowQuads[1].TextureCoordinate.X = Math.Min(E.Voxels_X, XMAX - XMIN); ShadowQuads[1].TextureCoordinate.Y = 0;

                    ShadowQuads[2].Position.X = XMIN; ShadowQuads[2].Position.Y = -E.Solid_Bottom - 0.51f; ShadowQuads[2].Position.Z = ZMAX;
                    ShadowQuads[2].TextureCoordinate.X = 0; ShadowQuads[2].TextureCoordinate.Y = Math.Min(E.Voxels_Z, ZMAX - ZMIN);

                    ShadowQuads[3].Position.X = XMAX; ShadowQuads[3].Position.Y = -E.Solid_Bottom - 0.51f; ShadowQuads[3].Position.Z = ZMAX;
                    ShadowQuads[3].TextureCoordinate.X = Math.Min(E.Voxels_X, XMAX - XMIN); ShadowQuads[3].TextureCoordinate.Y = Math.Min(E.Voxels_Z, ZMAX - ZMIN);

                    Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList,
                        ShadowQuads, 0, 4, quadIndices, 0, 2);


                    // A second, wider quad with the faded grid texture surrounds the first.
                    GameAssets.BlockTextureMapParameter.SetValue(GameAssets.GameGridFadedTexture);
                    GameAssets.BlockEffect.CommitChanges();

                    // The margin is 4.5 voxels instead of 1.5, with the same clamping to the voxel
                    // range.
                    XMIN = Math.Max(-0.5f, E.Solid_West - 4.5f);
                    ZMIN = Math.Max(-0.5f, E.Solid_North - 4.5f);
                    XMAX = Math.Min(E.Voxels_X - 0.5f, E.Solid_East + 4.5f);
                    ZMAX = Math.Min(E.Voxels_Z - 0.5f, E.Solid_South + 4.5f);

                    // This quad sits 0.005 lower than the inner one, so the overlapping quads stay
                    // at separate depths.
                    ShadowQuads[0].Position.X = XMIN; ShadowQuads[0].Position.Y = -E.Solid_Bottom - 0.515f; ShadowQuads[0].Position.Z = ZMIN;
                    ShadowQuads[0].TextureCoordinate.X = 0; ShadowQuads[0].TextureCoordinate.Y = 0;

                    ShadowQuads[1].Position.X = XMAX; ShadowQuads[1].Position.Y = -E.Solid_Bottom - 0.515f; ShadowQuads[1].Position.Z = ZMIN;
                    ShadowQuads[1].TextureCoordinate.X = Math.Min(E.Voxels_X, XMAX - XMIN); ShadowQuads[1].TextureCoordinate.Y = 0;

                    ShadowQuads[2].Position.X = XMIN; ShadowQuads[2].Position.Y = -E.Solid_Bottom - 0.515f; ShadowQuads[2].Position.Z = ZMAX;
                    ShadowQuads[2].TextureCoordinate.X = 0; ShadowQuads[2].TextureCoordinate.Y = Math.Min(E.Voxels_Z, ZMAX - ZMIN);

                    ShadowQuads[3].Position.X = XMAX; ShadowQuads[3].Position.Y = -E.Solid_Bottom - 0.515f; ShadowQuads[3].Position.Z = ZMAX;
                    ShadowQuads[3].TextureCoordinate.X = Math.Min(E.Voxels_X, XMAX - XMIN); ShadowQuads[3].TextureCoordinate.Y = Math.Min(E.Voxels_Z, ZMAX - ZMIN);

                    Device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList,
                        ShadowQuads, 0, 4, quadIndices, 0, 2);

                }
            }
        }
    }

    #endregion
}
