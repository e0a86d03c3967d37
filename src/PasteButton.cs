/*
 * Draws a bordered PASTE button and, when clicked, copies clipboard text into a TextField, cut to
 * that field's MaxLength. Update hit-tests the cursor each frame and sets IsHovered and IsClicked.
 * Draw reads those flags, so it shows the state from the last Update, and it draws nothing while
 * the cursor is outside the button's vertical band. The border is built from one corner texture
 * mirrored into four corners and one strip texture stretched along the edges. Each piece is
 * written into the shared GeometryBuilder quad and drawn before the next piece overwrites it. The
 * label is drawn last, in the border's tint.
 */
using AlmeDor;
using AlmeDor.Cursors;
using AlmeDor.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Allows users to paste clipboard text into a text field.
/// </summary>
public sealed class PasteButton : GuiRenderer.GuiElement
{
    #region Variables
    /// <summary>
    /// Set while the cursor is inside both the vertical and the horizontal range, and Draw then
    /// uses HoverColor in place of Tint. It keeps its old value on frames where the cursor is
    /// outside the vertical range, because Update returns before the horizontal test.
    /// </summary>
    bool IsClicked;
    /// <summary>
    /// True whenever the cursor's Y lies in [Y, Y + Height), whatever its X, and Draw skips
    /// everything while it is false.
    /// </summary>
    bool IsHovered;

    public IDisplayText Label;

    public Color BaseColor;
    public Color HoverColor;

    /// <summary>
    /// Update writes both Layout and Text of this field on paste and reads its MaxLength as the
    /// cut-off.
    /// </summary>
    TextField Text;

    public ControlInput Input;
    public Cursor MouseCursor;

    Visor Visor;

    /// <summary>
    /// Size passed to DrawStringLayout for the label.
    /// </summary>
    public float FontSize = 24;
    public float LineHeight = 24;
    public float Rotation = 0;
    public float Opacity = 1;
    #endregion

    #region Constructor
    /// <summary>
    /// Creates a button.
    /// </summary>
    public PasteButton(GuiRenderer.Element element, int x, int y, int width, int height, Color tint, ControlInput controls, Cursor cursor, Visor visor, TextField text)
    {
        // With an atlas element, x and y are offsets from that atlas entry's position, and a width
        // or height of 0 takes the entry's own size. For example, an entry at X 100 with x 20 puts
        // the button at X 120. With Element.None the arguments are used as given, and a 0 size
        // stays 0.
        this.ElementId = element;
        if (this.ElementId != GuiRenderer.Element.None)
        {
            int index = (int)this.ElementId;
            this.X = GuiRenderer.AtlasEntries[index].X() + x;
            this.Y = GuiRenderer.AtlasEntries[index].Y() + y;
            this.Width = width == 0 ? GuiRenderer.AtlasEntries[index].W() : width;
            this.Height = height == 0 ? GuiRenderer.AtlasEntries[index].H() : height;
        }
        else
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        // Tint is the color Draw uses normally, BaseColor keeps the starting tint, and HoverColor
        // (opaque white) replaces Tint while IsClicked is set.
        this.Tint = tint;
        this.BaseColor = tint;
        this.HoverColor = new Color(255, 255, 255, 255);

        this.Label = new EncodedText("PASTE");

        this.Input = controls;
        this.MouseCursor = cursor;

        this.Visor = visor;

        this.Text = text;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Handles button input.
    /// </summary>
    public override void Update()
    {
        // When the Y-axis of the cursor is within the height of the button.
        if (this.MouseCursor.Y >= this.Y && this.MouseCursor.Y < this.Y + this.Height)
            this.IsHovered = true;
        else
        {
            // Outside the vertical band the button is not hovered and is not tested further, and
            // returning here leaves IsClicked unchanged.
            this.IsHovered = false;
            return;
        }

        // When the X-axis of the cursor is within the width of the button
        if (this.MouseCursor.X >= this.X && this.MouseCursor.X < this.X + this.Width)
        {
            // Inside both ranges the button counts as clicked for drawing, even before Action1 is
            // pressed.
            this.IsClicked = true;

            if (this.Input.Action1.Pressed)
            {
                // Windows Forms clipboard access needs a single-threaded apartment thread, which
                // the launcher's STAThread entry point provides. GetText returns an empty string
                // when the clipboard holds no text.
                string pasteContent = System.Windows.Forms.Clipboard.GetText();
                // Longer text is cut to MaxLength characters, so with MaxLength 16 a 20-character
                // paste keeps its first 16, and shorter text is taken whole.
                if (pasteContent.Length > this.Text.MaxLength)
                    pasteContent = pasteContent.Substring(0, this.Text.MaxLength);
                // Layout and Text are both replaced, so the drawn layout and the stored string
                // hold the same content; setting only one would let them differ.
                this.Text.Layout = new EncodedText(pasteContent);
                this.Text.Text = pasteContent;
            }
        }
        else
        {
            // A cursor in the vertical band but left or right of the button leaves it hovered but
            // not clicked.
            this.IsClicked = false;
        }
    }

    /// <summary>
    /// Draws a button on the selected screen.
    /// </summary>
    public override void Draw()
    {
        // Nothing is drawn when the tint is fully transparent or when the last Update found the
        // cursor outside the vertical band.
        if (this.Tint.A == 0 || !this.IsHovered) return;

        // All four corners sample this one corner texture.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);
        Color tint;
        // IsVisible works as a one-frame flag: when it is set, Draw clears it and uses the
        // inverted tint for this frame only. The next Draw goes back to Tint or HoverColor unless
        // the flag is set again.
        if (!this.IsVisible)
        {
            if (!this.IsClicked)
                tint = this.Tint;
            else
                tint = this.HoverColor;
        }
        else
        {
            this.IsVisible = false;
            // Each channel, alpha included, becomes 1 minus its 0–1 value, so a tint of (255, 0,
            // 0, 255) gives (0, 1, 1, 0) and an opaque tint inverts to alpha 0.
            tint = new Color(1f - this.Tint.R / 255f, 1f - this.Tint.G / 255f, 1f - this.Tint.B / 255f, 1f - this.Tint.A / 255f);
        }
        GeometryBuilder.TintParameter.SetValue(tint.ToVector4());

        // Effect parameter changes made inside a pass take effect only after CommitChanges, so it
        // follows each group of SetValue calls here.
        GeometryBuilder.ActiveEffect.CommitChanges();

        // ComputeClipRect fills these through ref arguments from each piece's position and size,
        // and they are then copied into the quad's vertex positions.
        float outerLeft     = 0;
        float outerRight    = 0;
        float outerTop      = 0;
        float outerBottom   = 0;
        // The corner size is the texture size but at most half the button, so opposite corners
        // never overlap. With a 32-pixel corner, a 180-wide button gets 32 and a 40-wide button
        // gets 20.
        float innerX        = System.Math.Min(GameAssets.BorderCornerBOneTexture.Width, this.Width * 0.5f);
        float innerY        = System.Math.Min(GameAssets.BorderCornerBOneTexture.Height, this.Height * 0.5f);
        // This half-texel offset is added to every texture coordinate, and a 32-pixel texture
        // gives 0.5 / 32 = 0.015625.
        float texelX        = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
        float texelY        = 0.5f / GameAssets.BorderCornerBOneTexture.Height;

        // Top Left
        GeometryBuilder.ComputeClipRect(this.X, this.Y, innerX, innerY, ref outerLeft, ref outerTop, ref outerRight, ref outerBottom);
        // Vertex 0 is top-left, 1 top-right, 2 bottom-left and 3 bottom-right. The indexed draw
        // below reads two triangles, six indices from quadIndices, over these four vertices.
        GeometryBuilder.quadVertices[0].Position.X = outerLeft;
        GeometryBuilder.quadVertices[1].Position.X = outerRight;
        GeometryBuilder.quadVertices[2].Position.X = outerLeft;
        GeometryBuilder.quadVertices[3].Position.X = outerRight;
        GeometryBuilder.quadVertices[0].Position.Y = outerTop;
        GeometryBuilder.quadVertices[1].Position.Y = outerTop;
        GeometryBuilder.quadVertices[2].Position.Y = outerBottom;
        GeometryBuilder.quadVertices[3].Position.Y = outerBottom;
        // The top-left corner uses the texture as stored, with U and V each running from 0 at the
        // top-left vertex to 1.
        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0f + texelX;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + texelX;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + texelX;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1f + texelX;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0f + texelY;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0f + texelY;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1f + texelY;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1f + texelY;
        // The quad is drawn now because the next piece overwrites the same shared quadVertices
        // array.
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // Top Right
        GeometryBuilder.ComputeClipRect(this.X + this.Width - innerX, this.Y, innerX, innerY, ref outerLeft, ref outerTop, ref outerRight, ref outerBottom);
        GeometryBuilder.quadVertices[0].Position.X = outerLeft;
        GeometryBuilder.quadVertices[1].Position.X = outerRight;
        GeometryBuilder.quadVertices[2].Position.X = outerLeft;
        GeometryBuilder.quadVertices[3].Position.X = outerRight;
        GeometryBuilder.quadVertices[0].Position.Y = outerTop;
        GeometryBuilder.quadVertices[1].Position.Y = outerTop;
        GeometryBuilder.quadVertices[2].Position.Y = outerBottom;
        GeometryBuilder.quadVertices[3].Position.Y = outerBottom;
        // U runs from 1 to 0 left to right, mirroring the corner horizontally so the same texture
        // serves the top-right.
        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1f + texelX;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0f + texelX;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1f + texelX;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0f + texelX;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0f + texelY;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0f + texelY;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1f + texelY;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1f + texelY;
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // Bottom Left
        GeometryBuilder.ComputeClipRect(this.X, this.Y + this.Height - innerY, innerX, innerY, ref outerLeft, ref outerTop, ref outerRight, ref outerBottom);
        GeometryBuilder.quadVertices[0].Position.X = outerLeft;
        GeometryBuilder.quadVertices[1].Position.X = outerRight;
        GeometryBuilder.quadVertices[2].Position.X = outerLeft;
        GeometryBuilder.quadVertices[3].Position.X = outerRight;
        GeometryBuilder.quadVertices[0].Position.Y = outerTop;
        GeometryBuilder.quadVertices[1].Position.Y = outerTop;
        GeometryBuilder.quadVertices[2].Position.Y = outerBottom;
        GeometryBuilder.quadVertices[3].Position.Y = outerBottom;
        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0f + texelX;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + texelX;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + texelX;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1f + texelX;
        // V runs from 1 to 0 top to bottom, flipping the corner vertically for the bottom-left.
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1f + texelY;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1f + texelY;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0f + texelY;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0f + texelY;
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // Bottom Right
        GeometryBuilder.ComputeClipRect(this.X + this.Width - innerX, this.Y + this.Height - innerY, innerX, innerY, ref outerLeft, ref outerTop, ref outerRight, ref outerBottom);
        GeometryBuilder.quadVertices[0].Position.X = outerLeft;
        GeometryBuilder.quadVertices[1].Position.X = outerRight;
        GeometryBuilder.quadVertices[2].Position.X = outerLeft;
        GeometryBuilder.quadVertices[3].Position.X = outerRight;
        GeometryBuilder.quadVertices[0].Position.Y = outerTop;
        GeometryBuilder.quadVertices[1].Position.Y = outerTop;
        GeometryBuilder.quadVertices[2].Position.Y = outerBottom;
        GeometryBuilder.quadVertices[3].Position.Y = outerBottom;
        // Both U and V are reversed, mirroring the corner on both axes for the bottom-right.
        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1f + texelX;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0f + texelX;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1f + texelX;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0f + texelX;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1f + texelY;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1f + texelY;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0f + texelY;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0f + texelY;
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // The edge strips switch to the repeat texture, whose coordinates still span 0 to 1 across
        // the whole gap between corners.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
        GeometryBuilder.ActiveEffect.CommitChanges();

        #region Mid Sided
        // Central Horizontal
        if (this.Width > GameAssets.BorderCornerBOneTexture.Width * 2)
        {
            // Horizontal edges are drawn only when the width exceeds two corner widths. At or
            // below that, innerX is half the width and the corners meet: a width of 60 with a
            // 32-pixel corner gives corners at 0–30 and 30–60. The strip starts innerX from the
            // left and is Width − 2 × innerX long, so a 180-wide button with 32-pixel corners gets
            // a 116-pixel top edge.
            GeometryBuilder.ComputeClipRect(this.X + innerX, this.Y, this.Width - innerX * 2, innerY, ref outerLeft, ref outerTop, ref outerRight, ref outerBottom);
            GeometryBuilder.quadVertices[0].Position.X = outerLeft;
            GeometryBuilder.quadVertices[1].Position.X = outerRight;
            GeometryBuilder.quadVertices[2].Position.X = outerLeft;
            GeometryBuilder.quadVertices[3].Position.X = outerRight;
            GeometryBuilder.quadVertices[0].Position.Y = outerTop;
            GeometryBuilder.quadVertices[1].Position.Y = outerTop;
            GeometryBuilder.quadVertices[2].Position.Y = outerBottom;
            GeometryBuilder.quadVertices[3].Position.Y = outerBottom;
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0f + texelX;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + texelX;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + texelX;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1f + texelX;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0f + texelY;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0f + texelY;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1f + texelY;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1f + texelY;
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            // The bottom edge uses the same span on the bottom row, with V reversed so the strip
            // flips vertically like the bottom corners.
            GeometryBuilder.ComputeClipRect(this.X + innerX, this.Y + this.Height - innerY, this.Width - innerX * 2, innerY, ref outerLeft, ref outerTop, ref outerRight, ref outerBottom);
            GeometryBuilder.quadVertices[0].Position.X = outerLeft;
            GeometryBuilder.quadVertices[1].Position.X = outerRight;
            GeometryBuilder.quadVertices[2].Position.X = outerLeft;
            GeometryBuilder.quadVertices[3].Position.X = outerRight;
            GeometryBuilder.quadVertices[0].Position.Y = outerTop;
            GeometryBuilder.quadVertices[1].Position.Y = outerTop;
            GeometryBuilder.quadVertices[2].Position.Y = outerBottom;
            GeometryBuilder.quadVertices[3].Position.Y = outerBottom;
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0f + texelX;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + texelX;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + texelX;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1f + texelX;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1f + texelY;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1f + texelY;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0f + texelY;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0f + texelY;
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
        }

        // Central Vertical
        if (this.Height > GameAssets.BorderCornerBOneTexture.Height * 2)
        {
            // Vertical edges follow the same rule with heights: they are Height − 2 × innerY tall,
            // start innerY below the top, and are drawn only when Height exceeds two corner
            // heights.
            GeometryBuilder.ComputeClipRect(this.X, this.Y + innerY, innerX, this.Height - innerY * 2, ref outerLeft, ref outerTop, ref outerRight, ref outerBottom);
            GeometryBuilder.quadVertices[0].Position.X = outerLeft;
            GeometryBuilder.quadVertices[1].Position.X = outerRight;
            GeometryBuilder.quadVertices[2].Position.X = outerLeft;
            GeometryBuilder.quadVertices[3].Position.X = outerRight;
            GeometryBuilder.quadVertices[0].Position.Y = outerTop;
            GeometryBuilder.quadVertices[1].Position.Y = outerTop;
            GeometryBuilder.quadVertices[2].Position.Y = outerBottom;
            GeometryBuilder.quadVertices[3].Position.Y = outerBottom;
            // The coordinates are transposed, with V running across the strip's width and U
            // running down its height from 1 to 0, which turns the strip texture on its side for
            // the left edge.
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1f + texelX;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + texelX;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + texelX;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0f + texelX;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0f + texelY;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1f + texelY;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0f + texelY;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1f + texelY;
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            GeometryBuilder.ComputeClipRect(this.X + this.Width - innerX, this.Y + innerY, innerX, this.Height - innerY * 2, ref outerLeft, ref outerTop, ref outerRight, ref outerBottom);
            GeometryBuilder.quadVertices[0].Position.X = outerLeft;
            GeometryBuilder.quadVertices[1].Position.X = outerRight;
            GeometryBuilder.quadVertices[2].Position.X = outerLeft;
            GeometryBuilder.quadVertices[3].Position.X = outerRight;
            GeometryBuilder.quadVertices[0].Position.Y = outerTop;
            GeometryBuilder.quadVertices[1].Position.Y = outerTop;
            GeometryBuilder.quadVertices[2].Position.Y = outerBottom;
            GeometryBuilder.quadVertices[3].Position.Y = outerBottom;
            // The right edge uses the same turn with V reversed across the width, 1 at the left
            // and 0 at the right, mirroring the left edge.
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1f + texelX;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + texelX;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + texelX;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0f + texelX;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1f + texelY;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0f + texelY;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1f + texelY;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0f + texelY;
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
        }
        #endregion

        // The label binds the font texture and is laid out inset 32 pixels from each side and 16
        // from top and bottom, centered and bold, in the same tint chosen for the border.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
        GeometryBuilder.ActiveEffect.CommitChanges();

        // Label
        GuiRenderer.DrawStringLayout(this.X + 32, this.Y + 16, this.Width - 64, this.Height - 32,
            this.Label, FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, tint);
    }
    #endregion
}
