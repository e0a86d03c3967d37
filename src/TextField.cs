/*
 * Implements a single-line text box in the GUI. Update sets focus from pointer clicks and edits
 * Text from the shared input event queue; Draw paints a tinted border and then the text. Focus is
 * the IsEnabled flag: a click inside the box sets it and also makes this field the navigator's
 * current tab index, and a click outside clears it. Text and the EncodedText in Layout are rebuilt
 * together on every edit, because Draw renders only Layout. The fields unicode_last and key_pause
 * carry state between updates so that a held key is not repeated and backspace repeats slowly.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using AlmeDor;
using AlmeDor.Cursors;
using AlmeDor.UI;

public sealed class TextField : GuiRenderer.GuiElement
{
    /// <summary>
    /// Set on each Update from the pointer hit test and read by Draw to pick the hover colours.
    /// </summary>
    private bool mouse_inside;

    /// <summary>
    /// The symbol handled last. A new symbol equal to it is ignored, and it resets to 0 on any
    /// update whose queue is empty, which lets the same key be typed again.
    /// </summary>
    private int unicode_last;
    /// <summary>
    /// Countdown in updates, decremented once per Update; a repeated backspace is accepted only
    /// when this reaches 0.
    /// </summary>
    private int key_pause = 0;

    /// <summary>
    /// Draw renders this, not Text, so any code that assigns Text directly must also rebuild
    /// Layout, or the box keeps showing the old string.
    /// </summary>
    public IDisplayText Layout;
    /// <summary>
    /// Update reads Text.Length, so Text must not be null once the field receives input.
    /// </summary>
    public string Text;

    /// <summary>
    /// Caps both typed characters and pasted text; int.MaxValue sets no practical limit.
    /// </summary>
    public int MaxLength = int.MaxValue;

    public float FontSize = 24;

    public float DefaultHeight = 24;

    public float TextScale = 1;

    public float Spacing = 0;

    /// <summary>
    /// Applied on both the left and the right of the text; PaddingY only reduces the height passed
    /// to the text layout.
    /// </summary>
    public float PaddingX = 16;

    public float PaddingY = 6;

    /// <summary>
    /// Text colours, plus background colours for hover and focus; the unfocused background uses
    /// Tint instead.
    /// </summary>
    private Color color_text_normal;
    private Color color_background_mouse_over;
    private Color color_background_focus;
    private Color color_text_mouse_over;
    private Color color_text_focus;

    /// <summary>
    /// Supplies the X, Y position that each Update tests against the box.
    /// </summary>
    public Cursor Pointer;

    /// <summary>
    /// Holds the tab order: the constructor takes a slot from TabIndex_Free, and Tab or Enter calls
    /// Tab_Next.
    /// </summary>
    public Visor Navigator;
    public Player Owner;

    /// <summary>
    /// With an atlas element, x and y are offsets from that entry's position, and a zero width or
    /// height takes the entry's size; with Element.None all four values are absolute.
    /// </summary>
    public TextField(GuiRenderer.Element type, int x, int y, int width, int height, string text, Cursor pointer, Visor navigator, Player owner)
    {
        ElementId = type;

        if (ElementId != GuiRenderer.Element.None)
        {
            int index = ((int)ElementId);
            X = GuiRenderer.AtlasEntries[index].X() + x;
            Y = GuiRenderer.AtlasEntries[index].Y() + y;
            // Example: width 0 with an entry 200 wide gives Width 200, while width 150 keeps 150.
            Width = (width == 0) ? GuiRenderer.AtlasEntries[index].W() : width;
            Height = (height == 0) ? GuiRenderer.AtlasEntries[index].H() : height;
        }
        else
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        Navigator = navigator;
        Pointer = pointer;
        Owner = owner;

        // Each new field takes the next free tab index, so fields built in order from a free index
        // of 0 get ZOrder 0, 1, 2 and so on.
        ZOrder = Navigator.TabIndex_Free;
        Navigator.TabIndex_Free++;

        // Tint is the unfocused background colour; an alpha of 0 makes Draw skip the whole
        // element.
        Tint = GeometryBuilder.AccentColor;
        color_background_mouse_over = Color.White;
        color_background_focus = Color.LightBlue;
        Text = text;
        Layout = new EncodedText(Text);
        color_text_normal = Color.Yellow;
        color_text_mouse_over = Color.White;
        color_text_focus = Color.LightGoldenrodYellow;
    }

    /// <summary>
    /// Handles focus first, then the backspace timer, then text input, so a click that focuses the
    /// field also lets that same update's queued keys be typed.
    /// </summary>
    public override void Update()
    {
        // Half-open test: a pointer exactly at X + Width or Y + Height counts as outside.
        if (Pointer.X >= X && Pointer.X < X + Width &&
            Pointer.Y >= Y && Pointer.Y < Y + Height)
        {
            mouse_inside = true;

            // Pressed is read here, so one click inside focuses the field and moves the
            // navigator's current index to it.
            if (Owner.Controls.Action1.Pressed)
            {
                Navigator.TabIndex_Current = ZOrder;
                IsEnabled = true;
            }
        }
        else
        {
            mouse_inside = false;

            // A click anywhere outside drops focus, even if no other field takes it.
            if (Owner.Controls.Action1.Pressed)
            {
                IsEnabled = false;
            }
        }

        // Decremented before input is handled, so a pause of 5 set in this update allows the next
        // backspace repeat five updates later.
        if (key_pause > 0)
            key_pause--;

        if (IsEnabled)
        {
            // An empty queue ends the update and clears unicode_last, so the next press of the
            // same key counts as new.
            if (InputManager.Bindings.GetEventQueue().GetCount() == 0)
            {
                unicode_last = 0;
                return;
            }

            // GetCount is re-read on each pass, and every queued event is handled in order within
            // one update.
            for (int i = 0; i < InputManager.Bindings.GetEventQueue().GetCount(); i++)
            {
                CharEntry key = InputManager.Bindings.GetEventQueue().Items[i];

                int unicode = key.Symbol;

                #region Key Handling

                //Check for special characters
                if (unicode >= 160 && unicode <= 165)
                {
                    // Symbols 160 to 165 are skipped entirely and leave unicode_last unchanged.
                    continue;
                }

                // With Control, V replaces the whole text with the clipboard rather than
                // inserting, cut to MaxLength.
                if (key.Modifiers == KeyModifiers.LeftButtonControl || key.Modifiers == KeyModifiers.RightButtonControl)
                {
                    // Modifiers must equal one Control value exactly, so any other combination
                    // falls through to the typing branch. Only uppercase 'V' and 'C' are matched,
                    // and no Control key changes unicode_last.
                    if (key.Symbol == 'V')
                    {
                        // The Windows Forms clipboard requires the calling thread to be a
                        // single-threaded apartment.
                        string clipboard = System.Windows.Forms.Clipboard.GetText();
                        // Example: with MaxLength 8, pasting a 12-character string keeps its first
                        // 8 characters.
                        if (clipboard.Length > MaxLength)
                            clipboard = clipboard.Substring(0, MaxLength);
                        Layout = new EncodedText(clipboard);
                        Text = clipboard;
                    }
                    // Copying leaves Text unchanged and is skipped when Text is empty.
                    if (key.Symbol == 'C' && Text.Length > 0)
                    {
                        System.Windows.Forms.Clipboard.SetText(Text);
                    }
                }
                else
                {
                    // Symbol 0 is ignored and does not update unicode_last.
                    if (unicode != 0)
                    {
                        // Symbol 8 is backspace.
                        if (key.Symbol == 8)
                        {
                            // A held backspace repeats: a delete sets key_pause to 5, the next
                            // four updates find it above 0 and skip, and the fifth finds it at 0
                            // and deletes again.
                            if (unicode != unicode_last || key_pause == 0)
                            {
                                // An empty Text ignores backspace and leaves key_pause unchanged.
                                if (Text.Length > 0)
                                {
                                    Text = Text.Substring(0, Text.Length - 1);
                                    Layout = new EncodedText(Text);

                                    key_pause = 5;
                                }
                            }
                            unicode_last = unicode;
                        }
                        else
                        {
                            // A symbol equal to the previous one is dropped, so typing the same
                            // letter twice needs an update with an empty queue in between. Once
                            // Text reaches MaxLength, Tab and Enter are ignored too, because they
                            // sit inside this check.
                            if (unicode != unicode_last && Text.Length < MaxLength)
                            {
                                // Tab, carriage return and line feed move focus to the next field
                                // instead of being added to Text.
                                if (key.Symbol == '\t' || key.Symbol == '\r' || key.Symbol == '\n')
                                {
                                    Navigator.Tab_Next();
                                }
                                else
                                {
                                    // Appends at the end of Text; no caret position is kept, so
                                    // all editing happens at the end.
                                    Text += key.Symbol;
                                }

                                // Rebuilt even after Tab or Enter, where Text did not change.
                                Layout = new EncodedText(Text);

                                // key_pause is tested only for backspace, and a backspace right
                                // after a character still passes, because its symbol differs from
                                // unicode_last.
                                key_pause = 10;
                            }
                            unicode_last = unicode;
                        }
                    }
                }

                #endregion
            }
        }
    }

    /// <summary>
    /// Draws in three layers: four corner quads, then the edge bars, then the text, all tinted with
    /// the background colour chosen first.
    /// </summary>
    public override void Draw()
    {
        // A fully transparent Tint hides the whole element, text included.
        if (Tint.A == 0)
            return;

        float tx = 0, ty = 0, tx2 = 0, ty2 = 0;

        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);

        Color color_texture;

        // IsVisible works as a one-draw flag: when set, this draw clears it and uses the inverse
        // of Tint, and the next draw falls back to the hover and focus colours.
        if (IsVisible)
        {
            // With an opaque Tint the inverse has alpha 0; for example, (255, 128, 0, 255) becomes
            // roughly (0, 0.5, 1, 0).
            IsVisible = false;
            // Inverts each channel of Tint in the 0 to 1 range, alpha included.
            color_texture = new Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
        }
        else
        {
            // Hover outranks focus: a focused field under the pointer shows the hover colour.
            if (mouse_inside)
            {
                color_texture = color_background_mouse_over;
            }
            else
            {
                if (IsEnabled)
                {
                    color_texture = color_background_focus;
                }
                else
                {
                    color_texture = Tint;
                }
            }
        }

        GeometryBuilder.TintParameter.SetValue(color_texture.ToVector4());
        GeometryBuilder.ActiveEffect.CommitChanges();

        // Half a texel in texture-coordinate units, added to every U and V below; a 16-pixel-wide
        // corner texture gives 0.03125.
        float tx_ratio = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
        float ty_ratio = 0.5f / GameAssets.BorderCornerBOneTexture.Height;

        // Corner size is the texture size, capped at half the element, so the two corners never
        // overlap: a 16-pixel texture on a 20-wide field gives 10-pixel corners.
        float x_width = Math.Min(GameAssets.BorderCornerBOneTexture.Width, this.Width * 0.5f);
        float y_width = Math.Min(GameAssets.BorderCornerBOneTexture.Height, this.Height * 0.5f);

        // Top-left corner, with the texture unflipped.
        GeometryBuilder.ComputeClipRect(X, Y, x_width, y_width, ref tx, ref ty, ref tx2, ref ty2);

        GeometryBuilder.quadVertices[0].Position.X = tx;   //0,0
        GeometryBuilder.quadVertices[1].Position.X = tx2;  //1,0
        GeometryBuilder.quadVertices[2].Position.X = tx;   //0,1
        GeometryBuilder.quadVertices[3].Position.X = tx2;  //1,1
        GeometryBuilder.quadVertices[0].Position.Y = ty;   //0,0
        GeometryBuilder.quadVertices[1].Position.Y = ty;   //1,0
        GeometryBuilder.quadVertices[2].Position.Y = ty2;  //0,1
        GeometryBuilder.quadVertices[3].Position.Y = ty2;  //1,1

        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0f + tx_ratio;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + tx_ratio;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + tx_ratio;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1f + tx_ratio;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0f + ty_ratio;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0f + ty_ratio;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1f + ty_ratio;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1f + ty_ratio;

        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // Top-right corner: U runs from 1 to 0, which mirrors the corner image horizontally.
        GeometryBuilder.ComputeClipRect(X + Width - x_width, Y, x_width, y_width, ref tx, ref ty, ref tx2, ref ty2);

        GeometryBuilder.quadVertices[0].Position.X = tx;   //0,0
        GeometryBuilder.quadVertices[1].Position.X = tx2;  //1,0
        GeometryBuilder.quadVertices[2].Position.X = tx;   //0,1
        GeometryBuilder.quadVertices[3].Position.X = tx2;  //1,1
        GeometryBuilder.quadVertices[0].Position.Y = ty;   //0,0
        GeometryBuilder.quadVertices[1].Position.Y = ty;   //1,0
        GeometryBuilder.quadVertices[2].Position.Y = ty2;  //0,1
        GeometryBuilder.quadVertices[3].Position.Y = ty2;  //1,1

        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1f + tx_ratio;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0f + tx_ratio;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1f + tx_ratio;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0f + tx_ratio;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0f + ty_ratio;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0f + ty_ratio;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1f + ty_ratio;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1f + ty_ratio;

        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // Bottom-left corner: V runs from 1 to 0, which mirrors the image vertically.
        GeometryBuilder.ComputeClipRect(X, Y + Height - y_width, x_width, y_width, ref tx, ref ty, ref tx2, ref ty2);

        GeometryBuilder.quadVertices[0].Position.X = tx;   //0,0
        GeometryBuilder.quadVertices[1].Position.X = tx2;  //1,0
        GeometryBuilder.quadVertices[2].Position.X = tx;   //0,1
        GeometryBuilder.quadVertices[3].Position.X = tx2;  //1,1
        GeometryBuilder.quadVertices[0].Position.Y = ty;   //0,0
        GeometryBuilder.quadVertices[1].Position.Y = ty;   //1,0
        GeometryBuilder.quadVertices[2].Position.Y = ty2;  //0,1
        GeometryBuilder.quadVertices[3].Position.Y = ty2;  //1,1

        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0f + tx_ratio;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + tx_ratio;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + tx_ratio;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1f + tx_ratio;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1f + ty_ratio;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1f + ty_ratio;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0f + ty_ratio;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0f + ty_ratio;

        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // Bottom-right corner, mirrored on both axes.
        GeometryBuilder.ComputeClipRect(X + Width - x_width, Y + Height - y_width, x_width, y_width, ref tx, ref ty, ref tx2, ref ty2);

        GeometryBuilder.quadVertices[0].Position.X = tx;   //0,0
        GeometryBuilder.quadVertices[1].Position.X = tx2;  //1,0
        GeometryBuilder.quadVertices[2].Position.X = tx;   //0,1
        GeometryBuilder.quadVertices[3].Position.X = tx2;  //1,1
        GeometryBuilder.quadVertices[0].Position.Y = ty;   //0,0
        GeometryBuilder.quadVertices[1].Position.Y = ty;   //1,0
        GeometryBuilder.quadVertices[2].Position.Y = ty2;  //0,1
        GeometryBuilder.quadVertices[3].Position.Y = ty2;  //1,1

        GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1f + tx_ratio;
        GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0f + tx_ratio;
        GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1f + tx_ratio;
        GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0f + tx_ratio;
        GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1f + ty_ratio;
        GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1f + ty_ratio;
        GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0f + ty_ratio;
        GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0f + ty_ratio;

        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        // The bars keep the background tint committed above; only the texture changes here, so
        // CommitChanges is needed again.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
        GeometryBuilder.ActiveEffect.CommitChanges();

        #region Bar Drawing

        // The corners already meet when Width is at most twice the texture width, so the bars fill
        // only a real gap: a 16-pixel texture with Width 40 leaves top and bottom bars 40 - 32 = 8
        // wide.
        if (Width > GameAssets.BorderCornerBOneTexture.Width * 2)
        {
            GeometryBuilder.ComputeClipRect(X + x_width, Y, Width - (x_width * 2), y_width, ref tx, ref ty, ref tx2, ref ty2);

            GeometryBuilder.quadVertices[0].Position.X = tx;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = tx2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = tx;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = tx2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = ty;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = ty;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = ty2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = ty2;  //1,1

            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0f + tx_ratio;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + tx_ratio;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + tx_ratio;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1f + tx_ratio;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0f + ty_ratio;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0f + ty_ratio;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1f + ty_ratio;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1f + ty_ratio;

            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            // Bottom bar: V is flipped to match the bottom corners.
            GeometryBuilder.ComputeClipRect(X + x_width, Y + Height - y_width, Width - (x_width * 2), y_width, ref tx, ref ty, ref tx2, ref ty2);

            GeometryBuilder.quadVertices[0].Position.X = tx;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = tx2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = tx;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = tx2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = ty;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = ty;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = ty2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = ty2;  //1,1

            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0f + tx_ratio;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + tx_ratio;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + tx_ratio;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1f + tx_ratio;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1f + ty_ratio;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1f + ty_ratio;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0f + ty_ratio;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0f + ty_ratio;

            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        }

        // Same rule applied vertically, measured against the texture height.
        if (Height > GameAssets.BorderCornerBOneTexture.Height * 2)
        {
            GeometryBuilder.ComputeClipRect(X, Y + y_width, x_width, Height - (y_width * 2), ref tx, ref ty, ref tx2, ref ty2);

            GeometryBuilder.quadVertices[0].Position.X = tx;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = tx2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = tx;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = tx2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = ty;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = ty;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = ty2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = ty2;  //1,1

            // Left bar: U runs from 1 at the top to 0 at the bottom and V from 0 at the left to 1
            // at the right, so the texture's U axis, which follows the length of the top and
            // bottom bars, follows this vertical edge.
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1f + tx_ratio;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + tx_ratio;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + tx_ratio;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0f + tx_ratio;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0f + ty_ratio;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1f + ty_ratio;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0f + ty_ratio;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1f + ty_ratio;

            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

            GeometryBuilder.ComputeClipRect(X + Width - x_width, Y + y_width, x_width, Height - (y_width * 2), ref tx, ref ty, ref tx2, ref ty2);

            GeometryBuilder.quadVertices[0].Position.X = tx;   //0,0
            GeometryBuilder.quadVertices[1].Position.X = tx2;  //1,0
            GeometryBuilder.quadVertices[2].Position.X = tx;   //0,1
            GeometryBuilder.quadVertices[3].Position.X = tx2;  //1,1
            GeometryBuilder.quadVertices[0].Position.Y = ty;   //0,0
            GeometryBuilder.quadVertices[1].Position.Y = ty;   //1,0
            GeometryBuilder.quadVertices[2].Position.Y = ty2;  //0,1
            GeometryBuilder.quadVertices[3].Position.Y = ty2;  //1,1

            // Right bar: same as the left bar but with V reversed, so it mirrors the left bar
            // across the box.
            GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1f + tx_ratio;
            GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1f + tx_ratio;
            GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0f + tx_ratio;
            GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0f + tx_ratio;
            GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1f + ty_ratio;
            GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0f + ty_ratio;
            GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1f + ty_ratio;
            GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0f + ty_ratio;

            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

        }

        #endregion

        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);

        Color color_text;

        // Text colours follow the same order as the background: hover first, then focus, then
        // normal.
        if (mouse_inside)
        {
            color_text = color_text_mouse_over;
        }
        else
        {
            if (IsEnabled)
            {
                color_text = color_text_focus;
            }
            else
            {
                color_text = color_text_normal;
            }
        }

        // The text starts PaddingX in from the left and 8 above the vertical middle, so Y 100 with
        // Height 40 places it at y 112; the layout width is Width minus both paddings, for example
        // 200 - 32 = 168.
        GuiRenderer.DrawStringLayout(X + PaddingX, Y + Height / 2f - 8f, Width - PaddingX * 2f, Height - PaddingY * 2f, Layout, FontSize, GuiRenderer.HorizontalAlignment.Left, GuiRenderer.FontStyle.Normal, color_text);
    }

}
