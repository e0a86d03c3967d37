/*
 * Draws a bordered, clickable activation button and, when it is clicked, checks the key typed into
 * a RegistrationScreen against a value derived through KeyCipher. Update does the hit test and the
 * check, and stores the outcome in showResult, keyAccepted and KeyCipher's static fields. Draw
 * reads that state each frame to choose a tint and a result message. The border has four corners
 * drawn from one texture and up to four edge strips drawn from a repeating texture, each drawn as
 * a single quad by DrawBorderPiece through GeometryBuilder's shared vertex buffer.
 */
using System;
using AlmeDor;
using AlmeDor.Cursors;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Update dereferences Cursor, Input and the RegistrationScreen passed to the constructor without
/// null checks, so all three must be supplied.
/// </summary>
public sealed class ActivationScreen : GuiRenderer.GuiElement
{
    /// <summary>
    /// Each UV table is indexed by quad vertex: 0 top-left, 1 top-right, 2 bottom-left, 3
    /// bottom-right, matching the positions DrawBorderPiece assigns. MirroredU and BottomV flip the
    /// corner texture, so one texture serves all four corners.
    /// </summary>
    private static readonly float[] CornerU = { 0f, 1f, 0f, 1f };
    private static readonly float[] MirroredU = { 1f, 0f, 1f, 0f };
    private static readonly float[] TopV = { 0f, 0f, 1f, 1f };
    private static readonly float[] BottomV = { 1f, 1f, 0f, 0f };
    /// <summary>
    /// On the vertical sides u runs down the quad and v runs across it, which turns the strip
    /// texture a quarter turn; RightSideV reverses v so the right side mirrors the left.
    /// </summary>
    private static readonly float[] SideU = { 1f, 1f, 0f, 0f };
    private static readonly float[] LeftSideV = { 0f, 1f, 0f, 1f };
    private static readonly float[] RightSideV = { 1f, 0f, 1f, 0f };

    /// <summary>
    /// Set by the last Update's hit test; Draw uses it to choose HoverColor.
    /// </summary>
    private bool isHovered;
    public IDisplayText ActivateLabel;
    public IDisplayText ValidLabel;
    public IDisplayText InvalidLabel;
    public Color BaseColor;
    public Color HoverColor;
    public ControlInput Input;
    public Cursor Cursor;
    private RegistrationScreen registrationScreen;
    /// <summary>
    /// showResult stays false until the first click and then stays true; keyAccepted holds the
    /// outcome of the most recent check.
    /// </summary>
    private bool showResult;
    private bool keyAccepted;
    /// <summary>
    /// Applies only to the button label; the result message uses a fixed size of 28.
    /// </summary>
    public float FontSize = 24f;
    public float LineHeight = 24f;
    public float Rotation = 0f;
    public float Scale = 1f;

    public ActivationScreen(GuiRenderer.Element element, int x, int y, int width, int height, Color color, ControlInput input, Cursor cursor, RegistrationScreen registration)
    {
        ElementId = element;
        // With an atlas element, x and y are offsets from the atlas entry, and a width or height
        // of 0 means the entry's own size. For example, an entry at (100, 50) sized 200x40 with
        // x=10, y=5 and width=0 gives X=110, Y=55, Width=200.
        if (ElementId != GuiRenderer.Element.None)
        {
            int index = (int)ElementId;
            X = GuiRenderer.AtlasEntries[index].X() + x;
            Y = GuiRenderer.AtlasEntries[index].Y() + y;
            Width = width == 0 ? GuiRenderer.AtlasEntries[index].W() : width;
            Height = height == 0 ? GuiRenderer.AtlasEntries[index].H() : height;
        }
        else
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
        // Draw reads Tint, not BaseColor, so changing BaseColor afterwards does not change the
        // drawn color.
        Tint = color;
        BaseColor = color;
        HoverColor = Color.White;
        ActivateLabel = new EncodedText("ACTIVATE");
        ValidLabel = new EncodedText("Key appears to be valid.");
        InvalidLabel = new EncodedText("Key is invalid!");
        Input = input;
        Cursor = cursor;
        registrationScreen = registration;
    }

    public override void Update()
    {
        // Half-open test: a cursor exactly at X + Width or Y + Height counts as outside.
        if (Cursor.X >= X && Cursor.X < X + Width && Cursor.Y >= Y && Cursor.Y < Y + Height)
        {
            isHovered = true;
            if (Input.Action1.Pressed)
            {
                string Key_Pre = registrationScreen.FirstNameField.Text;
                string Key_Suf = registrationScreen.LastNameField.Text;
                string Son1 = registrationScreen.EmailField.Text;
                // Chk_Key is a Base64 string, and the typed key is compared with "==" appended, so
                // the user enters it without those two trailing padding characters.
                string Chk1 = registrationScreen.KeyField.Text + "==";
                // The name and email fields are lowercased first, so letter case in them never
                // changes the expected key. Chk_2 feeds Chk_Key through a second derivation with
                // the value from HardwareInfo.GetGpuId as salt.
                string Chk_Key = KeyCipher.EncryptText("br_key", Key_Pre.ToLower() + Key_Suf.ToLower(), Son1.ToLower(), "MD5", 2, KeyCipher.primaryIv, 256);
                string Chk_2 = KeyCipher.EncryptText("br_finalkey", Chk_Key, HardwareInfo.GetGpuId(), "SHA1", 2, KeyCipher.secondaryIv, 256);
                // Exact ordinal comparison: any difference, even in case, takes the invalid
                // branch.
                if (Chk_Key == Chk1)
                {
                    // Runs on every successful click, not only the first, and stores the
                    // hardware-dependent Chk_2 alongside the four other strings.
                    FileUtil.WriteStringData(BlockadeGame.CurrentDirectory + @"\Content\textures\Thumbs.db", Key_Pre, Key_Suf, Son1, Chk_Key, Chk_2);
                    showResult = true;
                    keyAccepted = true;
                    KeyCipher.isKeyValid = true;
                    KeyCipher.firstKeyPart = Key_Pre;
                    KeyCipher.secondKeyPart = Key_Suf;
                    KeyCipher.thirdKeyPart = Son1;
                    KeyCipher.derivedKey = Chk_Key;
                    // Both branches rebuild the title from the version numbers; the failure branch
                    // appends a suffix to the same text.
                    BlockadeGame.Instance.Window.Title = "AlmeDor R" + BlockadeGame.VersionMajor.ToString() + "W" + BlockadeGame.VersionMinor.ToString();
                }
                else
                {
                    showResult = true;
                    keyAccepted = false;
                    // Only isKeyValid is cleared on failure; the key parts and derivedKey keep
                    // whatever they held before.
                    KeyCipher.isKeyValid = false;
                    BlockadeGame.Instance.Window.Title = "AlmeDor R" + BlockadeGame.VersionMajor.ToString() + "W" + BlockadeGame.VersionMinor.ToString() + " Lite";
                }
            }
        }
        else
        {
            isHovered = false;
        }
    }

    public override void Draw()
    {
        // A fully transparent Tint skips everything, including the result message.
        if (Tint.A == 0)
            return;

        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);
        Color color;
        // IsVisible acts as a one-frame flag: this Draw uses the inverted tint and then clears it.
        // Each channel becomes 1 - c/255, so R=200 gives about 0.216.
        if (IsVisible)
        {
            IsVisible = false;
            color = new Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
        }
        else if (isHovered)
        {
            color = HoverColor;
        }
        else
        {
            color = Tint;
        }
        // The tint must be committed before the corner quads; the edge strips and the label reuse
        // it without setting it again.
        GeometryBuilder.TintParameter.SetValue(color.ToVector4());
        GeometryBuilder.ActiveEffect.CommitChanges();

        // Scratch outputs that ComputeClipRect refills inside every DrawBorderPiece call.
        float left = 0f;
        float right = 0f;
        float top = 0f;
        float bottom = 0f;
        // Corners are clamped to half the element so opposite corners never overlap; with a
        // 32-pixel corner texture and Width 40, cornerWidth is 20.
        float cornerWidth = Math.Min((float)GameAssets.BorderCornerBOneTexture.Width, Width * 0.5f);
        float cornerHeight = Math.Min((float)GameAssets.BorderCornerBOneTexture.Height, Height * 0.5f);
        // A half-texel offset is added to every coordinate; for a 32-pixel texture that is 0.5/32
        // = 0.015625.
        float texelU = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
        float texelV = 0.5f / GameAssets.BorderCornerBOneTexture.Height;

        DrawBorderPiece(X, Y, cornerWidth, cornerHeight, CornerU, TopV, texelU, texelV, ref left, ref top, ref right, ref bottom);
        DrawBorderPiece(X + Width - cornerWidth, Y, cornerWidth, cornerHeight, MirroredU, TopV, texelU, texelV, ref left, ref top, ref right, ref bottom);
        DrawBorderPiece(X, Y + Height - cornerHeight, cornerWidth, cornerHeight, CornerU, BottomV, texelU, texelV, ref left, ref top, ref right, ref bottom);
        DrawBorderPiece(X + Width - cornerWidth, Y + Height - cornerHeight, cornerWidth, cornerHeight, MirroredU, BottomV, texelU, texelV, ref left, ref top, ref right, ref bottom);

        // Changing the texture needs another CommitChanges before the next draw call, otherwise
        // the strips would still sample the corner texture.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
        GeometryBuilder.ActiveEffect.CommitChanges();
        // When the element is at most twice the texture size, the clamped corners already meet, so
        // no strip is needed.
        if (Width > GameAssets.BorderCornerBOneTexture.Width * 2)
        {
            DrawBorderPiece(X + cornerWidth, Y, Width - cornerWidth * 2f, cornerHeight, CornerU, TopV, texelU, texelV, ref left, ref top, ref right, ref bottom);
            DrawBorderPiece(X + cornerWidth, Y + Height - cornerHeight, Width - cornerWidth * 2f, cornerHeight, CornerU, BottomV, texelU, texelV, ref left, ref top, ref right, ref bottom);
        }
        if (Height > GameAssets.BorderCornerBOneTexture.Height * 2)
        {
            DrawBorderPiece(X, Y + cornerHeight, cornerWidth, Height - cornerHeight * 2f, SideU, LeftSideV, texelU, texelV, ref left, ref top, ref right, ref bottom);
            DrawBorderPiece(X + Width - cornerWidth, Y + cornerHeight, cornerWidth, Height - cornerHeight * 2f, SideU, RightSideV, texelU, texelV, ref left, ref top, ref right, ref bottom);
        }

        // The label sits inside a 32-pixel margin and uses the border's color, so it flashes and
        // highlights together with the border.
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
        GeometryBuilder.ActiveEffect.CommitChanges();
        GuiRenderer.DrawStringLayout(X + 32f, Y + 32f, Width - 64f, Height - 64f, ActivateLabel, FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, color);
        if (showResult)
        {
            // The message uses fixed screen coordinates (a 1280-wide band from y=500), independent
            // of where the element sits.
            if (keyAccepted)
                GuiRenderer.DrawStringLayout(0f, 500f, 1280f, 120f, ValidLabel, 28f, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, Color.LimeGreen);
            else
                GuiRenderer.DrawStringLayout(0f, 500f, 1280f, 120f, InvalidLabel, 28f, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, Color.Red);
        }
    }

    /// <summary>
    /// Draws one quad into the given rectangle with whatever texture and tint are currently
    /// committed on GeometryBuilder.ActiveEffect. u and v each need at least four entries.
    /// </summary>
    private static void DrawBorderPiece(float x, float y, float width, float height, float[] u, float[] v, float texelU, float texelV, ref float left, ref float top, ref float right, ref float bottom)
    {
        GeometryBuilder.ComputeClipRect(x, y, width, height, ref left, ref top, ref right, ref bottom);
        // quadVertices is a shared buffer that every call overwrites and the draw below consumes
        // immediately.
        GeometryBuilder.quadVertices[0].Position.X = left;
        GeometryBuilder.quadVertices[1].Position.X = right;
        GeometryBuilder.quadVertices[2].Position.X = left;
        GeometryBuilder.quadVertices[3].Position.X = right;
        GeometryBuilder.quadVertices[0].Position.Y = top;
        GeometryBuilder.quadVertices[1].Position.Y = top;
        GeometryBuilder.quadVertices[2].Position.Y = bottom;
        GeometryBuilder.quadVertices[3].Position.Y = bottom;
        for (int n = 0; n < 4; n++)
        {
            GeometryBuilder.quadVertices[n].TextureCoordinate.X = u[n] + texelU;
            GeometryBuilder.quadVertices[n].TextureCoordinate.Y = v[n] + texelV;
        }
        // Four vertices and two triangles from quadIndices make up the quad.
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
    }
}
