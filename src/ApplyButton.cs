/// <summary>
/// Draws an "APPLY" button that is active only while the options menu reports unsaved changes, and
/// calls that menu's Apply when the action input is pressed with the cursor over it. Update runs
/// first each frame: it finds the OptionsMenu among the visor's items, copies its Modified flag
/// into itemEvaluated, and hit-tests the cursor to set itemSelected. Draw reads both flags. It
/// draws nothing unless a change is pending; otherwise it builds a nine-slice-style border from a
/// corner texture and a repeat texture, then draws the label inside it. All quads reuse one shared
/// vertex array in GeometryBuilder, so each quad is fully rewritten before its draw call.
/// </summary>
public sealed class ApplyButton : GuiRenderer.GuiElement
{
    #region Fields

    /// <summary>
    /// True while the button is enabled and the cursor is inside its rectangle. Draw uses it to
    /// choose the highlight colour.
    /// </summary>
    bool itemSelected = false;
    /// <summary>
    /// Copy of optionsMenu.Modified, refreshed in each Update after the menu has been found. While
    /// it is false, the button neither reacts nor draws.
    /// </summary>
    bool itemEvaluated = false;

    /// <summary>
    /// Set to "APPLY" in the constructor and drawn centred by Draw.
    /// </summary>
    public IDisplayText label;

    /// <summary>
    /// baseColor keeps the constructor colour. Draw tints with Tint, and switches to highlightColor
    /// while the button is hovered.
    /// </summary>
    public Microsoft.Xna.Framework.Graphics.Color baseColor;
    public Microsoft.Xna.Framework.Graphics.Color highlightColor;

    /// <summary>
    /// Action1.Pressed on this input triggers the apply.
    /// </summary>
    public AlmeDor.ControlInput input;
    public AlmeDor.Cursors.Cursor cursor;

    /// <summary>
    /// Update searches this visor's Items for the options menu whose state the button reflects.
    /// </summary>
    public AlmeDor.UI.Visor visor;
    /// <summary>
    /// Filled lazily by Update from visor.Items. It stays null until an item whose exact type is
    /// OptionsMenu is present.
    /// </summary>
    AlmeDor.UI.OptionsMenu optionsMenu;

    /// <summary>
    /// Passed as the size argument of DrawStringLayout when the label is drawn.
    /// </summary>
    public float labelSize = 24.0f;
    public float labelHeight = 24.0f;

    public float labelAngle = 0.0f;
    public float labelScale = 1.0f;
    #endregion


    #region Constructor

    /// <summary>
    /// With an atlas icon, x and y are offsets from the atlas entry's position, and a width or
    /// height of 0 means the entry's own size. Example: entry X=100 and x=10 give X=110. With
    /// Element.None, the values are used as given, so a zero size stays zero.
    /// </summary>
    public ApplyButton(
        GuiRenderer.Element icon, 
        int x, 
        int y, 
        int width, 
        int height, 
        Microsoft.Xna.Framework.Graphics.Color color,
        AlmeDor.ControlInput controlInput,
        AlmeDor.Cursors.Cursor cursor,
        AlmeDor.UI.Visor visor)
    {
        this.ElementId = icon;
        if (this.ElementId != GuiRenderer.Element.None)
            {
            int element = (int)this.ElementId;
            
            // Offsets are added to the atlas coordinates. A caller passing screen coordinates
            // together with an icon gets them shifted by the entry's position.
            this.X = GuiRenderer.AtlasEntries[element].X() + x;
            this.Y = GuiRenderer.AtlasEntries[element].Y() + y;

            this.Width = (width == 0) ? GuiRenderer.AtlasEntries[element].W() : width;
            this.Height = (height == 0) ? GuiRenderer.AtlasEntries[element].H() : height;
        }
        else
        {
            // Without an icon there is no atlas size to fall back on, so width and height must be
            // non-zero for the button to be hit-testable or visible.
            this.X = x;
            this.Y = y;

            this.Width = width;
            this.Height = height;
        }
        
        // Tint and baseColor start equal; highlightColor is fixed to white.
        this.Tint = color;
        this.baseColor = color;
        this.highlightColor = Microsoft.Xna.Framework.Graphics.Color.White;
        
        this.label = new EncodedText("APPLY");

        this.input = controlInput;
        this.cursor = cursor;

        this.visor = visor;
    }

    #endregion


    #region Methods


    /// <summary>
    /// The lookup and the Modified read are in separate branches. On the frame the menu is first
    /// found, itemEvaluated keeps its old value (initially false), so the button can react from the
    /// following Update onward.
    /// </summary>
    public override void Update()
    {
        if (this.optionsMenu == null)
            {
            // The loop has no break, so if several items match, the last one in the list is kept.
            // GetType() equality matches only OptionsMenu itself, not subclasses.
            for (int i = 0; i < visor.Items.Count; i++)
                {
                if (visor.Items[i].GetType() == typeof(AlmeDor.UI.OptionsMenu))
                    {
                    optionsMenu = (AlmeDor.UI.OptionsMenu)visor.Items[i];
                }
            }
        }
        else
            {
            itemEvaluated = optionsMenu.Modified;
        }
        
        // The hit test is half-open on both axes: with X=100 and Width=50, cursor.X 100 through
        // 149 is inside and 150 is outside. When itemEvaluated is false, the test is skipped and
        // itemSelected is cleared.
        if ((itemEvaluated) &&
            (cursor.X >= X && cursor.X < X + Width) &&
            (cursor.Y >= Y && cursor.Y < Y + Height))
        {
            itemSelected = true;

            // Apply runs on every Update in which Pressed is true while hovering. itemEvaluated is
            // only ever true after optionsMenu has been assigned.
            if (input.Action1.Pressed)
                {
                if (optionsMenu != null)
                    {
                    optionsMenu.Apply();
                }
             }
        }
        else
        {
            itemSelected = false;
        }


    }
    #endregion


    #region Draw

    /// <summary>
    /// Render state is set in a fixed order: the diffuse texture and tint, then CommitChanges, then
    /// the draw calls. The effect only uses parameter values after they are committed, so each
    /// texture change below is followed by another commit.
    /// </summary>
    public override void Draw()
    {
        // A fully transparent tint or no pending change means no geometry and no label are drawn
        // at all.
        if ((Tint.A == 0) ||
            (!itemEvaluated))
                {
            return;
        }
        
        Microsoft.Xna.Framework.Graphics.Color color;

        // The corner texture is set here but only reaches the effect at the CommitChanges after
        // the tint is set.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);
        // IsVisible works as a one-shot flag here: a set flag makes this single draw use the
        // inverted colour and is then cleared, so the next frame returns to Tint or
        // highlightColor. Example: Tint (200,100,50,255) becomes about (55,155,205,0), which gives
        // alpha 0.
        if (IsVisible)
        {
            IsVisible = false;
            color = new Microsoft.Xna.Framework.Graphics.Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
        }
        else
            {
            // The highlight replaces the tint only while Update has marked the cursor as inside
            // the button.
            if (!itemSelected)
                {
                color = Tint;
            }
            else
                {
                color = highlightColor;
            }
        }
        
        // The same colour is passed to DrawStringLayout at the end, so the label always matches
        // the border.
        GeometryBuilder.TintParameter.SetValue(color.ToVector4());
        GeometryBuilder.ActiveEffect.CommitChanges();
        
        float left = 0;
        float top = 0;
        float right = 0;
        float bottom = 0;
        
        
        // Clamping to half the button size keeps opposite corners from overlapping. Example: a
        // 16-pixel texture on a 20-wide button gives corners 10 wide that meet in the middle.
        // Whenever Width is at most twice the texture width, the corners therefore cover the whole
        // span with no gap.
        float cornerWidth = (float)System.Math.Min((float)GameAssets.BorderCornerBOneTexture.Width, (Width * 0.5f)); //  Gets DrawQuad boundaries
        float cornerHeight = (float)System.Math.Min((float)GameAssets.BorderCornerBOneTexture.Height, (Height * 0.5f));

        // The shift is half a texel, for example 0.5/16 = 0.03125 for a 16-pixel texture. It is
        // added to every texture coordinate in the method.
        float texelOffsetX = (0.5f / GameAssets.BorderCornerBOneTexture.Width); //  Fixes seams 
        float texelOffsetY = (0.5f / GameAssets.BorderCornerBOneTexture.Height);

        // ComputeClipRect writes the quad's screen edges into left, top, right and bottom through
        // its ref parameters. Vertex 0 is top-left, 1 top-right, 2 bottom-left and 3 bottom-right,
        // which is the order the shared quadIndices draw as two triangles.
        GeometryBuilder.ComputeClipRect(X, Y, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom); //  Draws top left unchanged
        GeometryBuilder.quadVertices[0].Position.X = left; 
        GeometryBuilder.quadVertices[1].Position.X = right;
        GeometryBuilder.quadVertices[2].Position.X = left;
        GeometryBuilder.quadVertices[3].Position.X = right;
        GeometryBuilder.quadVertices[0].Position.Y = top;
        GeometryBuilder.quadVertices[1].Position.Y = top;
        GeometryBuilder.quadVertices[2].Position.Y = bottom;
        GeometryBuilder.quadVertices[3].Position.Y = bottom;
        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
        // Four vertices and two triangles are submitted from the shared arrays. Everything set on
        // quadVertices is overwritten by the next quad, so no quad may rely on values left over
        // from another.
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
        

        // The U coordinates run from 1 to 0 here, which mirrors the same corner texture
        // horizontally for the right side.
        GeometryBuilder.ComputeClipRect(X + Width - cornerWidth, Y, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom); //  Draws top right unchanged
        GeometryBuilder.quadVertices[0].Position.X = left;
        GeometryBuilder.quadVertices[1].Position.X = right;
        GeometryBuilder.quadVertices[2].Position.X = left;
        GeometryBuilder.quadVertices[3].Position.X = right;
        GeometryBuilder.quadVertices[0].Position.Y = top;
        GeometryBuilder.quadVertices[1].Position.Y = top;
        GeometryBuilder.quadVertices[2].Position.Y = bottom;
        GeometryBuilder.quadVertices[3].Position.Y = bottom;
        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + texelOffsetX; 
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + texelOffsetX;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + texelOffsetX;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + texelOffsetX;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // Flipping V (1 at the top, 0 at the bottom) mirrors the corner vertically for the
        // bottom-left.
        GeometryBuilder.ComputeClipRect(X, Y + Height - cornerHeight, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom); //  Draws bottom left unchanged
        GeometryBuilder.quadVertices[0].Position.X = left;
        GeometryBuilder.quadVertices[1].Position.X = right;
        GeometryBuilder.quadVertices[2].Position.X = left;
        GeometryBuilder.quadVertices[3].Position.X = right;
        GeometryBuilder.quadVertices[0].Position.Y = top;
        GeometryBuilder.quadVertices[1].Position.Y = top;
        GeometryBuilder.quadVertices[2].Position.Y = bottom;
        GeometryBuilder.quadVertices[3].Position.Y = bottom;
        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + texelOffsetY;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + texelOffsetY;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + texelOffsetY;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + texelOffsetY;
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
        

        // Both U and V are reversed, so the bottom-right corner is the top-left texture rotated by
        // half a turn.
        GeometryBuilder.ComputeClipRect(X + Width - cornerWidth, Y + Height - cornerHeight, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom); //  Draws bottom right unchanged
        GeometryBuilder.quadVertices[0].Position.X = left;
        GeometryBuilder.quadVertices[1].Position.X = right;
        GeometryBuilder.quadVertices[2].Position.X = left;
        GeometryBuilder.quadVertices[3].Position.X = right;
        GeometryBuilder.quadVertices[0].Position.Y = top;
        GeometryBuilder.quadVertices[1].Position.Y = top;
        GeometryBuilder.quadVertices[2].Position.Y = bottom;
        GeometryBuilder.quadVertices[3].Position.Y = bottom;
        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + texelOffsetX;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + texelOffsetX;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + texelOffsetX;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + texelOffsetX;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + texelOffsetY;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + texelOffsetY;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + texelOffsetY;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + texelOffsetY;
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);



        // The edges switch to the repeat texture and need their own commit before drawing.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
        GeometryBuilder.ActiveEffect.CommitChanges();

        // The strip is only drawn when the button is wider than two full corner textures.
        // Otherwise, as shown with cornerWidth, the corners already meet.
        if (Width > GameAssets.BorderCornerBOneTexture.Width * 2)
        {
            // The top strip spans the gap between the corners, starting at X + cornerWidth with
            // width Width - 2*cornerWidth. Example: Width 100 and corners 16 give a strip 68 wide.
            GeometryBuilder.ComputeClipRect(X + cornerWidth, Y, Width - cornerWidth * 2, cornerHeight, ref left, ref top, ref right, ref bottom);
            GeometryBuilder.quadVertices[0].Position.X = left;
            GeometryBuilder.quadVertices[1].Position.X = right;
            GeometryBuilder.quadVertices[2].Position.X = left;
            GeometryBuilder.quadVertices[3].Position.X = right;
            GeometryBuilder.quadVertices[0].Position.Y = top;
            GeometryBuilder.quadVertices[1].Position.Y = top;
            GeometryBuilder.quadVertices[2].Position.Y = bottom;
            GeometryBuilder.quadVertices[3].Position.Y = bottom;
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            // The bottom strip uses the same span with V reversed, so the texture is mirrored
            // vertically, like the bottom corners.
            GeometryBuilder.ComputeClipRect(X + cornerWidth, Y + Height - cornerHeight, Width - cornerWidth * 2, cornerHeight, ref left, ref top, ref right, ref bottom);
            GeometryBuilder.quadVertices[0].Position.X = left;
            GeometryBuilder.quadVertices[1].Position.X = right;
            GeometryBuilder.quadVertices[2].Position.X = left;
            GeometryBuilder.quadVertices[3].Position.X = right;
            GeometryBuilder.quadVertices[0].Position.Y = top;
            GeometryBuilder.quadVertices[1].Position.Y = top;
            GeometryBuilder.quadVertices[2].Position.Y = bottom;
            GeometryBuilder.quadVertices[3].Position.Y = bottom;
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + texelOffsetY;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + texelOffsetY;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + texelOffsetY;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + texelOffsetY;
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
        }

        // Vertical strips follow the same rule, using the corner texture's height.
        if (Height > GameAssets.BorderCornerBOneTexture.Height * 2)
        {
            // The texture coordinates are swapped between the axes: U runs from 1 at the top to 0
            // at the bottom, and V runs across the strip. This lays the horizontal repeat texture
            // along the vertical edge.
            GeometryBuilder.ComputeClipRect(X, Y + cornerHeight, cornerWidth, Height - cornerHeight * 2, ref left, ref top, ref right, ref bottom);
            GeometryBuilder.quadVertices[0].Position.X = left;
            GeometryBuilder.quadVertices[1].Position.X = right;
            GeometryBuilder.quadVertices[2].Position.X = left;
            GeometryBuilder.quadVertices[3].Position.X = right;
            GeometryBuilder.quadVertices[0].Position.Y = top;
            GeometryBuilder.quadVertices[1].Position.Y = top;
            GeometryBuilder.quadVertices[2].Position.Y = bottom;
            GeometryBuilder.quadVertices[3].Position.Y = bottom;
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + texelOffsetX;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + texelOffsetX;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + texelOffsetY;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + texelOffsetY;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            // The right strip reverses V compared with the left one, so the texture faces the
            // other way across the strip.
            GeometryBuilder.ComputeClipRect(X + Width - cornerWidth, Y + cornerHeight, cornerWidth, Height - cornerHeight * 2, ref left, ref top, ref right, ref bottom);
            GeometryBuilder.quadVertices[0].Position.X = left;
            GeometryBuilder.quadVertices[1].Position.X = right;
            GeometryBuilder.quadVertices[2].Position.X = left;
            GeometryBuilder.quadVertices[3].Position.X = right;
            GeometryBuilder.quadVertices[0].Position.Y = top;
            GeometryBuilder.quadVertices[1].Position.Y = top;
            GeometryBuilder.quadVertices[2].Position.Y = bottom;
            GeometryBuilder.quadVertices[3].Position.Y = bottom;
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + texelOffsetX;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + texelOffsetX;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + texelOffsetY;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + texelOffsetY;
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
        }


        // The font texture must be bound and committed before the label is laid out, because the
        // label reuses the same effect.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
        GeometryBuilder.ActiveEffect.CommitChanges();

        // The text box is inset 32 units on each side, so buttons narrower or shorter than 64 give
        // it a negative size.
        GuiRenderer.DrawStringLayout(X + 32f, Y + 32f, Width - 64f, Height - 64f, label, labelSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Regular, color);
    }

    #endregion
}
