/*
 * Holds the shared GUI state and the routines that put it on screen with XNA. Image and animated
 * elements take their rectangles from the AtlasEntries table, which InitAtlasEntries must fill
 * first, while the neon-box helpers append ready-made groups of GUI_Image pieces to the static
 * OverlayImages and BorderImages lists. The draw helpers set tint and texture on GeometryBuilder's
 * active effect, commit them, and then issue quads. Nine-slice frames and plain textured quads go
 * out one quad per draw call through DrawQuad. Text is laid out a line at a time in the shared
 * lineGlyphs buffer and batched into GeometryBuilder's particle vertex pool, with a flush every
 * 1400 glyph quads and once at the end.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public static partial class GuiRenderer
{

    /// <summary>
    /// Element positions, indexed by element id
    /// </summary>
    public static AtlasEntry[] AtlasEntries;

    /// <summary>
    /// Static list shared by all callers; CreateNeonBox_Overlay and
    /// CreateNeonBox_Overlay_NoHorizontalBorder append here, so each call adds a new set of pieces
    /// rather than replacing earlier ones.
    /// </summary>
    public static List<GUI_Image> OverlayImages = new List<GUI_Image>();

    /// <summary>
    /// Receives the pieces from CreateNeonBox and CreateNeonBox_Overlay_WithCautionBorder, again
    /// appended on each call.
    /// </summary>
    public static List<GUI_Image> BorderImages = new List<GUI_Image>();

    public static List<Panel> Panels = new List<Panel>();

    /// <summary>
    /// Reusable queue of glyphs waiting to be drawn on the current text line; DrawStringLayout and
    /// DrawGlyphRun share it, so text layout must not run on two threads at once or re-enter
    /// itself. It is left empty after each layout call.
    /// </summary>
    private static List<TextGlyph> lineGlyphs = new List<TextGlyph>();

    /// <summary>
    /// Line height in glyph-atlas units; DrawStringLayout multiplies it by its computed factor, so
    /// with a factor of 0.5 each line is 18 units tall.
    /// </summary>
    private static float lineSpacing = 36f;

    /// <summary>
    /// Text byte values DrawStringLayout treats specially: the newline code ends the line, the
    /// end-of-text code stops layout and is also used as the next byte after the last one, and the
    /// space code marks where a word can wrap.
    /// </summary>
    private const byte NewLineCode = 242;
    private const byte EndOfTextCode = 243;
    private const byte SpaceCode = 245;
    /// <summary>
    /// Quads per vertex batch: DrawGlyphRun draws and restarts the batch when this many glyphs are
    /// queued, so ParticleVertexPool is written at indices up to 5599 and each full batch draws
    /// 2800 triangles.
    /// </summary>
    private const int GlyphBatchSize = 1400;

    /// <summary>
    /// Ids that index AtlasEntries through their integer value: TELMETO is 0, TELMETO_Credits 1,
    /// ControlDeck 2 and None 3, while InitAtlasEntries creates entries only for 0 to 2.
    /// </summary>
    public enum Element
    {

        TELMETO, TELMETO_Credits, ControlDeck,

        None

    }


    /// <summary>
    /// Used by GetAlignmentOffset to place each text line inside the layout width.
    /// </summary>
    public enum HorizontalAlignment
    {

        Left, Center, Right

    }


    /// <summary>
    /// Style a caller asks DrawStringLayout for; the layout draws every style the same way.
    /// </summary>
    public enum FontStyle
    {

        Regular, Bold, Normal, Default, Centered, Monospaced

    }


    /// <summary>
    /// GuiElement describes the basic prototype of GUI element
    /// </summary>
    public abstract class GuiElement
    {

        /// <summary>
        /// Properties, so that the UI property browser's grid shows and edits them.
        /// </summary>
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>
        /// Children and Parent are plain fields with no setup here; Children starts null.
        /// </summary>
        public List<GuiElement> Children;
        public GuiElement Parent;

        public Element ElementId;
        /// <summary>
        /// These flags start false and Tint starts as an all-zero color until a subclass or caller
        /// sets them.
        /// </summary>
        public bool IsVisible, IsEnabled, IsHighlighted;

        public Color Tint;

        /// <summary>
        /// Each subclass supplies its own per-frame Update and Draw; GUI_Image leaves both empty.
        /// </summary>
        public abstract void Update();

        public abstract void Draw();

        /// <summary>
        /// Actions run by UpdateComponents in list order, so position in this list decides which
        /// blocking action holds back which others.
        /// </summary>
        public List<OverlayBase> Components = new List<OverlayBase>();

        public int ZOrder = -1;

        /// <summary>
        /// Runs the element's actions once per frame, in the order they were added, unless
        /// overlays are paused. An action that has finished is passed over; a blocking action holds
        /// the ones after it until it finishes, while any other lets the next action run in the
        /// same frame.
        /// </summary>
        public void UpdateComponents()
        {
            // The pause flag is static on OverlayBase, so it stops every element's actions at
            // once, not just this one's.
            if (OverlayBase.IsPaused) return;

            for (int i = 0; i < Components.Count; i++)
            {
                // Finished actions stay in the list and are skipped rather than removed, so the
                // indices of the others do not shift.
                if (Components[i].IsFinished) continue;

                Components[i].Refresh();

                // The finished check comes after Refresh, so a blocking action that completes
                // during this frame lets the following actions run in the same pass.
                if (Components[i].IsBlocking && !Components[i].IsFinished) break;
            }
        }

    }


    /// <summary>
    /// Mutable integer rectangle for one GUI element; the X/Y/W/H method pairs and the
    /// Left/Top/Width/Height properties read and write the same four fields, and a new entry is all
    /// zeros.
    /// </summary>
    public sealed class AtlasEntry
    {

        private int _X, _Y, _W, _H;

        /// <summary>
        /// Slot of this entry in AtlasEntries, set by InitAtlasEntries.
        /// </summary>
        public int Index;

        public int X() { return _X; }

        public int Y() { return _Y; }

        public int W() { return _W; }

        public int H() { return _H; }

        /// <summary>
        /// Setters are overloads of the getters: X(5) writes and X() reads the same field that Left
        /// exposes.
        /// </summary>
        public void X(int x) { _X = x; }

        public void Y(int y) { _Y = y; }

        public void W(int w) { _W = w; }

        public void H(int h) { _H = h; }

        /// <summary>
        /// Properties, so that the UI property browser's grid shows and edits them.
        /// </summary>
        public int Left { get { return _X; } set { _X = value; } }
        public int Top { get { return _Y; } set { _Y = value; } }
        public int Width { get { return _W; } set { _W = value; } }
        public int Height { get { return _H; } set { _H = value; } }
    
    }


    /// <summary>
    /// One queued character of a text line: AtlasIndex picks its bounds in the glyph atlas,
    /// GlyphWidth is the already scaled quad width, and Advance is how far the cursor moves after
    /// it, which is GlyphWidth less any kerning with the next byte.
    /// </summary>
    public struct TextGlyph
    {

        public byte AtlasIndex;
        public float GlyphWidth, Advance;

        public TextGlyph(byte atlasIndex, float glyphWidth, float advance)
        {
            AtlasIndex = atlasIndex;
            GlyphWidth = glyphWidth;
            Advance = advance;
        }

    }
    
    /// <summary>
    /// Rectangle grouping images and encoded texts; a new panel starts visible but with Opacity 0.
    /// </summary>
    public sealed class Panel
    {

        public int X, Y, Width, Height;

        public float Opacity = 0;

        public bool IsVisible = true;

        public List<GUI_Image> Images = new List<GUI_Image>();

        public List<EncodedText> Widgets = new List<EncodedText>();

    }


    /// <summary>
    /// GUI Image class
    /// </summary>
    public class GUI_Image : GuiElement
    {

        /// <summary>
        /// Source rectangle as fractions of the texture, 0 to 1 by default so the whole image is
        /// used; the caution-border helper sets Src_B above 1.
        /// </summary>
        public float Src_L, Src_T, Src_R, Src_B;
        /// <summary>
        /// The neon-box helpers use these flags to reuse one corner or edge texture for every side
        /// of a box.
        /// </summary>
        public bool Flip_H, Flip_V, Rotate90;
        public bool IsScalable;

        public Texture2D Image;

        /// <summary>
        /// Takes position and size from AtlasEntries[(int)id], so InitAtlasEntries must have run
        /// and id must be one of the three ids before None; the source covers the whole texture and
        /// no flip or rotation applies.
        /// </summary>
        public GUI_Image(Element id, Color tint, Texture2D image)
        {

            ElementId = id;

            int i = (int)ElementId;

            X = AtlasEntries[i].X();
            Y = AtlasEntries[i].Y();
            Width = AtlasEntries[i].W();
            Height = AtlasEntries[i].H();

            Src_L = 0f;
            Src_R = 1f;
            Src_T = 0f;
            Src_B = 1f;

            Flip_H = false;
            Flip_V = false;
            Rotate90 = false;
            IsScalable = false;

            Tint = tint;
            Image = image;

        }

        /// <summary>
        /// Without a texture the piece uses GameAssets.NavyFillTexture, which the neon boxes use
        /// for their filled areas.
        /// </summary>
        public GUI_Image(int x, int y, int width, int height, Color tint)
            : this(x, y, width, height, tint, GameAssets.NavyFillTexture)
        { }

        /// <summary>
        /// Chains to the full constructor with every orientation flag off.
        /// </summary>
        public GUI_Image(int x, int y, int width, int height, Color tint, Texture2D image)
            : this(x, y, width, height, tint, image, false, false, false)
        { }

        /// <summary>
        /// Runs the plain constructor first, then overwrites the default 0-1 source rectangle with
        /// the given fractions.
        /// </summary>
        public GUI_Image(int x, int y, int width, int height, Color tint, Texture2D image, float src_l, float src_t, float src_r, float src_b)
            : this(x, y, width, height, tint, image)
        {

            Src_L = src_l;
            Src_R = src_r;
            Src_T = src_t;
            Src_B = src_b;

        }

        /// <summary>
        /// Builds a piece from explicit screen values; ElementId is set to None so it is not tied
        /// to any atlas entry.
        /// </summary>
        public GUI_Image(int x, int y, int width, int height, Color tint, Texture2D image, bool flip_h, bool flip_v, bool rotate90)
        {

            X = x;
            Y = y;
            Width = width;
            Height = height;

            Src_L = 0f;
            Src_R = 1f;
            Src_T = 0f;
            Src_B = 1f;

            Flip_H = flip_h;
            Flip_V = flip_v;
            Rotate90 = rotate90;
            IsScalable = false;

            Tint = tint;
            Image = image;

            ElementId = Element.None;

        }

        /// <summary>
        /// Appends nine pieces to OverlayImages as a three-by-three grid: the corner texture at
        /// each corner, mirrored with Flip_H and Flip_V, stretched repeat strips between them,
        /// rotated for the left and right sides, and a navy fill in the middle. With 16-texel
        /// corners and width 100, the top strip starts at x + 16 and is 68 wide; a width or height
        /// under twice the corner size gives negative strip sizes.
        /// </summary>
        public static void CreateNeonBox_Overlay(int x, int y, int width, int height, Color tint)
        {

            int cornerWidth = GameAssets.BorderCornerTexture.Width;
            int cornersWidth = GameAssets.BorderCornerTexture.Width + GameAssets.BorderCornerTexture.Width;
            int cornerHeight = GameAssets.BorderCornerTexture.Height;
            int cornersHeight = GameAssets.BorderCornerTexture.Height + GameAssets.BorderCornerTexture.Height;

            OverlayImages.Add(new GUI_Image(x, y, cornerWidth, cornerHeight, tint, GameAssets.BorderCornerTexture));
            OverlayImages.Add(new GUI_Image(x + cornerWidth, y, width - cornersWidth, cornerHeight, tint, GameAssets.BorderRepeatTexture));
            OverlayImages.Add(new GUI_Image(x + width - cornerWidth, y, cornerWidth, cornerHeight, tint, GameAssets.BorderCornerTexture, true, false, false));

            OverlayImages.Add(new GUI_Image(x, y + cornerHeight, cornerWidth, height - cornersHeight, tint, GameAssets.BorderRepeatTexture, false, false, true));
            OverlayImages.Add(new GUI_Image(x + cornerWidth, y + cornerHeight, width - cornersWidth, height - cornersHeight, tint));
            OverlayImages.Add(new GUI_Image(x + width - cornerWidth, y + cornerHeight, cornerWidth, height - cornersHeight, tint, GameAssets.BorderRepeatTexture, true, false, true));

            OverlayImages.Add(new GUI_Image(x, y + height - cornerHeight, cornerWidth, cornerHeight, tint, GameAssets.BorderCornerTexture, false, true, false));
            OverlayImages.Add(new GUI_Image(x + cornerWidth, y + height - cornerHeight, width - cornersWidth, cornerHeight, tint, GameAssets.BorderRepeatTexture, false, true, false));
            OverlayImages.Add(new GUI_Image(x + width - cornerWidth, y + height - cornerHeight, cornerWidth, cornerHeight, tint, GameAssets.BorderCornerTexture, true, true, false));

        }

        /// <summary>
        /// Appends only three full-width bands: the repeat border along the top, a white fill
        /// between, and the border flipped vertically at the bottom, with no corner or side pieces;
        /// the middle band is height minus twice the corner texture height.
        /// </summary>
        public static void CreateNeonBox_Overlay_NoHorizontalBorder(int x, int y, int width, int height, Color tint)
        {

            int borderHeight = GameAssets.BorderCornerTexture.Height;
            int bordersHeight = GameAssets.BorderCornerTexture.Height + GameAssets.BorderCornerTexture.Height;

            OverlayImages.Add(new GUI_Image(x, y, width, borderHeight, tint, GameAssets.BorderRepeatTexture));
            OverlayImages.Add(new GUI_Image(x, y + borderHeight, width, height - bordersHeight, tint, GameAssets.WhiteFillTexture));
            OverlayImages.Add(new GUI_Image(x, y + height - borderHeight, width, borderHeight, tint, GameAssets.BorderRepeatTexture, false, true, false));

        }

        /// <summary>
        /// Appends two 16-unit-wide strips of the caution texture to BorderImages, at the left edge
        /// and at x + width - 16, in white with alpha 0. Src_B is the texture height divided by 16
        /// in integer arithmetic before the cast, so a 40-texel-high texture gives 2, not 2.5.
        /// </summary>
        public static void CreateNeonBox_Overlay_WithCautionBorder(int x, int y, int width, int height, Color tint)
        {

            BorderImages.Add(new GUI_Image(x, y, 16, height, new Color((byte)255, (byte)255, (byte)255, (byte)0), GameAssets.CautionTexture, 0f, 0f, 1f, (float)(GameAssets.CautionTexture.Height / 16)));
            BorderImages.Add(new GUI_Image(x + width - 16, y, 16, height, new Color((byte)255, (byte)255, (byte)255, (byte)0), GameAssets.CautionTexture, 0f, 0f, 1f, (float)(GameAssets.CautionTexture.Height / 16)));

        }

        /// <summary>
        /// Appends fifteen pieces to BorderImages: first a background of three fill rectangles and
        /// four black corner pieces, then the border itself, four corners and four repeat strips in
        /// the full tint. The two corner textures sit diagonally opposite each other, with flips
        /// mirroring them into place.
        /// </summary>
        public static void CreateNeonBox(int x, int y, int width, int height, Color tint)
        {

            // Keeps the tint's RGB but fixes alpha at 165 for every background piece, whatever
            // alpha the caller passed.
            Color fill = new Color(tint.R, tint.G, tint.B, (byte)165);

            int cornerOneWidth = GameAssets.BorderCornerBOneTexture.Width;
            int cornerOneHeight = GameAssets.BorderCornerBOneTexture.Height;
            int cornerTwoWidth = GameAssets.BorderCornerBTwoTexture.Width;
            int cornerTwoHeight = GameAssets.BorderCornerBTwoTexture.Height;

            // Background
            BorderImages.Add(new GUI_Image(x + cornerOneWidth, y + 7, width - cornerOneWidth - cornerTwoWidth, cornerOneHeight - 7, fill));
            BorderImages.Add(new GUI_Image(x + 7, y + cornerOneHeight, width - 13, height - cornerOneHeight - cornerTwoHeight, fill));
            BorderImages.Add(new GUI_Image(x + cornerOneWidth, y + height - cornerTwoHeight, width - cornerOneWidth - cornerTwoWidth, cornerOneHeight - 7, fill));

            BorderImages.Add(new GUI_Image(x, y, cornerOneWidth, cornerOneHeight, fill, GameAssets.BorderCornerBOneBlackTexture));
            BorderImages.Add(new GUI_Image(x + width - cornerTwoWidth, y, cornerTwoWidth, cornerTwoHeight, fill, GameAssets.BorderCornerBTwoBlackTexture, true, false, false));
            BorderImages.Add(new GUI_Image(x, y + height - cornerTwoHeight, cornerOneWidth, cornerOneHeight, fill, GameAssets.BorderCornerBTwoBlackTexture, false, true, false));
            BorderImages.Add(new GUI_Image(x + width - cornerTwoWidth, y + height - cornerTwoHeight, cornerTwoWidth, cornerTwoHeight, fill, GameAssets.BorderCornerBOneBlackTexture, true, true, false));

            // Border
            BorderImages.Add(new GUI_Image(x, y, cornerOneWidth, cornerOneHeight, tint, GameAssets.BorderCornerBOneTexture));
            BorderImages.Add(new GUI_Image(x + cornerOneWidth, y, width - cornerOneWidth - cornerTwoWidth, cornerOneHeight, tint, GameAssets.BorderRepeatBTexture));
            BorderImages.Add(new GUI_Image(x + width - cornerTwoWidth, y, cornerTwoWidth, cornerTwoHeight, tint, GameAssets.BorderCornerBTwoTexture, true, false, false));

            BorderImages.Add(new GUI_Image(x, y + cornerOneWidth, cornerOneWidth, height - cornerOneHeight - cornerTwoHeight, tint, GameAssets.BorderRepeatBTexture, false, false, true));
            BorderImages.Add(new GUI_Image(x + width - cornerTwoWidth, y + cornerOneHeight, cornerTwoWidth, height - cornerOneHeight - cornerTwoHeight, tint, GameAssets.BorderRepeatBTexture, true, false, true));

            BorderImages.Add(new GUI_Image(x, y + height - cornerTwoHeight, cornerTwoWidth, cornerTwoHeight, tint, GameAssets.BorderCornerBTwoTexture, false, true, false));
            BorderImages.Add(new GUI_Image(x + cornerOneWidth, y + height - cornerTwoHeight, width - cornerOneWidth - cornerTwoWidth, cornerTwoHeight, tint, GameAssets.BorderRepeatBTexture, false, true, false));
            BorderImages.Add(new GUI_Image(x + width - cornerTwoWidth, y + height - cornerTwoHeight, cornerTwoWidth, cornerTwoHeight, tint, GameAssets.BorderCornerBOneTexture, true, true, false));

        }

        public override void Update()
        { }

        public override void Draw()
        { }

    }

    
    /// <summary>
    /// Element whose frames are the bytes of an EncodedText; Update steps FrameIndex through them
    /// and also runs a separate pulse counter, while Draw does nothing.
    /// </summary>
    public sealed class AnimatedElement : GuiElement
    {

        public EncodedText Animation;

        /// <summary>
        /// FrameTimer counts down to the next frame and is reloaded from FrameDelay; PulseTimer
        /// cycles independently of the frames.
        /// </summary>
        public int FrameIndex, FrameTimer, FrameDelay, PulseTimer;

        public byte Mode;

        /// <summary>
        /// The rectangle comes from AtlasEntries as for GUI_Image. FrameIndex starts at the byte
        /// length, past the last frame, so Update advances no frames until a caller lowers it, for
        /// example to 0.
        /// </summary>
        public AnimatedElement(Element id, EncodedText animation)
        {

            ElementId = id;

            int i = (int)ElementId;

            X = AtlasEntries[i].X();
            Y = AtlasEntries[i].Y();
            Width = AtlasEntries[i].W();
            Height = AtlasEntries[i].H();

            Animation = animation;

            FrameIndex = Animation.EncodedBytes.Length;

            Mode = 245;

        }

        public override void Update()
        {

            // PulseTimer drops by one per update down to -30 and then jumps to 30, a 61-update
            // cycle once it is in that range; it starts at 0.
            if (PulseTimer > -30) PulseTimer -= 1;

            else PulseTimer = 30;


            // Frames advance only while a later index exists, so the animation stops on the last
            // byte. With FrameDelay 3 and FrameTimer 0 the index moves at once, then the timer
            // runs 3, 2, 1, 0, so each later frame lasts four updates.
            if (FrameIndex < Animation.EncodedBytes.Length - 1)
            {

                if (FrameTimer > 0) FrameTimer -= 1;

                else
                {
                    FrameIndex += 1;
                    FrameTimer = FrameDelay;
                }

            }

        }

        public override void Draw()
        {
        }

    }


    /// <summary>
    /// Creates three zeroed AtlasEntry objects, one per id from TELMETO to ControlDeck, with Index
    /// matching the slot; it must run before any constructor that takes an Element, and calling it
    /// again replaces the entries and drops their positions.
    /// </summary>
    public static void InitAtlasEntries()
    {

        AtlasEntries = new AtlasEntry[3];

        for (int i = 0; i < AtlasEntries.Length; i++)
        {
            AtlasEntries[i] = new AtlasEntry();
            AtlasEntries[i].Index = i;
        }

    }


    /// <summary>
    /// Draws a frame from one corner texture and one edge texture, each quad a separate draw call
    /// through DrawQuad. Swapped UVs mirror the corner into all four corners, flip the bottom edge
    /// vertically and turn the horizontal edge texture to run down the sides. The centre is not
    /// drawn.
    /// </summary>
    public static void DrawNineSlice(float x, float y, float width, float height, Texture2D edgeTexture, Texture2D cornerTexture, float borderSize, Color tint)
    {

        GeometryBuilder.TintParameter.SetValue(tint.ToVector4());
        GeometryBuilder.DiffuseMapParameter.SetValue(cornerTexture);
        // CommitChanges applies the new tint and texture to the effect before the quads below are
        // drawn; each later texture switch commits again.
        GeometryBuilder.ActiveEffect.CommitChanges();

        // Corners shrink to half the box when it is smaller than two border sizes, so opposite
        // corners meet instead of overlapping: width 30 with borderSize 20 gives cornerWidth 15,
        // and the top and bottom edges are then skipped.
        float cornerWidth = Math.Min(borderSize, width * 0.5f);
        float cornerHeight = Math.Min(borderSize, height * 0.5f);

        // Every UV is shifted by half a texel of the corner texture, so 0 becomes 0.5 divided by
        // the texture size and 1 becomes 1 plus that offset.
        float halfTexelX = 0.5f / cornerTexture.Width;
        float halfTexelY = 0.5f / cornerTexture.Height;

        Vector2 uv00 = new Vector2(halfTexelX, halfTexelY);
        Vector2 uv10 = new Vector2(1f + halfTexelX, halfTexelY);
        Vector2 uv01 = new Vector2(halfTexelX, 1f + halfTexelY);
        Vector2 uv11 = new Vector2(1f + halfTexelX, 1f + halfTexelY);

        // Corners
        DrawQuad(x, y, cornerWidth, cornerHeight, uv00, uv10, uv01, uv11);
        // Top-right swaps U, bottom-left swaps V and bottom-right swaps both, so one corner image
        // is mirrored into each corner.
        DrawQuad(x + width - cornerWidth, y, cornerWidth, cornerHeight, uv10, uv00, uv11, uv01);
        DrawQuad(x, y + height - cornerHeight, cornerWidth, cornerHeight, uv01, uv11, uv00, uv10);
        DrawQuad(x + width - cornerWidth, y + height - cornerHeight, cornerWidth, cornerHeight, uv11, uv01, uv10, uv00);

        // Top and bottom edges
        if (width > borderSize * 2f)
        {
            // Edges are drawn only when there is room between the corners; the test uses
            // borderSize, not the clamped corner size.
            GeometryBuilder.DiffuseMapParameter.SetValue(edgeTexture);
            GeometryBuilder.ActiveEffect.CommitChanges();

            DrawQuad(x + cornerWidth, y, width - cornerWidth * 2f, cornerHeight, uv00, uv10, uv01, uv11);
            DrawQuad(x + cornerWidth, y + height - cornerHeight, width - cornerWidth * 2f, cornerHeight, uv01, uv11, uv00, uv10);
        }

        // Left and right edges
        if (height > borderSize * 2f)
        {
            GeometryBuilder.DiffuseMapParameter.SetValue(edgeTexture);
            GeometryBuilder.ActiveEffect.CommitChanges();

            // The side edges swap UVs so the texture's horizontal run maps onto the vertical
            // strip, and the right side mirrors the left.
            DrawQuad(x, y + cornerHeight, cornerWidth, height - cornerHeight * 2f, uv10, uv11, uv00, uv01);
            DrawQuad(x + width - cornerWidth, y + cornerHeight, cornerWidth, height - cornerHeight * 2f, uv11, uv10, uv01, uv00);
        }

    }


    /// <summary>
    /// Draws a filled frame in two passes: first the fill shape with fillTint from the fill corner
    /// and edge textures, then DrawNineSlice over it with the border textures and tint, so the
    /// border ends up on top. The half-texel offset comes from the border corner texture and is
    /// applied to the fill quads too.
    /// </summary>
    public static void DrawNineSliceTinted(float x, float y, float width, float height, Texture2D edgeTexture, Texture2D cornerTexture, Texture2D fillEdgeTexture, Texture2D fillCornerTexture, float borderSize, Color tint, Color fillTint)
    {

        GeometryBuilder.TintParameter.SetValue(fillTint.ToVector4());
        GeometryBuilder.DiffuseMapParameter.SetValue(fillCornerTexture);
        GeometryBuilder.ActiveEffect.CommitChanges();

        float cornerWidth = Math.Min(borderSize, width * 0.5f);
        float cornerHeight = Math.Min(borderSize, height * 0.5f);

        float halfTexelX = 0.5f / cornerTexture.Width;
        float halfTexelY = 0.5f / cornerTexture.Height;

        Vector2 uv00 = new Vector2(halfTexelX, halfTexelY);
        Vector2 uv10 = new Vector2(1f + halfTexelX, halfTexelY);
        Vector2 uv01 = new Vector2(halfTexelX, 1f + halfTexelY);
        Vector2 uv11 = new Vector2(1f + halfTexelX, 1f + halfTexelY);

        // Corners
        DrawQuad(x, y, cornerWidth, cornerHeight, uv00, uv10, uv01, uv11);
        DrawQuad(x + width - cornerWidth, y, cornerWidth, cornerHeight, uv10, uv00, uv11, uv01);
        DrawQuad(x, y + height - cornerHeight, cornerWidth, cornerHeight, uv01, uv11, uv00, uv10);
        DrawQuad(x + width - cornerWidth, y + height - cornerHeight, cornerWidth, cornerHeight, uv11, uv01, uv10, uv00);

        // Top and bottom bands
        if (width > borderSize * 2f)
        {
            GeometryBuilder.DiffuseMapParameter.SetValue(fillEdgeTexture);
            GeometryBuilder.ActiveEffect.CommitChanges();

            DrawQuad(x + cornerWidth, y, width - cornerWidth * 2f, cornerHeight, uv00, uv10, uv01, uv11);
            DrawQuad(x + cornerWidth, y + height - cornerHeight, width - cornerWidth * 2f, cornerHeight, uv01, uv11, uv00, uv10);
        }

        // Middle band
        if (height > borderSize * 2f)
        {
            GeometryBuilder.DiffuseMapParameter.SetValue(fillEdgeTexture);
            GeometryBuilder.ActiveEffect.CommitChanges();

            // Unlike the border pass, this band spans the full width between the top and bottom
            // bands, using the same rotated UVs as the side edges.
            DrawQuad(x, y + cornerHeight, width, height - cornerHeight * 2f, uv10, uv11, uv00, uv01);
        }

        // Runs last so the border quads draw over the fill; DrawNineSlice sets its own tint and
        // texture.
        DrawNineSlice(x, y, width, height, edgeTexture, cornerTexture, borderSize, tint);

    }


    /// <summary>
    /// Draws one quad with the whole texture at full white tint, so the texture's own colors show
    /// unchanged.
    /// </summary>
    public static void DrawTexturedQuad(float x, float y, float width, float height, Texture2D texture)
    {

        GeometryBuilder.TintParameter.SetValue(Vector4.One);
        GeometryBuilder.DiffuseMapParameter.SetValue(texture);
        GeometryBuilder.ActiveEffect.CommitChanges();

        DrawQuad(x, y, width, height, Vector2.Zero, Vector2.UnitX, Vector2.UnitY, Vector2.One);

    }


    /// <summary>
    /// Shorthand for left-aligned, Regular, white text.
    /// </summary>
    public static void DrawString(float x, float y, float width, float height, IDisplayText text, float scale)
    {
        DrawStringLayout(x, y, width, height, text, scale, HorizontalAlignment.Left, FontStyle.Regular, Color.White);
    }


    public static void DrawString(float x, float y, float width, float height, IDisplayText text, float scale, Color tint)
    {
        DrawStringLayout(x, y, width, height, text, scale, HorizontalAlignment.Left, FontStyle.Regular, tint);
    }


    /// <summary>
    /// Lays out a byte string from the glyph atlas inside width by height: glyphs are queued in
    /// lineGlyphs until a newline or an overflow, then the line goes to DrawGlyphRun, which writes
    /// quads into the particle vertex pool, and whatever is left is drawn in one call at the end.
    /// Layout stops early when another line would not fit in height.
    /// </summary>
    public static void DrawStringLayout(float x, float y, float width, float height, IDisplayText text, float scale, HorizontalAlignment alignment, FontStyle style, Color tint)
    {

        GeometryBuilder.TintParameter.SetValue(tint.ToVector4());
        GeometryBuilder.DiffuseMapParameter.SetValue(Assets.Instance.Texture);
        GeometryBuilder.ActiveEffect.CommitChanges();

        // Turns scale into an atlas-to-screen factor relative to glyph 0's width: if glyph 0 is 20
        // texels wide and scale is 10, the factor is 0.5, so a 30-texel glyph becomes 15 units
        // wide and lines are 18 units apart.
        scale = 1f / Assets.Instance.GlyphBounds[0].Z * scale;

        // Size of one atlas texel in UV space, used by DrawGlyphRun to turn texel bounds into
        // texture coordinates.
        float texelWidth = 1f / Assets.Instance.Texture.Width;
        float texelHeight = 1f / Assets.Instance.Texture.Height;

        float lineHeight = lineSpacing * scale;
        float lineY = 0f;
        float lineWidth = 0f;
        float wordWidth = 0f;

        // quadCount and vertexIndex go by reference to every DrawGlyphRun call, so all lines of
        // this string fill one batch until it reaches GlyphBatchSize.
        int wordLength = 0;
        int quadCount = 0;
        int vertexIndex = 0;

        int length = text.GetLength();

        for (int index = 0; index < length; index++)
        {

            byte current = text.GetValueAt(index);

            // Peeks one byte ahead for kerning; past the last byte the end-of-text code is used.
            byte next = EndOfTextCode;
            if (index < length - 1) next = text.GetValueAt(index + 1);

            if (current == NewLineCode)
            {

                // A newline draws the whole queued line with its own alignment offset and starts a
                // new line with every width reset.
                DrawGlyphRun(lineGlyphs.Count, x, y + lineY, GetAlignmentOffset(alignment, width, lineWidth), scale, lineHeight, texelWidth, texelHeight, ref quadCount, ref vertexIndex);

                lineY += lineHeight;
                lineGlyphs.Clear();
                wordLength = 0;
                wordWidth = 0f;
                lineWidth = 0f;

                // Stops once another line would pass the bottom: with height 100 and lineHeight
                // 18, lines start at 0, 18, 36, 54 and 72, and layout stops when lineY reaches 90.
                if (lineY >= height - lineHeight) break;

                continue;

            }

            // End of text stops the loop; whatever is queued is still drawn after it.
            if (current == EndOfTextCode) break;

            // GlyphBounds Z is the glyph's width in atlas texels, so the scaled value is its width
            // on screen.
            float glyphWidth = Assets.Instance.GlyphBounds[current].Z * scale;
            float advance = glyphWidth;

            // Kerning against the following character
            if (Assets.Instance.Kerning[current] != null)
            {
                // Only the first kerning entry whose Letter equals the next byte applies; it
                // shortens the advance, while lineWidth below still grows by the full glyph width.
                for (int k = 0; k < Assets.Instance.Kerning[current].Count; k++)
                {
                    if (Assets.Instance.Kerning[current][k].Letter == next)
                    {
                        advance -= Assets.Instance.Kerning[current][k].Adjustment * scale;
                        break;
                    }
                }
            }

            // A space starts a new word with wordLength 0, but its width is still added to
            // wordWidth, so a word carried to a new line is measured with the space before it.
            if (current == SpaceCode)
            {
                wordLength = 0;
                wordWidth = 0f;
            }
            else wordLength++;

            wordWidth += glyphWidth;
            lineWidth += glyphWidth;

            // Wrap: draw everything before the current word, keep the word for the next line
            if (lineWidth > width)
            {

                // On overflow the current glyph is not queued yet, so the queue ends with
                // wordLength - 1 glyphs of the word, and drawing Count - wordLength glyphs also
                // leaves out the glyph just before the word. Example: queued a, b, space, c, d
                // with e overflowing gives wordLength 3, so only a and b are drawn.
                DrawGlyphRun(lineGlyphs.Count - wordLength, x, y + lineY, GetAlignmentOffset(alignment, width, lineWidth), scale, lineHeight, texelWidth, texelHeight, ref quadCount, ref vertexIndex);

                lineY += lineHeight;
                // The new line starts as wide as the word carried over, measured from its leading
                // space.
                lineWidth = wordWidth;
                wordWidth = 0f;

                // Keeps only the last wordLength - 1 glyphs, the carried word: in the example c
                // and d remain and e is added below. A space that overflows clears the queue and
                // is skipped by the continue, so no line starts with it.
                if (lineGlyphs.Count > 0)
                {
                    if (wordLength == 0) lineGlyphs.Clear();
                    else lineGlyphs.RemoveRange(0, lineGlyphs.Count - (wordLength - 1));
                }

                // Same height check as for a newline.
                if (lineY >= height - lineHeight) break;

                if (current == SpaceCode) continue;

            }

            // Every glyph that is not a skipped space or a control code is queued here with its
            // width and kerned advance.
            lineGlyphs.Add(new TextGlyph(current, glyphWidth, advance));

        }

        // Draws the last, unfinished line, including any word carried over when layout stopped on
        // height.
        if (lineGlyphs.Count > 0)
        {
            DrawGlyphRun(lineGlyphs.Count, x, y + lineY, GetAlignmentOffset(alignment, width, lineWidth), scale, lineHeight, texelWidth, texelHeight, ref quadCount, ref vertexIndex);
            lineGlyphs.Clear();
        }

        // Sends the remaining quads of the partial batch in one draw call: quadCount * 4 vertices
        // and quadCount * 2 triangles.
        if (quadCount > 0)
        {
            BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.ParticleVertexPool, 0, quadCount * 4, GeometryBuilder.ParticleIndexPool, 0, quadCount * 2);
        }

    }


    /// <summary>
    /// Returns a line's left offset inside the area: for a 200-wide area and a 120-wide line,
    /// Center gives 40 and Right gives 80, a line wider than the area gets a negative offset, and
    /// Left always gives 0.
    /// </summary>
    private static float GetAlignmentOffset(HorizontalAlignment alignment, float areaWidth, float lineWidth)
    {

        if (alignment == HorizontalAlignment.Center) return areaWidth * 0.5f - lineWidth * 0.5f;

        if (alignment == HorizontalAlignment.Right) return areaWidth - lineWidth;

        return 0f;

    }


    /// <summary>
    /// Turns the first count queued glyphs into quads, moving a cursor from offsetX by each glyph's
    /// Advance. A count of zero or less draws nothing. Vertices go into the shared pool at
    /// vertexIndex, and a full batch can be drawn and restarted in the middle of a run.
    /// </summary>
    private static void DrawGlyphRun(int count, float x, float lineTop, float offsetX, float scale, float lineHeight, float texelWidth, float texelHeight, ref int quadCount, ref int vertexIndex)
    {

        float cursorX = offsetX;

        for (int n = 0; n < count; n++)
        {

            TextGlyph glyph = lineGlyphs[n];
            byte atlasIndex = glyph.AtlasIndex;

            float baseline = Assets.Instance.Baselines[atlasIndex];
            float glyphHeight = Assets.Instance.GlyphBounds[atlasIndex].W * scale;

            // Glyphs hang from the line's bottom: the bottom edge sits baseline * scale below
            // lineTop + lineHeight. Example: lineTop 0, lineHeight 18, glyph height 15 and
            // baseline 4 at scale 0.5 give top 5 and bottom 20.
            float top = lineTop + lineHeight - (glyphHeight - baseline * scale);
            float bottom = top + glyphHeight;
            float left = x + cursorX;
            float right = x + cursorX + glyph.GlyphWidth;

            // GlyphBounds holds x, y, width and height in texels; multiplying by the texel size
            // turns them into 0-1 texture coordinates.
            float u0 = Assets.Instance.GlyphBounds[atlasIndex].X * texelWidth;
            float u1 = (Assets.Instance.GlyphBounds[atlasIndex].X + Assets.Instance.GlyphBounds[atlasIndex].Z) * texelWidth;
            float v0 = Assets.Instance.GlyphBounds[atlasIndex].Y * texelHeight;
            float v1 = (Assets.Instance.GlyphBounds[atlasIndex].Y + Assets.Instance.GlyphBounds[atlasIndex].W) * texelHeight;

            // Four vertices per quad in the order top-left, top-right, bottom-left, bottom-right,
            // the same order DrawQuad uses.
            SetGlyphVertex(vertexIndex++, left, top, u0, v0);
            SetGlyphVertex(vertexIndex++, right, top, u1, v0);
            SetGlyphVertex(vertexIndex++, left, bottom, u0, v1);
            SetGlyphVertex(vertexIndex++, right, bottom, u1, v1);

            cursorX += glyph.Advance;

            quadCount++;

            // Flush a full batch
            if (quadCount == GlyphBatchSize)
            {
                // The counters reset before the draw, but the call uses GlyphBatchSize directly,
                // so the full batch of 5600 vertices is drawn and the next glyph starts again at
                // vertex 0.
                quadCount = 0;
                vertexIndex = 0;
                BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.ParticleVertexPool, 0, GlyphBatchSize * 4, GeometryBuilder.ParticleIndexPool, 0, GlyphBatchSize * 2);
            }

        }

    }


    /// <summary>
    /// Maps a screen-unit position by multiplying with GeometryBuilder.InverseScale and subtracting
    /// 1, so 0 maps to -1; only X, Y and the texture coordinate are written, and other vertex
    /// fields keep their pooled values.
    /// </summary>
    private static void SetGlyphVertex(int index, float x, float y, float u, float v)
    {

        GeometryBuilder.ParticleVertexPool[index].Position.X = x * GeometryBuilder.InverseScale.X - 1f;
        GeometryBuilder.ParticleVertexPool[index].Position.Y = y * GeometryBuilder.InverseScale.Y - 1f;
        GeometryBuilder.ParticleVertexPool[index].TextureCoordinate = new Vector2(u, v);

    }


    /// <summary>
    /// Draws one quad at once with GeometryBuilder's shared four-vertex buffer: ComputeClipRect
    /// fills the edges from x, y, width and height, and the four UVs go to top-left, top-right,
    /// bottom-left and bottom-right. Because the buffer is shared, each quad needs its own draw
    /// call before the next one is built.
    /// </summary>
    private static void DrawQuad(float x, float y, float width, float height, Vector2 uv0, Vector2 uv1, Vector2 uv2, Vector2 uv3)
    {

        float left = 0f;
        float top = 0f;
        float right = 0f;
        float bottom = 0f;

        GeometryBuilder.ComputeClipRect(x, y, width, height, ref left, ref top, ref right, ref bottom);

        GeometryBuilder.quadVertices[0].Position.X = left;
        GeometryBuilder.quadVertices[1].Position.X = right;
        GeometryBuilder.quadVertices[2].Position.X = left;
        GeometryBuilder.quadVertices[3].Position.X = right;

        GeometryBuilder.quadVertices[0].Position.Y = top;
        GeometryBuilder.quadVertices[1].Position.Y = top;
        GeometryBuilder.quadVertices[2].Position.Y = bottom;
        GeometryBuilder.quadVertices[3].Position.Y = bottom;

        GeometryBuilder.quadVertices[0].TextureCoordinate = uv0;
        GeometryBuilder.quadVertices[1].TextureCoordinate = uv1;
        GeometryBuilder.quadVertices[2].TextureCoordinate = uv2;
        GeometryBuilder.quadVertices[3].TextureCoordinate = uv3;

        // Two triangles over the four shared vertices, as given by quadIndices.
        BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

    }
}
