using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

// =========================================================================
// NineSliceSprite
// =========================================================================

public sealed class NineSliceSprite : GuiRenderer.GuiElement
{
    /// <summary>
    /// Element None means the caller gives absolute position and size; otherwise the atlas entry's
    /// offset is added to the given position and its size is used wherever Width or Height is zero.
    /// </summary>
    public NineSliceSprite(GuiRenderer.Element Element, int _X, int _Y, int Width, int Height)
    {
        this.ElementId = Element;

        if (this.ElementId != GuiRenderer.Element.None)
        {
            var E = (int) this.ElementId;
            X = GuiRenderer.AtlasEntries[E].X() + _X;
            Y = GuiRenderer.AtlasEntries[E].Y() + _Y;
            // A zero size means "use the atlas size"; any nonzero value, negative included, is
            // kept as given.
            this.Width  = Width  == 0 ? GuiRenderer.AtlasEntries[E].W()  : Width;
            this.Height = Height == 0 ? GuiRenderer.AtlasEntries[E].H() : Height;
        }
        else
        {
            X = _X;
            Y = _Y;
            this.Width  = Width;
            this.Height = Height;
        }

        // Opaque white, so Draw passes the textures through unchanged until a tint is set.
        Tint = Color.White;
    }

    public override void Update()
    {
    }

    public override void Draw()
    {
        // A fully transparent tint skips every draw call and leaves the effect parameters as they
        // were.
        if (Tint.A == 0) return;

        // The four corners use the corner image; the edge image is bound only from pass 4 on, so
        // corners must stay first in the loop.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);
        // IsVisible acts as a one-shot flag here: the next Draw sends the inverted tint (One minus
        // the tint) and clears the flag, so later frames use the plain tint.
        if (IsVisible)
        {
            IsVisible = false;
            GeometryBuilder.TintParameter.SetValue(Vector4.One - Tint.ToVector4());
        }
        else GeometryBuilder.TintParameter.SetValue(Tint.ToVector4());
        // Parameter changes made after the effect has begun only reach the device once
        // CommitChanges is called.
        GeometryBuilder.ActiveEffect.CommitChanges();

        float X1 = 0, X2 = 0, Y1 = 0, Y2 = 0, TW, TH, PixW, PixH;

        // Corner size is capped at half the panel, so opposite corners never overlap; a 20 wide
        // panel with a 16 wide corner image uses TW = 10.
        TW = System.Math.Min(GameAssets.BorderCornerBOneTexture.Width,  Width  / 2f);
        TH = System.Math.Min(GameAssets.BorderCornerBOneTexture.Height, Height / 2f);

        // Half a texel, added to every texture coordinate; a 16 wide image gives 0.5 / 16 =
        // 0.03125.
        PixW = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
        PixH = 0.5f / GameAssets.BorderCornerBOneTexture.Height;

        // Passes 0 to 3 draw the corners and 4 to 7 the top, bottom, left and right edges, each as
        // one quad of two triangles.
        for (int i = 0; i <= 7; i++)
        {
            // The edge image stays bound for the rest of this Draw and for whatever draws next.
            if (i == 4)
            {
                GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
                GeometryBuilder.ActiveEffect.CommitChanges();
            }

            switch (i)
            {
                case 0: // -- Up left ----------------------------------------
                    // ComputeClipRect turns the rectangle at (X, Y) of size TW by TH into the
                    // screen corners X1, Y1, X2, Y2 used below.
                    GeometryBuilder.ComputeClipRect(X, Y, TW, TH, ref X1, ref Y1, ref X2, ref Y2);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = X1;
                    GeometryBuilder.quadVertices[1].Position.X = X2;
                    GeometryBuilder.quadVertices[2].Position.X = X1;
                    GeometryBuilder.quadVertices[3].Position.X = X2;

                    GeometryBuilder.quadVertices[0].Position.Y = Y1;
                    GeometryBuilder.quadVertices[1].Position.Y = Y1;
                    GeometryBuilder.quadVertices[2].Position.Y = Y2;
                    GeometryBuilder.quadVertices[3].Position.Y = Y2;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + PixW;
                    // Coordinates run from 0 to 1 across the whole image even when TW is less than
                    // the image width, so a capped corner shows the full image squeezed.
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + PixW;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + PixH;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 1: // -- Up right ----------------------------------------
                    // The top right corner reuses the same image with U swapped from 1 to 0,
                    // mirroring it sideways.
                    GeometryBuilder.ComputeClipRect(X + Width - TW, Y, TW, TH, ref X1, ref Y1, ref X2, ref Y2);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = X1;
                    GeometryBuilder.quadVertices[1].Position.X = X2;
                    GeometryBuilder.quadVertices[2].Position.X = X1;
                    GeometryBuilder.quadVertices[3].Position.X = X2;

                    GeometryBuilder.quadVertices[0].Position.Y = Y1;
                    GeometryBuilder.quadVertices[1].Position.Y = Y1;
                    GeometryBuilder.quadVertices[2].Position.Y = Y2;
                    GeometryBuilder.quadVertices[3].Position.Y = Y2;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + PixW;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + PixH;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 2: // -- Down left --------------------------------------
                    // The bottom left corner swaps V instead, mirroring the image top to bottom.
                    GeometryBuilder.ComputeClipRect(X, Y + Height - TH, TW, TH, ref X1, ref Y1, ref X2, ref Y2);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = X1;
                    GeometryBuilder.quadVertices[1].Position.X = X2;
                    GeometryBuilder.quadVertices[2].Position.X = X1;
                    GeometryBuilder.quadVertices[3].Position.X = X2;

                    GeometryBuilder.quadVertices[0].Position.Y = Y1;
                    GeometryBuilder.quadVertices[1].Position.Y = Y1;
                    GeometryBuilder.quadVertices[2].Position.Y = Y2;
                    GeometryBuilder.quadVertices[3].Position.Y = Y2;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + PixW;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + PixH;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 3: // -- Down right -------------------------------------
                    // Both U and V are swapped, so this corner is the image turned half way round.
                    GeometryBuilder.ComputeClipRect(X + Width - TW, Y + Height - TH, TW, TH, ref X1, ref Y1, ref X2, ref Y2);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = X1;
                    GeometryBuilder.quadVertices[1].Position.X = X2;
                    GeometryBuilder.quadVertices[2].Position.X = X1;
                    GeometryBuilder.quadVertices[3].Position.X = X2;

                    GeometryBuilder.quadVertices[0].Position.Y = Y1;
                    GeometryBuilder.quadVertices[1].Position.Y = Y1;
                    GeometryBuilder.quadVertices[2].Position.Y = Y2;
                    GeometryBuilder.quadVertices[3].Position.Y = Y2;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + PixW;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + PixH;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 4: // -- Up --------------------------------------------
                    // The top edge is skipped unless the panel is wider than two full corner
                    // images; at or below that the corners already meet.
                    if (Width <= GameAssets.BorderCornerBOneTexture.Width * 2) break;

                    // The span between the corners is Width minus both corners, e.g. 100 - 2 * 16
                    // = 68, stretched over one 0 to 1 texture run.
                    GeometryBuilder.ComputeClipRect(X + TW, Y, Width - TW * 2f, TH, ref X1, ref Y1, ref X2, ref Y2);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = X1;
                    GeometryBuilder.quadVertices[1].Position.X = X2;
                    GeometryBuilder.quadVertices[2].Position.X = X1;
                    GeometryBuilder.quadVertices[3].Position.X = X2;

                    GeometryBuilder.quadVertices[0].Position.Y = Y1;
                    GeometryBuilder.quadVertices[1].Position.Y = Y1;
                    GeometryBuilder.quadVertices[2].Position.Y = Y2;
                    GeometryBuilder.quadVertices[3].Position.Y = Y2;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + PixW;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + PixH;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 5: // -- Down -------------------------------------------
                    // The same width test as the top edge, so both horizontal edges appear or
                    // vanish together.
                    if (Width <= GameAssets.BorderCornerBOneTexture.Width * 2) break;

                    GeometryBuilder.ComputeClipRect(X + TW, Y + Height - TH, Width - TW * 2f, TH, ref X1, ref Y1, ref X2, ref Y2);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = X1;
                    GeometryBuilder.quadVertices[1].Position.X = X2;
                    GeometryBuilder.quadVertices[2].Position.X = X1;
                    GeometryBuilder.quadVertices[3].Position.X = X2;

                    GeometryBuilder.quadVertices[0].Position.Y = Y1;
                    GeometryBuilder.quadVertices[1].Position.Y = Y1;
                    GeometryBuilder.quadVertices[2].Position.Y = Y2;
                    GeometryBuilder.quadVertices[3].Position.Y = Y2;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + PixW;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + PixH;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 6: // -- Left -------------------------------------------
                    // The side edges depend on the height in the same way the top and bottom
                    // depend on the width.
                    if (Height <= GameAssets.BorderCornerBOneTexture.Height * 2) break;

                    GeometryBuilder.ComputeClipRect(X, Y + TH, TW, Height - TH * 2f, ref X1, ref Y1, ref X2, ref Y2);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = X1;
                    GeometryBuilder.quadVertices[1].Position.X = X2;
                    GeometryBuilder.quadVertices[2].Position.X = X1;
                    GeometryBuilder.quadVertices[3].Position.X = X2;

                    GeometryBuilder.quadVertices[0].Position.Y = Y1;
                    GeometryBuilder.quadVertices[1].Position.Y = Y1;
                    GeometryBuilder.quadVertices[2].Position.Y = Y2;
                    GeometryBuilder.quadVertices[3].Position.Y = Y2;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + PixW;
                    // U runs down the quad and V across it, turning the horizontal edge image a
                    // quarter turn to fit a vertical side.
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + PixW;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + PixH;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;

                case 7: // -- Right ------------------------------------------
                    if (Height <= GameAssets.BorderCornerBOneTexture.Height * 2) break;

                    GeometryBuilder.ComputeClipRect(X + Width - TW, Y + TH, TW, Height - TH * 2f, ref X1, ref Y1, ref X2, ref Y2);

                    // Pos
                    GeometryBuilder.quadVertices[0].Position.X = X1;
                    GeometryBuilder.quadVertices[1].Position.X = X2;
                    GeometryBuilder.quadVertices[2].Position.X = X1;
                    GeometryBuilder.quadVertices[3].Position.X = X2;

                    GeometryBuilder.quadVertices[0].Position.Y = Y1;
                    GeometryBuilder.quadVertices[1].Position.Y = Y1;
                    GeometryBuilder.quadVertices[2].Position.Y = Y2;
                    GeometryBuilder.quadVertices[3].Position.Y = Y2;

                    // Tex
                    GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + PixW;
                    // Both axes are reversed against the left side, so this side is the left one
                    // turned half way round.
                    GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + PixW;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + PixW;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + PixW;

                    GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + PixH;
                    GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + PixH;
                    GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + PixH;

                    // Draw
                    BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
                    break;
            }
        }
    }
}
