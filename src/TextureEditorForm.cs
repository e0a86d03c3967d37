/*
 * A small Windows Forms viewer that steps through GameAssets.AtlasRegions with the < and >
 * buttons, turns each region's texture into a Bitmap and paints its top-left w by h pixels scaled
 * into a 108-pixel box. Load must run before any paint, as it sets the box geometry, the palette
 * colours and the Graphics that Paint draws through. A timer switches to a cross cursor while the
 * mouse is over the box, and the alpha scroll bar shades the alpha button red.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class TextureEditorForm : Form
{
    private Button 
        m_Palette_Color_01,
        m_Palette_Color_02,
        m_Palette_Color_03,
        m_Palette_Color_04,
        m_Apply_Transparency,
        m_Set_TexTool_Frame_Left,
        m_Set_TexTool_Frame_Right,
        m_Select_Texture,
        m_Palette_Alpha;
    /// <summary>
    /// Load reads this to choose the palette colours; Texture2DAbsoluteIndex sets it true for Color
    /// textures and false for Dxt3 ones.
    /// </summary>
    private bool 
        shouldUpdateTexHeight = true;
    private VScrollBar 
        m_Set_TexTool_Transparency;
    private Label 
        m_Label_Color,
        m_Label_Alpha,
        m_Label_Format,
        m_Label_Zoom, 
        m_Label_Position;
    private Timer 
        m_Timer_Tex2D;
    private IContainer 
        components = null;
    private Graphics 
        m_Graphics_TextureEditor_00;
    private Button 
        m_Palette_ActiveButton = null;
    private System.Drawing.Color 
        activeColor, 
        inactiveColor,
        highlightColor, 
        darkHighlightColor,
        lightColor,
        darkColor,
        lightMixColor,
        darkMixColor;
    /// <summary>
    /// currentRegion starts at -1 so the first Right press shows region 0 and the first Left press
    /// shows the last region.
    /// </summary>
    private int 
        u, 
        v,
        w, 
        h,
        boxLeft, 
        boxTop,
        boxWidth, 
        boxHeight,
        boxRight, 
        boxBottom,
        texID = 0,
        pX,
        pY,
        currentRegion = -1;
    /// <summary>
    /// m_Bitmap_00 is the region on screen, owned here and disposed when a new one replaces it;
    /// m_Bitmap_01 and m_Bitmap_02 are button images loaded in Load.
    /// </summary>
    private Bitmap 
        m_Bitmap_00, 
        m_Bitmap_01, 
        m_Bitmap_02,
        m_Bitmap_08, 
        m_Bitmap_09;
    private System.Drawing.Color[,,] 
        m_Color_Texture_Data;
    private byte[,] 
        col_c, 
        col_a;
    private bool 
        holdMouse = false;
    private bool 
        inBounds = true;

    public TextureEditorForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        m_Palette_Color_01 = new Button();
        m_Palette_Color_02 = new Button();
        m_Palette_Color_03 = new Button();
        m_Palette_Color_04 = new Button();
        m_Palette_Alpha = new Button();
        m_Apply_Transparency = new Button();
        m_Set_TexTool_Frame_Left = new Button();
        m_Set_TexTool_Frame_Right = new Button();
        m_Select_Texture = new Button();
        m_Set_TexTool_Transparency = new VScrollBar();
        m_Label_Color = new Label();
        m_Label_Alpha = new Label();
        m_Label_Format = new Label();
        m_Label_Zoom = new Label();
        m_Label_Position = new Label();
        m_Timer_Tex2D = new Timer(this.components);
        this.SuspendLayout();
        // 
        // btnColor1
        // 
        m_Palette_Color_01.BackColor = System.Drawing.Color.White;
        m_Palette_Color_01.Location = new System.Drawing.Point(120, 24);
        m_Palette_Color_01.Name = "btnColor1";
        m_Palette_Color_01.Size = new System.Drawing.Size(32, 32);
        m_Palette_Color_01.TabIndex = 0;
        m_Palette_Color_01.UseVisualStyleBackColor = false;
        // 
        // btnColor2
        // 
        m_Palette_Color_02.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
        m_Palette_Color_02.Location = new System.Drawing.Point(120, 62);
        m_Palette_Color_02.Name = "btnColor2";
        m_Palette_Color_02.Size = new System.Drawing.Size(32, 32);
        m_Palette_Color_02.TabIndex = 1;
        m_Palette_Color_02.UseVisualStyleBackColor = false;
        // 
        // btnColor3
        // 
        m_Palette_Color_03.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        m_Palette_Color_03.Location = new System.Drawing.Point(120, 100);
        m_Palette_Color_03.Name = "btnColor3";
        m_Palette_Color_03.Size = new System.Drawing.Size(32, 32);
        m_Palette_Color_03.TabIndex = 2;
        m_Palette_Color_03.UseVisualStyleBackColor = false;
        // 
        // btnColor4
        // 
        m_Palette_Color_04.BackColor = System.Drawing.Color.Black;
        m_Palette_Color_04.Location = new System.Drawing.Point(120, 138);
        m_Palette_Color_04.Name = "btnColor4";
        m_Palette_Color_04.Size = new System.Drawing.Size(32, 32);
        m_Palette_Color_04.TabIndex = 3;
        m_Palette_Color_04.UseVisualStyleBackColor = false;
        // 
        // btnAlpha
        // 
        m_Palette_Alpha.BackColor = System.Drawing.Color.Red;
        m_Palette_Alpha.Location = new System.Drawing.Point(158, 24);
        m_Palette_Alpha.Name = "btnAlpha";
        m_Palette_Alpha.Size = new System.Drawing.Size(32, 32);
        m_Palette_Alpha.TabIndex = 4;
        m_Palette_Alpha.UseVisualStyleBackColor = false;
        // 
        // btnApply
        // 
        m_Apply_Transparency.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Apply_Transparency.Location = new System.Drawing.Point(17, 154);
        m_Apply_Transparency.Name = "btnApply";
        m_Apply_Transparency.Size = new System.Drawing.Size(84, 16);
        m_Apply_Transparency.TabIndex = 8;
        m_Apply_Transparency.Text = "APPLY";
        m_Apply_Transparency.UseVisualStyleBackColor = true;
        // 
        // btnLeft
        // 
        m_Set_TexTool_Frame_Left.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Set_TexTool_Frame_Left.Location = new System.Drawing.Point(5, 138);
        m_Set_TexTool_Frame_Left.Name = "btnLeft";
        m_Set_TexTool_Frame_Left.Size = new System.Drawing.Size(12, 16);
        m_Set_TexTool_Frame_Left.TabIndex = 9;
        m_Set_TexTool_Frame_Left.Text = "<";
        m_Set_TexTool_Frame_Left.UseVisualStyleBackColor = true;
        m_Set_TexTool_Frame_Left.Click += new System.EventHandler(btnLeft_Click);
        // 
        // btnRight
        // 
        m_Set_TexTool_Frame_Right.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Set_TexTool_Frame_Right.Location = new System.Drawing.Point(101, 138);
        m_Set_TexTool_Frame_Right.Name = "btnRight";
        m_Set_TexTool_Frame_Right.Size = new System.Drawing.Size(12, 16);
        m_Set_TexTool_Frame_Right.TabIndex = 10;
        m_Set_TexTool_Frame_Right.Text = ">";
        m_Set_TexTool_Frame_Right.UseVisualStyleBackColor = true;
        m_Set_TexTool_Frame_Right.Click += new System.EventHandler(btnRight_Click);
        // 
        // btnSelectTexture
        // 
        m_Select_Texture.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Select_Texture.Location = new System.Drawing.Point(17, 138);
        m_Select_Texture.Name = "btnSelectTexture";
        m_Select_Texture.Size = new System.Drawing.Size(84, 16);
        m_Select_Texture.TabIndex = 11;
        m_Select_Texture.Text = "SELECT TEXTURE";
        m_Select_Texture.UseVisualStyleBackColor = true;
        m_Select_Texture.Click += new System.EventHandler(btnSelectFile_Click);
        // 
        // sbrAlphaAmount
        // 
        m_Set_TexTool_Transparency.LargeChange = 4;
        m_Set_TexTool_Transparency.Location = new System.Drawing.Point(158, 62);
        m_Set_TexTool_Transparency.Maximum = 16;
        m_Set_TexTool_Transparency.Name = "sbrAlphaAmount";
        m_Set_TexTool_Transparency.Size = new System.Drawing.Size(32, 108);
        m_Set_TexTool_Transparency.TabIndex = 12;
        m_Set_TexTool_Transparency.ValueChanged += new System.EventHandler(sbrAlpha_Custom);
        // 
        // label1
        // 
        m_Label_Color.AutoSize = true;
        m_Label_Color.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Label_Color.Location = new System.Drawing.Point(119, 9);
        m_Label_Color.Name = "label1";
        m_Label_Color.Size = new System.Drawing.Size(33, 10);
        m_Label_Color.TabIndex = 13;
        m_Label_Color.Text = "COLOR";
        // 
        // label2
        // 
        m_Label_Alpha.AutoSize = true;
        m_Label_Alpha.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Label_Alpha.Location = new System.Drawing.Point(159, 9);
        m_Label_Alpha.Name = "label2";
        m_Label_Alpha.Size = new System.Drawing.Size(30, 10);
        m_Label_Alpha.TabIndex = 14;
        m_Label_Alpha.Text = "ALPHA";
        // 
        // lblFormat
        // 
        m_Label_Format.AutoSize = true;
        m_Label_Format.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Label_Format.Location = new System.Drawing.Point(3, 9);
        m_Label_Format.Name = "lblFormat";
        m_Label_Format.Size = new System.Drawing.Size(87, 10);
        m_Label_Format.TabIndex = 15;
        m_Label_Format.Text = "TEX FORMAT:  NULL";
        // 
        // lblZoom
        // 
        m_Label_Zoom.AutoSize = true;
        m_Label_Zoom.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Label_Zoom.Location = new System.Drawing.Point(3, 173);
        m_Label_Zoom.Name = "lblZoom";
        m_Label_Zoom.Size = new System.Drawing.Size(78, 12);
        m_Label_Zoom.TabIndex = 16;
        m_Label_Zoom.Text = "ZOOM: 100%";
        //
        // lblPosition
        //
        m_Label_Position.AutoSize = true;
        m_Label_Position.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        m_Label_Position.Location = new System.Drawing.Point(118, 173);
        m_Label_Position.Name = "lblPosition";
        m_Label_Position.Size = new System.Drawing.Size(53, 12);
        m_Label_Position.TabIndex = 17;
        m_Label_Position.Text = "X: 0, Y: 0";
        //
        // clock
        //
        m_Timer_Tex2D.Enabled = true;
        m_Timer_Tex2D.Tick += new System.EventHandler(clock_Tick);
        //
        // frmTextureEditor
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(195, 184);
        this.Controls.Add(this.m_Label_Position);
        this.Controls.Add(this.m_Label_Zoom);
        this.Controls.Add(this.m_Label_Format);
        this.Controls.Add(this.m_Label_Alpha);
        this.Controls.Add(this.m_Label_Color);
        this.Controls.Add(this.m_Set_TexTool_Transparency);
        this.Controls.Add(this.m_Select_Texture);
        this.Controls.Add(this.m_Set_TexTool_Frame_Right);
        this.Controls.Add(this.m_Set_TexTool_Frame_Left);
        this.Controls.Add(this.m_Apply_Transparency);
        this.Controls.Add(m_Palette_Alpha);
        this.Controls.Add(m_Palette_Color_04);
        this.Controls.Add(m_Palette_Color_03);
        this.Controls.Add(m_Palette_Color_02);
        this.Controls.Add(m_Palette_Color_01);
        this.MaximizeBox = false;
        this.Name = "frmTextureEditor";
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.Text = "Texture - None";
        this.Load += new System.EventHandler(this.frmTextureEditor_Load);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmTextureEditor_Paint);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void sbrAlpha_Custom(object sender, EventArgs e)
    {
        // The lower the bar, the brighter the red: value 0 gives 16 * 16 = 256, capped at 255, and
        // value 16 gives 0. With Maximum 16 and LargeChange 4, dragging reaches only 16 - 4 + 1 =
        // 13, which gives 48.
        m_Palette_Alpha.BackColor = System.Drawing.Color.FromArgb(Math.Min((16 - m_Set_TexTool_Transparency.Value) * 16, 255), 0, 0);
    }
    private void frmTextureEditor_Load(object sender, EventArgs e)
    {
        // The first colour button starts as the active one and takes focus.
        m_Palette_ActiveButton = m_Palette_Color_01;
        m_Palette_Color_01.Select();
        activeColor = System.Drawing.Color.Black;//Color.Black
        inactiveColor = System.Drawing.Color.White;//Color.White
        highlightColor = System.Drawing.Color.DarkGray;
        darkHighlightColor = System.Drawing.Color.DarkGray;
        lightColor = System.Drawing.Color.White;
        darkColor = System.Drawing.Color.Black;
        // Two thirds of lightColor plus one third of darkColor. White over black gives 170 per
        // channel, and darkMixColor gives 85. Alpha 1 makes both nearly transparent.
        lightMixColor = System.Drawing.Color.FromArgb(1,
        (2 * lightColor.R + darkColor.R) / 3, (2 * lightColor.G + darkColor.G) / 3, (2 * lightColor.B + darkColor.B) / 3);
        darkMixColor = System.Drawing.Color.FromArgb(1,
        (2 * darkColor.R + lightColor.R) / 3, (2 * darkColor.G + lightColor.G) / 3, (2 * darkColor.B + lightColor.B) / 3);
        // The box spans 5 to 113 across and 24 to 132 down in client pixels; u, v, w, h pick the
        // 16 by 16 source square at the bitmap's top-left corner.
        boxLeft = 5;
        boxTop = 24;
        boxWidth = 108;
        boxHeight = 108;
        boxRight = boxLeft + boxWidth;
        boxBottom = boxTop + boxHeight;
        u = 0;
        v = 0;
        w = 16;
        h = 16;
        // Image.FromFile throws if either file is absent from the game directory. The path is
        // joined with the system's separator, as Image.FromFile reads it without path mapping.
        m_Bitmap_01 = (Bitmap)(Image.FromFile(System.IO.Path.Combine(BlockadeGame.CurrentDirectory, "btn_colorpicker.png")));
        m_Bitmap_02 = (Bitmap)(Image.FromFile(System.IO.Path.Combine(BlockadeGame.CurrentDirectory, "btn_shape.png")));
        // The field starts true and changes only in Texture2DAbsoluteIndex, which runs only from
        // the arrow buttons after Load, so the first load shows the white, mixed and black
        // palette.
        if (shouldUpdateTexHeight)
        {
            m_Palette_Color_01.BackColor = lightColor;
            m_Palette_Color_02.BackColor = lightMixColor;
            m_Palette_Color_03.BackColor = darkMixColor;
            m_Palette_Color_04.BackColor = darkColor;
        }
        else
        {
            m_Palette_Color_03.Image = m_Bitmap_02;
            m_Palette_Color_04.Image = m_Bitmap_01;
            m_Palette_Color_01.BackColor = activeColor;
            m_Palette_Color_02.BackColor = inactiveColor;
            m_Palette_Color_03.BackColor = highlightColor;
            m_Palette_Color_04.BackColor = darkHighlightColor;
        }
        // Paint draws through this Graphics, not the one in its event arguments, so it must exist
        // before the first Paint with a bitmap.
        m_Graphics_TextureEditor_00 = this.CreateGraphics();
    }
    private void btnSelectFile_Click(object sender, EventArgs e)
    {
    }
    private void btnLeft_Click(object sender, EventArgs e)
    {
        currentRegion--;
        // Going below 0 wraps to the last region; an empty AtlasRegions leaves the index at -1 and
        // the lookup fails.
        if (currentRegion < 0)
        {
            currentRegion = GameAssets.AtlasRegions.Count - 1;
        }
        // A region without a texture keeps the old bitmap, title and label, though currentRegion
        // has moved.
        if (GameAssets.AtlasRegions[currentRegion].Texture != null)
        {
            Bitmap tempBitmap = Texture2DAbsoluteIndex(GameAssets.AtlasRegions[currentRegion].Texture);
            // A failed conversion keeps the previous bitmap on screen; a new one replaces it and
            // the old one is released.
            if (tempBitmap != null)
            {
                if (m_Bitmap_00 != null) m_Bitmap_00.Dispose();
                m_Bitmap_00 = tempBitmap;
            }
        }
        this.Invalidate();
    }
    private void btnRight_Click(object sender, EventArgs e)
    {
        currentRegion++;
        // Passing the last region wraps to 0, mirroring btnLeft_Click.
        if (currentRegion == GameAssets.AtlasRegions.Count)
        {
            currentRegion = 0;
        }
        if (GameAssets.AtlasRegions[currentRegion].Texture != null)
        {
            Bitmap tempBitmap = Texture2DAbsoluteIndex(GameAssets.AtlasRegions[currentRegion].Texture);
            if (tempBitmap != null)
            {
                if (m_Bitmap_00 != null) m_Bitmap_00.Dispose();
                m_Bitmap_00 = tempBitmap;
            }
        }
        this.Invalidate();
    }
    /// <summary>
    /// Besides returning the Bitmap, sets the window title and format label. Only Color-format
    /// textures are converted; any other format, Dxt3 included, returns null after an error message
    /// box.
    /// </summary>
    private Bitmap Texture2DAbsoluteIndex(Microsoft.Xna.Framework.Graphics.Texture2D texture)
    {
        this.Text = "Texture - " + currentRegion.ToString();
        Bitmap tempBitmap = null;
        if (texture.Format == SurfaceFormat.Color)
        {
            shouldUpdateTexHeight = true;
            m_Label_Format.Text = "TEX FORMAT: COLOR";
            int totalPixels = texture.Width * texture.Height;
            Microsoft.Xna.Framework.Graphics.Color[] tempPixels =
                new Microsoft.Xna.Framework.Graphics.Color[totalPixels];
            texture.GetData<Microsoft.Xna.Framework.Graphics.Color>(tempPixels);

            tempBitmap = new Bitmap(texture.Width, texture.Height);

            for (int x = 0; x < texture.Width; ++x)
            {
                for (int y = 0; y < texture.Height; ++y)
                {
                    // GetData fills rows one after another, so pixel (x, y) sits at x + y * width;
                    // in a 16-wide texture, (3, 2) is index 35. The R, G, B, A fields are passed
                    // in FromArgb's alpha-first order.
                    int pixelIndex = x + y * texture.Width;
                    tempBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(tempPixels[pixelIndex].A,
                        tempPixels[pixelIndex].R, tempPixels[pixelIndex].G, tempPixels[pixelIndex].B));
                }
            }
        }
        if (texture.Format == SurfaceFormat.Dxt3)
        {
            shouldUpdateTexHeight = false;
        }
        if (tempBitmap == null)
        {
            m_Label_Format.Text = "TEX FORMAT: NULL";
            System.Windows.Forms.MessageBox.Show("ERROR: Couldn't load image " + currentRegion.ToString() + ".");
        }
        return tempBitmap;
    }
    private void frmTextureEditor_Paint(object sender, PaintEventArgs e)
    {
        // Nothing is painted until a conversion has succeeded.
        if (m_Bitmap_00 != null)
        {
            // Scales the w by h source region into the boxWidth by boxHeight box. 16 pixels into
            // 108 is about 6.75 times.
            m_Graphics_TextureEditor_00.DrawImage(m_Bitmap_00, new System.Drawing.Rectangle(boxLeft, boxTop, boxWidth, boxHeight), u, v, w, h,
            GraphicsUnit.Pixel, null, null);
        }
    }

    private void clock_Tick(object sender, EventArgs e)
    {
        // Reset every tick so the cross shows only while the mouse stays over the box.
        this.Cursor = global::System.Windows.Forms.Cursors.Default;

        // Location is the window's outer corner on screen, so the box's client-space edges are
        // shifted by it and by the fixed 4 and 23 before comparing with the screen mouse position.
        // Example: a window at (100, 100) gives 109 to 217 across; right and bottom edges are
        // excluded.
        int screenLeft = Location.X + boxLeft + 4;
        int screenTop = Location.Y + boxTop + 23;
        int screenRight = Location.X + boxRight + 4;
        int screenBottom = Location.Y + boxBottom + 23;
        if (System.Windows.Forms.Control.MousePosition.X >= screenLeft &&
        System.Windows.Forms.Control.MousePosition.X < screenRight &&
        System.Windows.Forms.Control.MousePosition.Y >= screenTop &&
        System.Windows.Forms.Control.MousePosition.Y < screenBottom)
        {
            inBounds = true;
            this.Cursor = global::System.Windows.Forms.Cursors.Cross;
        }
    }
}
