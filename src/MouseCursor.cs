/*
 * Tracks the mouse in a fixed 1280 by 720 space and draws the cursor texture there as one textured
 * quad. Update converts the window position from BlockadeGame.CurrentMouse; Draw then uses that X
 * and Y, so the drawn spot lags input until Update has run. Draw writes into GeometryBuilder's
 * shared quad vertices and effect parameters, replacing whatever an earlier draw left in them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeDor;
using AlmeDor.Cursors;

public sealed class MouseCursor : Cursor
{
    public MouseCursor()
    {
        State = Cursor.StateType.Normal;
    }

    public override void Update()
    {
        // Example: a back buffer 1920 wide gives 1280 / 1920 ≈ 0.667, so mouse X 960 becomes 640,
        // the middle of the 1280 range.
        float rScaleX = 1.0f / BlockadeGame.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth * 1280f,
              rScaleY = 1.0f / BlockadeGame.Instance.GraphicsDevice.PresentationParameters.BackBufferHeight * 720f;
        X = BlockadeGame.CurrentMouse.X * rScaleX;
        Y = BlockadeGame.CurrentMouse.Y * rScaleY;
    }

    public override void Draw()
    {
        if (State == Cursor.StateType.Invisible) return;

        // Sets the cursor texture and an untinted white, then CommitChanges so both apply to the
        // draw call below.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.CursorTexture);
        GeometryBuilder.TintParameter.SetValue(Vector4.One);
        GeometryBuilder.ActiveEffect.CommitChanges();
        
        float tLeft = 0, tRight = 0, tTop = 0, tBottom = 0,
                texOffsetX = 0.5f / GameAssets.CursorTexture.Width,
                texOffsetY = 0.5f / GameAssets.CursorTexture.Height;

        GeometryBuilder.ComputeClipRect(
            X, 
            Y, 
            36, 
            36, 
            ref tLeft, 
            ref tTop, 
            ref tRight, 
            ref tBottom);

        // Vertex 0 is top-left, 1 top-right, 2 bottom-left, 3 bottom-right; the texture
        // coordinates follow the same order, covering the whole texture once.
        GeometryBuilder.quadVertices[0].Position.X = tLeft;
        GeometryBuilder.quadVertices[1].Position.X = tRight;
        GeometryBuilder.quadVertices[2].Position.X = tLeft;
        GeometryBuilder.quadVertices[3].Position.X = tRight;
        GeometryBuilder.quadVertices[0].Position.Y = tTop;
        GeometryBuilder.quadVertices[1].Position.Y = tTop;
        GeometryBuilder.quadVertices[2].Position.Y = tBottom;
        GeometryBuilder.quadVertices[3].Position.Y = tBottom;

        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1;

        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
    }
}
