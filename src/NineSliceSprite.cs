/*
 * Draws a resizable bordered panel as up to eight textured quads: four corners cut from one image
 * and four edges from a second image, with nothing drawn in the middle. The constructor fixes the
 * rectangle, either offset from a GUI atlas entry or at absolute coordinates. Draw sets tint and
 * texture on the shared GeometryBuilder effect. Then, for each piece, it fills the shared
 * GeometryBuilder.quadVertices array with positions and texture coordinates and draws it at once,
 * so each piece overwrites the previous one's vertices. Corners come first because the texture is
 * swapped to the edge image once, at piece 4.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

// =========================================================================
// NineSliceSprite
// =========================================================================

public sealed class NineSliceSprite : GuiRenderer.GuiElement
{
    /// <summary>
    /// Outside the None case, x and y are offsets from the atlas entry's position, and a width or
    /// height of 0 means the entry's own size. An entry at (100, 50) sized 64 by 32, with x = 4, y
    /// = 2 and zero size, gives X = 104, Y = 52, Width = 64, Height = 32.
    /// </summary>
    public NineSliceSprite(GuiRenderer.Element element, int x, int y, int width, int height)
    {
        this.ElementId = element;

        if (this.ElementId != GuiRenderer.Element.None)
        {
            // The enum value is used directly as the index into AtlasEntries, so each element's
            // numeric value selects its entry.
            var index = (int) this.ElementId;
            X = GuiRenderer.AtlasEntries[index].X() + x;
            Y = GuiRenderer.AtlasEntries[index].Y() + y;
            this.Width  = width  == 0 ? GuiRenderer.AtlasEntries[index].W()  : width;
            this.Height = height == 0 ? GuiRenderer.AtlasEntries[index].H() : height;
        }
        else
        {
            // With no atlas entry the arguments are absolute and a zero size stays zero. Draw then
            // produces nothing visible: the corners get zero size and every edge is skipped.
            X = x;
            Y = y;
            this.Width  = width;
            this.Height = height;
        }

        // Starts opaque; Draw skips the panel entirely only when the tint's alpha is 0.
        Tint = Color.White;
    }

    /// <summary>
    /// Nothing changes per frame; all work happens in Draw.
    /// </summary>
    public override void Update()
    {
    }

    public override void Draw()
    {
        // A fully transparent tint returns before any effect parameter is touched, so nothing is
        // drawn and the shared effect keeps whatever state the previous element left.
        if (Tint.A == 0) return;

        // The corner image is bound first because pieces 0 to 3 use it; the loop swaps to the edge
        // image at piece 4.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);
        // A true IsVisible lasts for one draw only. It is cleared here and that draw uses the
        // inverse tint, so white (1, 1, 1, 1) becomes (0, 0, 0, 0). Later draws use Tint itself
        // until something sets the flag again.
        if (IsVisible)
        {
            IsVisible = false;
            GeometryBuilder.TintParameter.SetValue(Vector4.One - Tint.ToVector4());
        }
        else GeometryBuilder.TintParameter.SetValue(Tint.ToVector4());
        // Pushes the texture and tint changes to the effect before the first draw call.
        GeometryBuilder.ActiveEffect.CommitChanges();

        // The four side variables start at 0 because C# requires ref arguments to be assigned;
        // each piece passes them to ComputeClipRect before reading them.
        float left = 0, right = 0, top = 0, bottom = 0, cornerWidth, cornerHeight, halfTexelX, halfTexelY;

        // Corner size is capped at half the panel, so opposite corners never overlap; a 20 wide
        // panel with a 16 wide corner image uses cornerWidth = 10.
        cornerWidth = System.Math.Min(GameAssets.BorderCornerBOneTexture.Width,  Width  / 2f);
        // Height is capped separately from width, so a panel 100 wide and 20 high with a 16 by 16
        // image gets corners 16 wide and 10 high.
        cornerHeight = System.Math.Min(GameAssets.BorderCornerBOneTexture.Height, Height / 2f);

        // Half a texel in texture space: a 16 pixel wide image gives 0.5 / 16 = 0.03125, which is
        // added to every u coordinate below; the v coordinates get the same offset from the
        // height.
        halfTexelX = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
        halfTexelY = 0.5f / GameAssets.BorderCornerBOneTexture.Height;

        // Pieces 0 to 3 are the corners and 4 to 7 the edges. In every piece vertex 0 is top left,
        // 1 top right, 2 bottom left and 3 bottom right on screen. The texture coordinates are
        // chosen so the image's (0, 0) corner, or its top row on edges, faces the outside of the
        // panel.
        for (int i = 0; i <= 7; i++)
        {
            // Switched once after the four corners, so all edges sample the edge image; a corner
            // moved past piece 4 would draw with the edge image.
            if (i == 4)
            {
                GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
                GeometryBuilder.ActiveEffect.CommitChanges();
            }

            switch (i)
            {
                case 0: // -- Up left ----------------------------------------
                    // ComputeClipRect turns the rectangle at (X, Y) of size cornerWidth by
                    // cornerHeight into the screen corners left, top, right, bottom used below.
                    GeometryBuilder.ComputeClipRect(X, Y, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = left;
                    GeometryBuilder.quadVertices[1].Position.X = right;
                    GeometryBuilder.quadVertices[2].Position.X = left;
                    GeometryBuilder.quadVertices[3].Position.X = right;

                    GeometryBuilder.quadVertices[0].Position.Y = top;
                    GeometryBuilder.quadVertices[1].Position.Y = top;
                    GeometryBuilder.quadVertices[2].Position.Y = bottom;
                    GeometryBuilder.quadVertices[3].Position.Y = bottom;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + halfTexelX;
                    // Coordinates run from 0 to 1 across the whole image even when cornerWidth is
                    // less than the image width, so a capped corner shows the full image squeezed.
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + halfTexelX;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + halfTexelY;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 1: // -- Up right ----------------------------------------
                    // Placed so its right side meets the panel's right side: with X = 0, Width =
                    // 100 and cornerWidth = 16 it starts at 84.
                    GeometryBuilder.ComputeClipRect(X + Width - cornerWidth, Y, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = left;
                    GeometryBuilder.quadVertices[1].Position.X = right;
                    GeometryBuilder.quadVertices[2].Position.X = left;
                    GeometryBuilder.quadVertices[3].Position.X = right;

                    GeometryBuilder.quadVertices[0].Position.Y = top;
                    GeometryBuilder.quadVertices[1].Position.Y = top;
                    GeometryBuilder.quadVertices[2].Position.Y = bottom;
                    GeometryBuilder.quadVertices[3].Position.Y = bottom;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + halfTexelX;
                    // u runs from 1 to 0 left to right, so the corner image is mirrored
                    // horizontally into this corner.
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + halfTexelX;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + halfTexelY;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 2: // -- Down left --------------------------------------
                    // Starts cornerHeight above the bottom side, so with Y = 0, Height = 40 and
                    // cornerHeight = 16 it covers 24 to 40.
                    GeometryBuilder.ComputeClipRect(X, Y + Height - cornerHeight, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = left;
                    GeometryBuilder.quadVertices[1].Position.X = right;
                    GeometryBuilder.quadVertices[2].Position.X = left;
                    GeometryBuilder.quadVertices[3].Position.X = right;

                    GeometryBuilder.quadVertices[0].Position.Y = top;
                    GeometryBuilder.quadVertices[1].Position.Y = top;
                    GeometryBuilder.quadVertices[2].Position.Y = bottom;
                    GeometryBuilder.quadVertices[3].Position.Y = bottom;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + halfTexelX;

                    // v runs from 1 at the top to 0 at the bottom, mirroring the corner image
                    // vertically.
                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + halfTexelY;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 3: // -- Down right -------------------------------------
                    // Offset on both axes, so it sits against the right and bottom sides.
                    GeometryBuilder.ComputeClipRect(X + Width - cornerWidth, Y + Height - cornerHeight, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = left;
                    GeometryBuilder.quadVertices[1].Position.X = right;
                    GeometryBuilder.quadVertices[2].Position.X = left;
                    GeometryBuilder.quadVertices[3].Position.X = right;

                    GeometryBuilder.quadVertices[0].Position.Y = top;
                    GeometryBuilder.quadVertices[1].Position.Y = top;
                    GeometryBuilder.quadVertices[2].Position.Y = bottom;
                    GeometryBuilder.quadVertices[3].Position.Y = bottom;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + halfTexelX;
                    // u and v are both reversed, which mirrors the corner image on both axes, the
                    // same as turning it half a turn.
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + halfTexelX;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + halfTexelY;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 4: // -- Up --------------------------------------------
                    // This compares against the full image width, not cornerWidth. When Width is
                    // at most twice the image width, cornerWidth is Width / 2, so the corners
                    // already meet and the edge would have zero length. A 16 wide image with Width
                    // 32 skips the edge; Width 40 gives an edge 8 wide.
                    if (Width <= GameAssets.BorderCornerBOneTexture.Width * 2) break;

                    // Spans the gap between the two top corners, from X + cornerWidth to X + Width
                    // - cornerWidth, one corner height tall.
                    GeometryBuilder.ComputeClipRect(X + cornerWidth, Y, Width - cornerWidth * 2f, cornerHeight, ref left, ref top, ref right, ref bottom);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = left;
                    GeometryBuilder.quadVertices[1].Position.X = right;
                    GeometryBuilder.quadVertices[2].Position.X = left;
                    GeometryBuilder.quadVertices[3].Position.X = right;

                    GeometryBuilder.quadVertices[0].Position.Y = top;
                    GeometryBuilder.quadVertices[1].Position.Y = top;
                    GeometryBuilder.quadVertices[2].Position.Y = bottom;
                    GeometryBuilder.quadVertices[3].Position.Y = bottom;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + halfTexelX;

                    // With u running 0 to 1 along the gap, the edge image is spread once over the
                    // whole edge length, with its top row on the panel's outer side.
                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + halfTexelY;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 5: // -- Down -------------------------------------------
                    // Same skip rule as the top edge, so both horizontal edges appear or vanish
                    // together.
                    if (Width <= GameAssets.BorderCornerBOneTexture.Width * 2) break;

                    GeometryBuilder.ComputeClipRect(X + cornerWidth, Y + Height - cornerHeight, Width - cornerWidth * 2f, cornerHeight, ref left, ref top, ref right, ref bottom);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = left;
                    GeometryBuilder.quadVertices[1].Position.X = right;
                    GeometryBuilder.quadVertices[2].Position.X = left;
                    GeometryBuilder.quadVertices[3].Position.X = right;

                    GeometryBuilder.quadVertices[0].Position.Y = top;
                    GeometryBuilder.quadVertices[1].Position.Y = top;
                    GeometryBuilder.quadVertices[2].Position.Y = bottom;
                    GeometryBuilder.quadVertices[3].Position.Y = bottom;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + halfTexelX;

                    // v is reversed so the edge image's top row lies along the panel's bottom
                    // side, mirroring the top edge.
                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + halfTexelY;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 6: // -- Left -------------------------------------------
                    // Vertical edges test Height against twice the image height, the same way the
                    // horizontal ones test Width.
                    if (Height <= GameAssets.BorderCornerBOneTexture.Height * 2) break;

                    GeometryBuilder.ComputeClipRect(X, Y + cornerHeight, cornerWidth, Height - cornerHeight * 2f, ref left, ref top, ref right, ref bottom);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = left;
                    GeometryBuilder.quadVertices[1].Position.X = right;
                    GeometryBuilder.quadVertices[2].Position.X = left;
                    GeometryBuilder.quadVertices[3].Position.X = right;

                    GeometryBuilder.quadVertices[0].Position.Y = top;
                    GeometryBuilder.quadVertices[1].Position.Y = top;
                    GeometryBuilder.quadVertices[2].Position.Y = bottom;
                    GeometryBuilder.quadVertices[3].Position.Y = bottom;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + halfTexelX;
                    // Here u changes down the screen and v across it. The top of the quad has u 1
                    // and the bottom u 0, while v goes from 0 at the left to 1 at the right. The
                    // edge image is thus turned a quarter turn, with its top row along the panel's
                    // left side.
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + halfTexelX;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + halfTexelY;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 7: // -- Right ------------------------------------------
                    if (Height <= GameAssets.BorderCornerBOneTexture.Height * 2) break;

                    GeometryBuilder.ComputeClipRect(X + Width - cornerWidth, Y + cornerHeight, cornerWidth, Height - cornerHeight * 2f, ref left, ref top, ref right, ref bottom);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = left;
                    GeometryBuilder.quadVertices[1].Position.X = right;
                    GeometryBuilder.quadVertices[2].Position.X = left;
                    GeometryBuilder.quadVertices[3].Position.X = right;

                    GeometryBuilder.quadVertices[0].Position.Y = top;
                    GeometryBuilder.quadVertices[1].Position.Y = top;
                    GeometryBuilder.quadVertices[2].Position.Y = bottom;
                    GeometryBuilder.quadVertices[3].Position.Y = bottom;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + halfTexelX;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + halfTexelX;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + halfTexelX;

                    // u again runs 1 at the top to 0 at the bottom, but v is reversed compared
                    // with the left edge, 1 at the left and 0 at the right, so the image's top row
                    // lies along the panel's right side.
                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + halfTexelY;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + halfTexelY;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + halfTexelY;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;
            }
        }
    }
}
