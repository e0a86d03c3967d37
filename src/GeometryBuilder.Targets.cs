/*
 * Creates the render targets and depth buffers used for drawing, records the pixel-to-clip-space
 * factors derived from their size, and draws a crosshair as four textured quads. CreateTargets has
 * to run before DrawCrosshair, because DrawCrosshair converts its pixel offsets with the ClipScale
 * that CreateTargets sets. The four quads share the quadVertices and quadIndices arrays, and the
 * vertices are rewritten before each draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public static partial class GeometryBuilder {
    private static void DrawCrosshair() {
        // With these two blend factors the result is src*(1-dst) + dst*(1-src), so a white texel
        // gives 1-dst and inverts whatever is under the crosshair.
        Device.RenderState.DestinationBlend = Blend.InverseSourceColor;
        Device.RenderState.SourceBlend = Blend.InverseDestinationColor;
        GameAssets.BasicDiffuseMapParameter.SetValue(GameAssets.CursorLineTexture);
        GameAssets.BasicTintParameter.SetValue(Color.White.ToVector4());
        GameAssets.BasicEffect.CommitChanges();
        // Offsets are in pixels and are multiplied by ClipScale (2/width) to get clip units; with
        // width 800, the 7-pixel gap becomes 0.0175. This quad spans from 7+W pixels to 7 pixels
        // left of the origin.
        float left = (-7 - GameAssets.CursorLineTexture.Width) * ClipScale.X;
        float right = -7 * ClipScale.X;
        float top = 0;
        // Y is negated because clip-space Y increases upward while pixel rows go down.
        float bottom = GameAssets.CursorLineTexture.Height * -ClipScale.Y;
        // Half-texel shifts line up texel centres with pixel centres so the thin line doesn't
        // blur.
        float halfTexelX = 0.5f / GameAssets.CursorLineTexture.Width;
        float halfTexelY = 0.5f / GameAssets.CursorLineTexture.Height;
        quadVertices[0].Position.X = left;
        quadVertices[1].Position.X = right;
        quadVertices[2].Position.X = left;
        quadVertices[3].Position.X = right;
        quadVertices[0].Position.Y = top;
        quadVertices[1].Position.Y = top;
        quadVertices[2].Position.Y = bottom;
        quadVertices[3].Position.Y = bottom;
        quadVertices[0].TextureCoordinate.X = halfTexelX;
        quadVertices[0].TextureCoordinate.Y = -halfTexelY;
        quadVertices[1].TextureCoordinate.X = 1 + halfTexelX;
        quadVertices[1].TextureCoordinate.Y = -halfTexelY;
        quadVertices[2].TextureCoordinate.X = 1 + halfTexelX;
        quadVertices[2].TextureCoordinate.Y = 1 - halfTexelY;
        quadVertices[3].TextureCoordinate.X = halfTexelX;
        quadVertices[3].TextureCoordinate.Y = 1 - halfTexelY;
        // The quad must be drawn before quadVertices is overwritten for the next segment.
        Device.DrawUserIndexedPrimitives(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, quadVertices, 0, 4, quadIndices, 0, 2);
        left = 7 * ClipScale.X;
        right = (7 + GameAssets.CursorLineTexture.Width) * ClipScale.X;
        top = 0 * -ClipScale.Y;
        bottom = GameAssets.CursorLineTexture.Height * -ClipScale.Y;
        quadVertices[0].Position.X = left;
        quadVertices[1].Position.X = right;
        quadVertices[2].Position.X = left;
        quadVertices[3].Position.X = right;
        quadVertices[0].Position.Y = top;
        quadVertices[1].Position.Y = top;
        quadVertices[2].Position.Y = bottom;
        quadVertices[3].Position.Y = bottom;
        // The right segment swaps the X texture coordinates, so it shows a mirror image of the
        // left one.
        quadVertices[0].TextureCoordinate.X = 1 + halfTexelX;
        quadVertices[0].TextureCoordinate.Y = -halfTexelY;
        quadVertices[1].TextureCoordinate.X = halfTexelX;
        quadVertices[1].TextureCoordinate.Y = -halfTexelY;
        quadVertices[2].TextureCoordinate.X = halfTexelX;
        quadVertices[2].TextureCoordinate.Y = 1 - halfTexelY;
        quadVertices[3].TextureCoordinate.X = 1 + halfTexelX;
        quadVertices[3].TextureCoordinate.Y = 1 - halfTexelY;
        Device.DrawUserIndexedPrimitives(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, quadVertices, 0, 4, quadIndices, 0, 2);
        left = 0;
        // The vertical segments use the texture's Height as their width, and their texture
        // coordinates are rotated to turn the horizontal line texture upright.
        right = GameAssets.CursorLineTexture.Height * ClipScale.X;
        // Both signs cancel, so this segment runs from 2 to 30 pixels in positive clip Y, above
        // the origin.
        top = -2 * -ClipScale.Y;
        bottom = -30 * -ClipScale.Y;
        quadVertices[0].Position.X = left;
        quadVertices[1].Position.X = right;
        quadVertices[2].Position.X = left;
        quadVertices[3].Position.X = right;
        quadVertices[0].Position.Y = top;
        quadVertices[1].Position.Y = top;
        quadVertices[2].Position.Y = bottom;
        quadVertices[3].Position.Y = bottom;
        quadVertices[0].TextureCoordinate.X = 1 + halfTexelX;
        quadVertices[0].TextureCoordinate.Y = 1 - halfTexelY;
        quadVertices[1].TextureCoordinate.X = 1 + halfTexelX;
        quadVertices[1].TextureCoordinate.Y = -halfTexelY;
        quadVertices[2].TextureCoordinate.X = halfTexelX;
        quadVertices[2].TextureCoordinate.Y = -halfTexelY;
        quadVertices[3].TextureCoordinate.X = halfTexelX;
        quadVertices[3].TextureCoordinate.Y = 1 - halfTexelY;
        Device.DrawUserIndexedPrimitives(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, quadVertices, 0, 4, quadIndices, 0, 2);
        left = 0;
        right = GameAssets.CursorLineTexture.Height * ClipScale.X;
        // This segment runs from 2 to 30 pixels below the origin.
        top = 2 * -ClipScale.Y;
        bottom = 30 * -ClipScale.Y;
        quadVertices[0].Position.X = left;
        quadVertices[1].Position.X = right;
        quadVertices[2].Position.X = left;
        quadVertices[3].Position.X = right;
        quadVertices[0].Position.Y = top;
        quadVertices[1].Position.Y = top;
        quadVertices[2].Position.Y = bottom;
        quadVertices[3].Position.Y = bottom;
        quadVertices[0].TextureCoordinate.X = 1;
        quadVertices[0].TextureCoordinate.Y = 0;
        quadVertices[1].TextureCoordinate.X = 1;
        quadVertices[1].TextureCoordinate.Y = 1;
        quadVertices[2].TextureCoordinate.X = 0;
        quadVertices[2].TextureCoordinate.Y = 1;
        quadVertices[3].TextureCoordinate.X = 0;
        quadVertices[3].TextureCoordinate.Y = 0;
        Device.DrawUserIndexedPrimitives(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, quadVertices, 0, 4, quadIndices, 0, 2);
    }

    /// <summary>
    /// Maps a pixel rectangle to clip units as coordinate*InverseScale-1; if InverseScale.X is
    /// 2/800, x=0 gives -1 and x=400 gives 0. Unlike DrawCrosshair, Y is not negated here.
    /// </summary>
    public static void ComputeClipRect(float x, float y, float width, float height, ref float left, ref float top, ref float right, ref float bottom) {
        left = x * InverseScale.X - 1;
        top = y * InverseScale.Y - 1;
        right = (x + width) * InverseScale.X - 1;
        bottom = (y + height) * InverseScale.Y - 1;
    }

    public static void CreateTargets(int width, int height) {
        // Half of one pixel in texture coordinates, for example 0.5/800 = 0.000625.
        ScreenSize = new Vector2(0.5f / width, 0.5f / height);
        // Size of one pixel in clip space, which spans 2 units across the target.
        ClipScale = new Vector2(2f / width, 2f / height);
        // PreserveContents keeps the target's pixels when another target is bound in its place.
        sceneTarget = new RenderTarget2D(Device, width, height, 1, SurfaceFormat.Color, RenderTargetUsage.PreserveContents);
        depthBuffer = new DepthStencilBuffer(Device, width, height, DepthFormat.Depth24Stencil8);
        // The aspect ratios come from the device viewport, not from the width and height passed
        // in.
        AspectRatio = Device.Viewport.Width / (float)Device.Viewport.Height;
        InverseAspectRatio = Device.Viewport.Height / (float)Device.Viewport.Width;
        ReferenceWidth = width;
        ReferenceHeight = height;
    }

    public static void CreateBlurTargets(int width, int height) {
        // The glow and post targets share one size, and SecondaryDepthBuffer matches that size so
        // it can be used with them.
        GlowTarget = new RenderTarget2D(Device, width, height, 1, SurfaceFormat.Color, RenderTargetUsage.PreserveContents);
        PostTarget = new RenderTarget2D(Device, width, height, 1, SurfaceFormat.Color, RenderTargetUsage.PreserveContents);
        SecondaryDepthBuffer = new DepthStencilBuffer(Device, width, height, DepthFormat.Depth24Stencil8);
        BackBufferWidth = width;
        BackBufferHeight = height;
    }
}
