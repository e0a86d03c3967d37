/*
 * Moves and draws a player's on-screen pointer in a 1280 by 720 coordinate space scaled from the
 * back buffer. Update either tracks the absolute mouse position or, while the owner's Menu control
 * is held, adds the mouse's offset from the game centre and clamps the result to the screen. Draw
 * reads the same Menu control to choose between a 36-unit textured cursor at X, Y and a fixed
 * crosshair of four line quads around the centre. Each quad fully rewrites the shared
 * GeometryBuilder.quadVertices array and is drawn at once, so no quad depends on earlier vertex
 * contents.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AlmeDor;
using AlmeDor.Cursors;

public sealed class PointerCursor : Cursor
{
    /// <summary>
    /// The player whose Controls.Menu state switches both the movement mode and the drawing mode;
    /// Update and Draw dereference it on every call.
    /// </summary>
    public Player Owner;

    public PointerCursor(Player owner)
    {
        this.Owner = owner;

        // Only Invisible is tested in Draw, so this starting state and any other state draw.
        State = StateType.Normal;
    }

    /// <summary>
    /// Converts back-buffer pixels to the 1280 by 720 space, then picks relative or absolute
    /// movement from the Menu control.
    /// </summary>
    public override void Update()
    {
        // Equals 1280 / BackBufferWidth; with a 1920-wide buffer it is 0.6667, so a mouse at pixel
        // 960 maps to X = 640. It is recomputed on each call, so a resized buffer takes effect at
        // once.
        float x_ratio = 1.0f / BlockadeGame.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth * 1280;
        float y_ratio = 1.0f / BlockadeGame.Instance.GraphicsDevice.PresentationParameters.BackBufferHeight * 720;

        // While Menu is held, each update adds the mouse's distance from CenterX, CenterY to the
        // current position, so the pointer moves by displacement and keeps its place between
        // updates.
        if (Owner.Controls.Menu.Pressing)
        {
            // Example: a mouse at 980 with CenterX 960 and a ratio of 0.6667 moves X right by
            // about 13.3.
            X += (BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX) * x_ratio;
            Y += (BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY) * y_ratio;

            // Clamping keeps the accumulated position inside 0 to 1280 and 0 to 720, the same
            // range that absolute mode gives for a mouse inside the window.
            if (X < 0)
            {
                X = 0;
            }
            else if (X > 1280)
            {
                X = 1280;
            }

            if (Y < 0)
            {
                Y = 0;
            }
            else if (Y > 720)
            {
                Y = 720;
            }
        }
        else
        {
            // Absolute mode overwrites X and Y outright and discards any position built up in
            // relative mode; a mouse outside the window is not clamped here.
            X = BlockadeGame.CurrentMouse.X * x_ratio;
            Y = BlockadeGame.CurrentMouse.Y * y_ratio;
        }
    }

    /// <summary>
    /// For each quad, sets the effect's texture and tint, commits them, writes the shared quad
    /// vertices, and issues one two-triangle draw.
    /// </summary>
    public override void Draw()
    {
        if (State == StateType.Invisible)
            return;

        float x = 0, y = 0, x2 = 0, y2 = 0;

        // Draw re-reads Menu itself rather than storing the mode chosen in Update.
        if (Owner.Controls.Menu.Pressing)
        {
            GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.CursorTexture);
            GeometryBuilder.TintParameter.SetValue(Vector4.One);
            // CommitChanges pushes parameter values set while the effect is active, so it must
            // come after both SetValue calls and before the draw.
            GeometryBuilder.ActiveEffect.CommitChanges();

            // X, Y is the top-left corner of a 36 by 36 square, not its centre; ComputeClipRect
            // returns the quad's corner coordinates through the ref arguments.
            GeometryBuilder.ComputeClipRect(X, Y, 36, 36, ref x, ref y, ref x2, ref y2);

            GeometryBuilder.quadVertices[0].Position.X = x;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = x2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = x;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = x2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = y;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = y;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = y2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = y2;  //1,1

            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1;

            // Draws the two triangles that quadIndices defines over the four vertices just
            // written.
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
        }
        else
        {
            // The crosshair ignores X and Y; Color.White.ToVector4() gives the same (1, 1, 1, 1)
            // tint as Vector4.One above.
            GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.CursorLineTexture);
            GeometryBuilder.TintParameter.SetValue(Color.White.ToVector4());
            GeometryBuilder.ActiveEffect.CommitChanges();

            // Fixed centre of the 1280 by 720 space; each arm starts 7 units from it, which leaves
            // a 14-unit gap across the middle.
            float tex_x = 640;
            float tex_y = 360;

            // Left arm: 1.5 times the texture width long and 2.5 high, ending at 633 and raised by
            // half the texture height; with a 10-pixel-wide texture it runs from 618 to 633.
            GeometryBuilder.ComputeClipRect(tex_x - 7 - GameAssets.CursorLineTexture.Width * 1.5f, tex_y - GameAssets.CursorLineTexture.Height * 0.5f, GameAssets.CursorLineTexture.Width * 1.5f, 2.5f, ref x, ref y, ref x2, ref y2);

            GeometryBuilder.quadVertices[0].Position.X = x;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = x2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = x;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = x2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = y;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = y;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = y2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = y2;  //1,1

            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1;

            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            // Right arm: starts at 647 with the same size.
            GeometryBuilder.ComputeClipRect(tex_x + 7, tex_y - GameAssets.CursorLineTexture.Height * 0.5f, GameAssets.CursorLineTexture.Width * 1.5f, 2.5f, ref x, ref y, ref x2, ref y2);

            GeometryBuilder.quadVertices[0].Position.X = x;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = x2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = x;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = x2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = y;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = y;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = y2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = y2;  //1,1

            // These U coordinates run from 1 to 0, which mirrors the texture so the right arm
            // faces the left one.
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1;

            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            // Top arm: 1.5 wide and exactly one texture width tall, without the 1.5 factor used on
            // the horizontal arms, and it ends at 353. Height / 2 is integer division on the
            // texture's int Height, so a height of 5 offsets it by 2, not 2.5.
            GeometryBuilder.ComputeClipRect(tex_x - GameAssets.CursorLineTexture.Height / 2, tex_y - 7 - GameAssets.CursorLineTexture.Width, 1.5f, GameAssets.CursorLineTexture.Width, ref x, ref y, ref x2, ref y2);

            GeometryBuilder.quadVertices[0].Position.X = x;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = x2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = x;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = x2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = y;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = y;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = y2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = y2;  //1,1

            // These coordinates turn the texture a quarter turn: U runs down the quad from 0 to 1
            // and V runs across it from 1 to 0, so the horizontal line image lies vertically.
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1;

            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            // Bottom arm: starts at 367, seven units below the centre.
            GeometryBuilder.ComputeClipRect(tex_x - GameAssets.CursorLineTexture.Height / 2, tex_y + 7, 1.5f, GameAssets.CursorLineTexture.Width, ref x, ref y, ref x2, ref y2);

            GeometryBuilder.quadVertices[0].Position.X = x;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = x2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = x;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = x2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = y;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = y;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = y2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = y2;  //1,1

            // Turned the opposite way from the top arm: U runs from 0 at the bottom to 1 at the
            // top and V from 0 at the left to 1 at the right, so the two vertical arms mirror each
            // other.
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0;

            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
        }
    }
}
