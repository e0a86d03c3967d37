/*
 * Draws the heads-up layer through a chain of render targets and then merges it with the scene on
 * the back buffer. RenderVisorPass draws every player's visor into GlowTarget, resolves it and
 * redraws it through the visor effect into PostTarget. ComposeFrame then samples sceneTarget and
 * PostTarget with one quad, so PostTarget must be filled and resolved before it runs.
 * RenderImageList and RenderElements turn GUI images and encoded text into clip-space quads,
 * reusing the shared quadVertices buffer for images and ParticleVertexPool for glyph batches. Each
 * method leaves device state changed (render target, blending, depth or vertex declaration), so
 * the call order decides what the next method starts with.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public static partial class GeometryBuilder
{
    /// <summary>
    /// Final composite: binds the scene and HUD textures to FinalEffect, switches to the back
    /// buffer and draws the LogoVertices quad once, so the shader blends both images in a single
    /// draw.
    /// </summary>
    static void ComposeFrame()
    {
        // Draw the scene 
        GameAssets.FinalDiffuseMapParameter.SetValue(sceneTarget.GetTexture());
        // PostTarget holds the resolved visor image that RenderVisorPass draws; reading it here
        // before that pass has run gives whatever PostTarget held before.
        GameAssets.FinalHudMapParameter.SetValue(PostTarget.GetTexture());
        GameAssets.FinalHalfPixelParameter.SetValue(ScreenSize);

        // Switch to the final display
        Device.SetRenderTarget(0, null);
        // The back buffer pass runs with no depth-stencil buffer bound, so any later drawing that
        // needs depth has to assign one again, as RenderVisorPass does at its end with
        // depthBuffer.
        Device.DepthStencilBuffer = null;

        GameAssets.FinalEffect.Begin();
        GameAssets.FinalEffect.Techniques[0].Passes[0].Begin();
        // Four LogoVertices drawn as two triangles through quadIndices; where on screen the
        // composite lands depends only on the positions stored in LogoVertices.
        Device.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList, LogoVertices, 0, 4, quadIndices, 0, 2);
        GameAssets.FinalEffect.Techniques[0].Passes[0].End();
        GameAssets.FinalEffect.End();


        GameAssets.BasicEffect.Begin();
        GameAssets.BasicEffect.Techniques[0].Passes[0].Begin();
        GameAssets.BasicEffect.Techniques[0].Passes[0].End();
        GameAssets.BasicEffect.End();
        
    }


    /// <summary>
    /// Two-stage visor pass: draws every player's visor into GlowTarget with alpha blending, then
    /// resolves that target and draws it again through GuiVisorEffect into PostTarget, which
    /// ComposeFrame reads. It finishes with the back buffer bound and depth testing, blending and
    /// depthBuffer restored for the drawing that follows.
    /// </summary>
    static void RenderVisorPass()
    {
        // Draw the scene
        Device.SetRenderTarget(0, GlowTarget);
        // GlowTarget is drawn with SecondaryDepthBuffer; depthBuffer is only put back at the end
        // of this method, so an early exit would leave the secondary buffer bound.
        Device.DepthStencilBuffer = SecondaryDepthBuffer;
        Device.VertexDeclaration = ColorDeclaration;

        // Clear
        Device.Clear(Color.TransparentBlack);
        // Blending is on and culling is off, so visor quads of either winding are drawn and
        // overlapping transparent parts mix together.
        Device.RenderState.AlphaBlendEnable = true;
        Device.RenderState.CullMode = CullMode.None;
        ActiveEffect = GameAssets.GuiEffect;


        // PostEffect caches the last effect whose parameters were looked up, so the two Parameters
        // lookups by name happen only when ActiveEffect changes; because ActiveEffect is set to
        // GuiEffect just above, this only runs when the cache last held a different effect.
        if (ActiveEffect != PostEffect)
        {
            PostEffect = ActiveEffect;
            TintParameter = ActiveEffect.Parameters["Tint"];
            DiffuseMapParameter = ActiveEffect.Parameters["DiffuseMap"];
        }

        // Render the current scene
        ActiveEffect.Begin();
        ActiveEffect.Techniques[0].Passes[0].Begin();
        // Every player's visor is drawn into the same GlowTarget inside one effect pass, so all
        // visors end up in one shared image.
        for (int i = 0; i < UpdateScheduler.Players.Count; i++)
        {
            UpdateScheduler.Players[i].Visor.Draw();
            // Debug readout of each player's cursor, passed to GuiRenderer.DrawString at x 32 with
            // rows at y 42 and 74 (32 apart), size 20, in yellow; the 99999 values are passed as
            // they stand.
            if (BlockadeGame.ShowMouseDebug)
            {
                GuiRenderer.DrawString(32, 42, 99999, 99999, new EncodedText("MOUSE X: " + UpdateScheduler.Players[i].Visor.Cursor.X.ToString()),
                    20, Color.Yellow);
                GuiRenderer.DrawString(32, 74, 99999, 99999, new EncodedText("MOUSE Y: " + UpdateScheduler.Players[i].Visor.Cursor.Y.ToString()),
                    20, Color.Yellow);
            }
        }
        ActiveEffect.Techniques[0].Passes[0].End();
        ActiveEffect.End();


        // Switching the target away before GetTexture resolves GlowTarget, so the texture holds
        // the visors just drawn.
        Device.SetRenderTarget(0, null);
        Texture2D hardsceneTexture = GlowTarget.GetTexture();
        Device.SetRenderTarget(0, PostTarget);
        Device.Clear(Color.TransparentBlack);
        // Blending is off for this draw, so the visor image replaces what is in the freshly
        // cleared PostTarget instead of mixing with it.
        Device.RenderState.AlphaBlendEnable = false;

        // Set the shader parameters   
        GameAssets.GuiVisorDiffuseMapParameter.SetValue(hardsceneTexture);
        // The visor geometry is transformed by WorldMatrix, so the flat visor image lands on the
        // 3D mesh drawn below rather than on a plain screen quad.
        GameAssets.GuiVisorWorldViewProjectionParameter.SetValue(WorldMatrix);

        // Render the scratch texture
        GameAssets.GuiVisorEffect.CommitChanges();
        GameAssets.GuiVisorEffect.Begin();
        GameAssets.GuiVisorEffect.Techniques[0].Passes[0].Begin();
        // UseSoftShadows picks between the two vertex arrays; either way 22 vertices and 20
        // triangles are drawn, so both arrays need at least 22 entries and QuadIndices at least 60
        // indices.
        if (UseSoftShadows == false)
        {
            Device.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList, TerrainVerticesB, 0, 22, QuadIndices, 0, 20);
        }
        else
        {
            Device.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList, TerrainVerticesA, 0, 22, QuadIndices, 0, 20);

        }
        GameAssets.GuiVisorEffect.Techniques[0].Passes[0].End();
        GameAssets.GuiVisorEffect.End();

        // Switch back to displaying the final scene
        Device.SetRenderTarget(0, null);
        // Restores depth testing, blending and the main depthBuffer that the scene drawing
        // expects, replacing SecondaryDepthBuffer set at the start.
        Device.RenderState.DepthBufferEnable = true;
        Device.RenderState.AlphaBlendEnable = true;
        Device.DepthStencilBuffer = depthBuffer;
    }


    /// <summary>
    /// Draws each overlay image as its own tinted quad into GlowTarget, then resolves the target by
    /// switching back to the back buffer. RenderVisorPass clears GlowTarget when it starts, so this
    /// result must be sampled before that pass runs.
    /// </summary>
    static void RenderImageList()
    {
        Device.VertexDeclaration = ColorDeclaration;

        Device.SetRenderTarget(0, GlowTarget);
        Device.Clear(Color.TransparentBlack);
        // Blending stays off here; the blend factors set next only take effect once later code
        // turns AlphaBlendEnable on, with colour mixed by source alpha and alpha channels added
        // (One, One).
        Device.RenderState.AlphaBlendEnable = false;
        Device.RenderState.SourceBlend = Blend.SourceAlpha;
        Device.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
        Device.RenderState.AlphaSourceBlend = Blend.One;
        Device.RenderState.AlphaDestinationBlend = Blend.One;
        Device.RenderState.CullMode = CullMode.None;
        
        GameAssets.GuiEffect.Begin();
        GameAssets.GuiEffect.Techniques[0].Passes[0].Begin();

        // Each image needs its own texture and tint, so every image is one separate draw call of a
        // single quad.
        for (int i = 0; i < GuiRenderer.OverlayImages.Count; i++)
        {
            GameAssets.GuiDiffuseMapParameter.SetValue(GuiRenderer.OverlayImages[i].Image);
            GameAssets.GuiTintParameter.SetValue(
                GuiRenderer.OverlayImages[i].Tint.ToVector4());
            // Parameters changed after the pass has begun only reach the shader once CommitChanges
            // is called, so this must come after both SetValue calls and before the draw.
            GameAssets.GuiEffect.CommitChanges();

            // Pixel to clip space: X is scaled and shifted so pixel 0 maps to -1, and Y is negated
            // so that pixel 0 maps to +1 and larger Y moves down. With ClipScale (0.0025, 0.005),
            // X 100 and Width 200 give left -0.75 and right -0.25; Y 40 and Height 20 give top 0.8
            // and bottom 0.7.
            float left = (GuiRenderer.OverlayImages[i].X * ClipScale.X) - 1.0f;
            float right = (GuiRenderer.OverlayImages[i].X + GuiRenderer.OverlayImages[i].Width)
                * ClipScale.X - 1.0f;
            float top = (GuiRenderer.OverlayImages[i].Y * -ClipScale.Y) + 1.0f;
            float bottom = (GuiRenderer.OverlayImages[i].Y + GuiRenderer.OverlayImages[i].Height) *
                -ClipScale.Y + 1.0f;

            float textureS1 = 0f;
            float textureS2 = 0f;
            float textureT1 = 1f;
            float textureT2 = 1f;

            // The rotated branch writes the values transposed: texture X takes T2 or S2 and
            // texture Y takes S1 or T1, so the source axes swap relative to the screen axes.
            if (GuiRenderer.OverlayImages[i].Rotate90 == true)
            {
                if (GuiRenderer.OverlayImages[i].Flip_H == true)
                {
                    textureS1 = 1f - ScreenSize.Y - ScreenSize.Y;
                    textureT1 = 0f - ScreenSize.Y - ScreenSize.Y;
                }
                if (GuiRenderer.OverlayImages[i].Flip_V == true)
                {
                    textureS2 = 1f - ScreenSize.X;
                    textureT2 = 0f - ScreenSize.X;
                }

                quadVertices[0].TextureCoordinate.X = textureT2;
                quadVertices[0].TextureCoordinate.Y = textureS1;
                quadVertices[1].TextureCoordinate.X = textureT2;
                quadVertices[1].TextureCoordinate.Y = textureT1;
                quadVertices[2].TextureCoordinate.X = textureS2;
                quadVertices[2].TextureCoordinate.Y = textureS1;
                quadVertices[3].TextureCoordinate.X = textureS2;
                quadVertices[3].TextureCoordinate.Y = textureT1;
            }
            else
            {
                if (GuiRenderer.OverlayImages[i].Flip_H == true)
                {
                    textureS2 = 1f - (ScreenSize.X - ScreenSize.X);
                    textureT2 = 0f - (ScreenSize.X - ScreenSize.X);
                }
                if (GuiRenderer.OverlayImages[i].Flip_V == true)
                {
                    textureS1 = 1f - ScreenSize.Y - ScreenSize.Y;
                    textureT1 = 0f - ScreenSize.Y - ScreenSize.Y;
                }

                quadVertices[0].TextureCoordinate.X = textureS2;
                quadVertices[0].TextureCoordinate.Y = textureS1 + ScreenSize.Y;
                quadVertices[1].TextureCoordinate.X = textureT2;
                quadVertices[1].TextureCoordinate.Y = textureS1 + ScreenSize.Y;
                quadVertices[2].TextureCoordinate.X = textureS2;
                quadVertices[2].TextureCoordinate.Y = textureT1 + ScreenSize.Y;
                quadVertices[3].TextureCoordinate.X = textureT2;
                quadVertices[3].TextureCoordinate.Y = textureT1 + ScreenSize.Y;
            }

            // Positions use one fixed corner order: 0 top-left, 1 top-right, 2 bottom-left, 3
            // bottom-right, which every texture coordinate assignment above follows.
            quadVertices[0].Position.X = left;
            quadVertices[1].Position.X = right;
            quadVertices[2].Position.X = left;
            quadVertices[3].Position.X = right;

            quadVertices[0].Position.Y = top;
            quadVertices[1].Position.Y = top;
            quadVertices[2].Position.Y = bottom;
            quadVertices[3].Position.Y = bottom;


            Device.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList, quadVertices, 0, 4, quadIndices, 0, 2);

        }

        GameAssets.GuiEffect.Techniques[0].Passes[0].End();
        GameAssets.GuiEffect.End();

        // Switch back to displaying the final scene
        Device.RenderState.AlphaBlendEnable = false;
        // Switching to the back buffer resolves GlowTarget so its contents can be read as a
        // texture.
        Device.SetRenderTarget(0, null);
        Device.VertexDeclaration = ColorDeclaration;
        
    }
    /// <summary>
    /// Draws border images, then each panel's images and texts, then the free-standing texts, all
    /// through BasicEffect. Images are drawn one quad at a time, while glyphs are packed four
    /// vertices each into ParticleVertexPool and drawn in batches that are flushed when the tint
    /// changes, when a batch fills, at the end of each panel, and once at the end.
    /// </summary>
    static void RenderElements()
    {
        Device.RenderState.AlphaBlendEnable = true;
        // The font texture is a 16 by 16 grid of equal cells; a 256 pixel wide texture gives cells
        // 16 pixels wide, and integer division drops any remainder pixels.
        int cellWidth = GameAssets.MonospacedFontTexture.Width / 16;
        int cellHeight = GameAssets.MonospacedFontTexture.Height / 16;
        int glyphHeight;
        int glyphWidth;
        int TextCount = 0;
        int TextVertInc = 0;
        // Glyphs per batch; since each glyph takes four vertices and two triangles, a full batch
        // is 5600 vertices and 2800 triangles, so ParticleVertexPool must hold at least 5600
        // vertices and ParticleIndexPool must cover 2800 triangles.
        int limit = 1400;
        // Size of one texel in texture coordinates, used to turn pixel corners of a glyph cell
        // into 0 to 1 coordinates.
        float texelWidth = 1f / GameAssets.MonospacedFontTexture.Width;
        float texelHeight = 1f / GameAssets.MonospacedFontTexture.Height;
        // Starts with zero alpha. Zero-alpha texts are always skipped, so the first text drawn
        // always differs from lastTint and sets the tint.
        Color lastTint = new Color(255, 255, 255, 0);

        for (int i = 0; i < GuiRenderer.BorderImages.Count; i++)
        {
            
            // Fully transparent border images are skipped before any effect parameter is touched.
            if (GuiRenderer.BorderImages[i].Tint.A == 0)
            {
                continue;
            }

            GameAssets.BasicDiffuseMapParameter.SetValue(GuiRenderer.BorderImages[i].Image);
            // IsVisible acts as a one-shot flag: when set, the image is drawn this time with its
            // tint multiplied by -1 and the flag is cleared, so later calls draw it with the plain
            // tint.
            if (!GuiRenderer.BorderImages[i].IsVisible)
            {
                GameAssets.BasicTintParameter.SetValue(
                    GuiRenderer.BorderImages[i].Tint.ToVector4());
            }
            else
            {
                GuiRenderer.BorderImages[i].IsVisible = false;
                GameAssets.BasicTintParameter.SetValue(
                    GuiRenderer.BorderImages[i].Tint.ToVector4() * -1f);
            }

            GameAssets.BasicEffect.CommitChanges();

            // Same pixel to clip space mapping as RenderImageList: pixel 0 becomes -1 on X and +1
            // on Y, and Y is flipped so it grows downward.
            float left = (GuiRenderer.BorderImages[i].X * ClipScale.X) - 1.0f;
            float right = (GuiRenderer.BorderImages[i].X + GuiRenderer.BorderImages[i].Width)
                * ClipScale.X - 1.0f;
            float top = (GuiRenderer.BorderImages[i].Y * -ClipScale.Y) + 1.0f;
            float bottom = (GuiRenderer.BorderImages[i].Y + GuiRenderer.BorderImages[i].Height) *
                -ClipScale.Y + 1.0f;

            float textureSL = GuiRenderer.BorderImages[i].Src_L;
            float textureST = GuiRenderer.BorderImages[i].Src_T;
            float textureSR = GuiRenderer.BorderImages[i].Src_R;
            float textureSB = GuiRenderer.BorderImages[i].Src_B;


            // Half a texel of this image; adding it to each source coordinate samples texel
            // centres. A 64 pixel wide image gives 0.5 / 64 = 0.0078125.
            float halfWidth = 0.5f / GuiRenderer.BorderImages[i].Image.Width;
            float halfHeight = 0.5f / GuiRenderer.BorderImages[i].Image.Height;

            // In rotated mode, moving right along the quad walks the source from top to bottom,
            // and moving down walks it from right to left, since vertex 0 gets (R, T), vertex 1
            // gets (R, B) and vertex 2 gets (L, T).
            if (GuiRenderer.BorderImages[i].Rotate90 == true)
            {
                // A flip replaces the Src rectangle with the whole texture in reverse; in rotated
                // mode Flip_H changes the vertical source pair using halfWidth, and Flip_V changes
                // the horizontal pair using halfHeight.
                if (GuiRenderer.BorderImages[i].Flip_H == true)
                {
                    textureST = 1f - halfWidth - halfWidth;
                    textureSB = 0f - halfWidth - halfWidth;
                }
                if (GuiRenderer.BorderImages[i].Flip_V == true)
                {
                    textureSL = 1f - halfHeight - halfHeight;
                    textureSR = 0f - halfHeight - halfHeight;
                }

                quadVertices[0].TextureCoordinate.X = textureSR + halfWidth;
                quadVertices[0].TextureCoordinate.Y = textureST + halfHeight;
                quadVertices[1].TextureCoordinate.X = textureSR + halfWidth;
                quadVertices[1].TextureCoordinate.Y = textureSB + halfHeight;
                quadVertices[2].TextureCoordinate.X = textureSL + halfWidth;
                quadVertices[2].TextureCoordinate.Y = textureST + halfHeight;
                quadVertices[3].TextureCoordinate.X = textureSL + halfWidth;
                quadVertices[3].TextureCoordinate.Y = textureSB + halfHeight;

            }
            else
            {
                // Flip_H replaces Src_L and Src_R with the full width reversed: for a 64 pixel
                // image SL becomes 1 - 0.015625, which turns into 1 - 0.0078125 after the
                // half-texel add, and SR becomes -0.0078125. So the left edge samples the right
                // side of the texture and the source rectangle is ignored.
                if (GuiRenderer.BorderImages[i].Flip_H == true)
                {
                    textureSL = 1f - halfWidth - halfWidth;
                    textureSR = 0f - halfWidth - halfWidth;
                }
                if (GuiRenderer.BorderImages[i].Flip_V == true)
                {
                    textureST = 1f - halfHeight - halfHeight;
                    textureSB = 0f - halfHeight - halfHeight;
                }

                quadVertices[0].TextureCoordinate.X = textureSL + halfWidth;
                quadVertices[0].TextureCoordinate.Y = textureST + halfHeight;
                quadVertices[1].TextureCoordinate.X = textureSR + halfWidth;
                quadVertices[1].TextureCoordinate.Y = textureST + halfHeight;
                quadVertices[2].TextureCoordinate.X = textureSL + halfWidth;
                quadVertices[2].TextureCoordinate.Y = textureSB + halfHeight;
                quadVertices[3].TextureCoordinate.X = textureSR + halfWidth;
                quadVertices[3].TextureCoordinate.Y = textureSB + halfHeight;
            }

            quadVertices[0].Position.X = left;
            quadVertices[1].Position.X = right;
            quadVertices[2].Position.X = left;
            quadVertices[3].Position.X = right;

            quadVertices[0].Position.Y = top;
            quadVertices[1].Position.Y = top;
            quadVertices[2].Position.Y = bottom;
            quadVertices[3].Position.Y = bottom;

            // Each border image is its own draw call because its texture and tint were just
            // committed.
            Device.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList, quadVertices, 0, 4, quadIndices, 0, 2);

        }


        // Panels with zero Width draw neither their blocks nor their text.
        for (int i = 0; i < GuiRenderer.Panels.Count; i++)
        {
            if (GuiRenderer.Panels[i].Width == 0)
            {
                continue;
            }

            for (int j = 0; j < GuiRenderer.Panels[i].Images.Count; j++)
            {

                // Panel images follow the same mapping and flip rules as border images, but
                // without the one-shot IsVisible tint.
                GuiRenderer.GUI_Image image = GuiRenderer.Panels[i].Images[j];
                if (image.Tint.A == 0)
                {
                    continue;
                }
                GameAssets.BasicDiffuseMapParameter.SetValue(image.Image);
                GameAssets.BasicTintParameter.SetValue(image.Tint.ToVector4());
                GameAssets.BasicEffect.CommitChanges();

                float left = (image.X * ClipScale.X) - 1.0f;
                float right = (image.X + image.Width)
                    * ClipScale.X - 1.0f;
                float top = (image.Y * -ClipScale.Y) + 1.0f;
                float bottom = (image.Y + image.Height)
                    * -ClipScale.Y + 1.0f;

                float textureSL = image.Src_L;
                float textureST = image.Src_T;
                float textureSR = image.Src_R;
                float textureSB = image.Src_B;


                float halfWidth = 0.5f / image.Image.Width;
                float halfHeight = 0.5f / image.Image.Height;


                if (image.Rotate90 == true)
                {
                    if (image.Flip_H == true)
                    {
                        textureST = 1f - halfWidth - halfWidth;
                        textureSB = 0f - halfWidth - halfWidth;
                    }
                    if (image.Flip_V == true)
                    {
                        textureSL = 1f - halfHeight - halfHeight;
                        textureSR = 0f - halfHeight - halfHeight;
                    }

                    quadVertices[0].TextureCoordinate.X = textureSR + halfWidth;
                    quadVertices[0].TextureCoordinate.Y = textureST + halfHeight;
                    quadVertices[1].TextureCoordinate.X = textureSR + halfWidth;
                    quadVertices[1].TextureCoordinate.Y = textureSB + halfHeight;
                    quadVertices[2].TextureCoordinate.X = textureSL + halfWidth;
                    quadVertices[2].TextureCoordinate.Y = textureST + halfHeight;
                    quadVertices[3].TextureCoordinate.X = textureSL + halfWidth;
                    quadVertices[3].TextureCoordinate.Y = textureSB + halfHeight;

                }
                else
                {
                    if (image.Flip_H == true)
                    {
                        textureSL = 1f - halfWidth - halfWidth;
                        textureSR = 0f - halfWidth - halfWidth;
                    }
                    if (image.Flip_V == true)
                    {
                        textureST = 1f - halfHeight - halfHeight;
                        textureSB = 0f - halfHeight - halfHeight;
                    }

                    quadVertices[0].TextureCoordinate.X = textureSL + halfWidth;
                    quadVertices[0].TextureCoordinate.Y = textureST + halfHeight;
                    quadVertices[1].TextureCoordinate.X = textureSR + halfWidth;
                    quadVertices[1].TextureCoordinate.Y = textureST + halfHeight;
                    quadVertices[2].TextureCoordinate.X = textureSL + halfWidth;
                    quadVertices[2].TextureCoordinate.Y = textureSB + halfHeight;
                    quadVertices[3].TextureCoordinate.X = textureSR + halfWidth;
                    quadVertices[3].TextureCoordinate.Y = textureSB + halfHeight;
                }

                quadVertices[0].Position.X = left;
                quadVertices[1].Position.X = right;
                quadVertices[2].Position.X = left;
                quadVertices[3].Position.X = right;

                quadVertices[0].Position.Y = top;
                quadVertices[1].Position.Y = top;
                quadVertices[2].Position.Y = bottom;
                quadVertices[3].Position.Y = bottom;

                Device.DrawUserIndexedPrimitives(
                    PrimitiveType.TriangleList, quadVertices, 0, 4, quadIndices, 0, 2);

            }

            // Sets the tint from the panel's first text up front. The per-text colour check below
            // still sets it again whenever the colour differs from lastTint.
            if (GuiRenderer.Panels[i].Widgets.Count > 0)
            {
                GameAssets.BasicTintParameter.SetValue(
                    GuiRenderer.Panels[i].Widgets[0].TextColor.ToVector4());
                GameAssets.BasicDiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
                GameAssets.BasicEffect.CommitChanges();
            }

            GameAssets.BasicDiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);

            for (int j = 0; j < GuiRenderer.Panels[i].Widgets.Count; j++)
            {

                // Transparent texts are skipped before lastTint is updated, so they never trigger
                // a flush.
                if (GuiRenderer.Panels[i].Widgets[j].TextColor.A == 0)
                {
                    continue;
                }

                EncodedText text = GuiRenderer.Panels[i].Widgets[j];

                // Tint is one effect parameter for a whole batch, so glyphs already queued in
                // another colour are drawn first, before the new tint is set and committed.
                if (lastTint != text.TextColor)
                {
                    if (TextCount > 0)
                    {
                        Device.DrawUserIndexedPrimitives(
               PrimitiveType.TriangleList, ParticleVertexPool, 0, TextCount * 4,
               ParticleIndexPool, 0, TextCount * 2);
                        TextCount = 0;
                        TextVertInc = 0;
                    }
                    GameAssets.BasicTintParameter.SetValue(
                        text.TextColor.ToVector4());
                    GameAssets.BasicEffect.CommitChanges();
                }

                lastTint = text.TextColor;
                // Half a texel of the font texture, added to the glyph cell corners in the
                // horizontal layout so sampling stays inside the cell.
                float halfWidth = 0.5f / GameAssets.MonospacedFontTexture.Width;
                float halfHeight = 0.5f / GameAssets.MonospacedFontTexture.Height;

                // Pixel offsets of the current glyph from the text's OffsetX and OffsetY origin;
                // they start at zero for every text.
                int currentH = 0;
                int currentV = 0;


                // Horizontal layout: glyphs run left to right in rows, wrapping once currentH
                // reaches OffsetZ and stopping once currentV reaches Spacing.
                if (text.IsEnabled == false)
                {

                    for (int m = 0; m < text.EncodedBytes.Length; m++)
                    {
                        // MeasureWidth is called for every byte, and its result is used for both
                        // the width and the height of the glyph quad, so glyphs are always square
                        // on screen.
                        glyphWidth = text.MeasureWidth();
                        glyphHeight = glyphWidth;

                        // Byte 243 ends the text early; bytes after it are not drawn.
                        if (text.EncodedBytes[m] == 243)
                        {
                            break;
                        }

                        // The two table values for this byte are scaled by the cell size to give
                        // the pixel corner of its glyph cell in the font texture.
                        int charX = LookupTables.Remainders[text.EncodedBytes[m], 16] * cellWidth;
                        int charY = LookupTables.Quotients[text.EncodedBytes[m], 16] * cellHeight;

                        // Four vertices in the same corner order as image quads (top-left,
                        // top-right, bottom-left, bottom-right); TextVertInc moves by one after
                        // each vertex's Y coordinate is written.
                        ParticleVertexPool[TextVertInc].Position.X =
                          ((text.OffsetX + currentH) * ClipScale.X) - 1.0f;
                        ParticleVertexPool[TextVertInc].Position.Y =
                          ((text.OffsetY + currentV) * -ClipScale.Y) + 1.0f;
                        ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                          charX * texelWidth + halfWidth;
                        ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                          charY * texelHeight + halfHeight;

                        ParticleVertexPool[TextVertInc].Position.X =
                          ((text.OffsetX + currentH + glyphWidth) * ClipScale.X) - 1.0f;
                        ParticleVertexPool[TextVertInc].Position.Y =
                          ((text.OffsetY + currentV) * -ClipScale.Y) + 1.0f;
                        ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                          (charX + cellWidth) * texelWidth + halfWidth;
                        ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                          charY * texelHeight + halfHeight;

                        ParticleVertexPool[TextVertInc].Position.X =
                          ((text.OffsetX + currentH) * ClipScale.X) - 1.0f;
                        ParticleVertexPool[TextVertInc].Position.Y =
                          ((text.OffsetY + currentV + glyphHeight) * -ClipScale.Y) + 1.0f;
                        ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                          charX * texelWidth + halfWidth;
                        ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                          (charY + cellHeight) * texelHeight + halfHeight;

                        ParticleVertexPool[TextVertInc].Position.X =
                          ((text.OffsetX + currentH + glyphWidth) * ClipScale.X) - 1.0f;
                        ParticleVertexPool[TextVertInc].Position.Y =
                          ((text.OffsetY + currentV + glyphHeight) * -ClipScale.Y) + 1.0f;
                        ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                          (charX + cellWidth) * texelWidth + halfWidth;
                        ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                          (charY + cellHeight) * texelHeight + halfHeight;

                        // A full batch is drawn and the counters reset before the next glyph, so
                        // TextVertInc never goes past 5599.
                        TextCount++;
                        if (TextCount == limit)
                        {
                            TextCount = 0;
                            TextVertInc = 0;
                            Device.DrawUserIndexedPrimitives(
                                PrimitiveType.TriangleList, ParticleVertexPool, 0, limit * 4,
                                ParticleIndexPool, 0, limit * 2);
                        }

                        // Example: glyph size 8, OffsetZ 32 and Spacing 16 give four glyphs per
                        // row; after the eighth glyph currentV reaches 16 and the loop stops, so
                        // at most eight glyphs are drawn.
                        currentH += glyphWidth;
                        if (currentH >= text.OffsetZ)
                        {
                            currentH = 0;
                            currentV += glyphHeight;
                            if (currentV >= text.Spacing)
                            {
                                break;
                            }
                        }

                    }
                }
                else
                {
                    // Vertical layout: glyphs run top to bottom in columns, moving to the next
                    // column once currentV reaches OffsetZ and stopping once currentH reaches
                    // Spacing.
                    for (int m = 0; m < text.EncodedBytes.Length; m++)
                    {
                        glyphHeight = text.MeasureWidth();
                        glyphWidth = glyphHeight;

                        if (text.EncodedBytes[m] == 243)
                        {
                            break;
                        }

                        int charX = LookupTables.Remainders[text.EncodedBytes[m], 16] * cellWidth;
                        int charY = LookupTables.Quotients[text.EncodedBytes[m], 16] * cellHeight;

                        // Texture corners are turned a quarter turn: the top-left vertex takes the
                        // cell's bottom-left and the top-right vertex its top-left, so the glyph's
                        // top edge lands on the right side of the quad. No half-texel offset is
                        // added in this layout.
                        ParticleVertexPool[TextVertInc].Position.X =
                          ((text.OffsetX + currentH) * ClipScale.X) - 1.0f;
                        ParticleVertexPool[TextVertInc].Position.Y =
                          ((text.OffsetY + currentV) * -ClipScale.Y) + 1.0f;
                        ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                          charX * texelWidth;
                        ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                          (charY + cellHeight) * texelHeight;

                        ParticleVertexPool[TextVertInc].Position.X =
                          ((text.OffsetX + currentH + glyphWidth) * ClipScale.X) - 1.0f;
                        ParticleVertexPool[TextVertInc].Position.Y =
                          ((text.OffsetY + currentV) * -ClipScale.Y) + 1.0f;
                        ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                          charX * texelWidth;
                        ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                          charY * texelHeight;

                        ParticleVertexPool[TextVertInc].Position.X =
                          ((text.OffsetX + currentH) * ClipScale.X) - 1.0f;
                        ParticleVertexPool[TextVertInc].Position.Y =
                          ((text.OffsetY + currentV + glyphHeight) * -ClipScale.Y) + 1.0f;
                        ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                          (charX + cellWidth) * texelWidth;
                        ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                          (charY + cellHeight) * texelHeight;

                        ParticleVertexPool[TextVertInc].Position.X =
                          ((text.OffsetX + currentH + glyphWidth) * ClipScale.X) - 1.0f;
                        ParticleVertexPool[TextVertInc].Position.Y =
                          ((text.OffsetY + currentV + glyphHeight) * -ClipScale.Y) + 1.0f;
                        ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                          (charX + cellWidth) * texelWidth;
                        ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                          charY * texelHeight;

                        TextCount++;
                        if (TextCount == limit)
                        {
                            TextCount = 0;
                            TextVertInc = 0;
                            Device.DrawUserIndexedPrimitives(
                                PrimitiveType.TriangleList, ParticleVertexPool, 0, limit * 4,
                                ParticleIndexPool, 0, limit * 2);
                        }
                        // The same wrap rule as the horizontal layout, with the axes swapped:
                        // OffsetZ limits the column height and Spacing the number of columns.
                        currentV += glyphHeight;
                        if (currentV >= text.OffsetZ)
                        {
                            currentV = 0;
                            currentH += glyphWidth;
                            if (currentH >= text.Spacing)
                            {
                                break;
                            }
                        }
                    }
                }

            }

            // Queued glyphs are drawn at the end of each panel, so the next panel's image textures
            // and tints never apply to them.
            if (TextCount > 0)
            {
                Device.DrawUserIndexedPrimitives(
                    PrimitiveType.TriangleList, ParticleVertexPool, 0, TextCount * 4,
                    ParticleIndexPool, 0, TextCount * 2);
                TextCount = 0;
                TextVertInc = 0;
            }
        }

        // Free-standing texts all use the font texture. lastTint is reset, so the first text sets
        // its tint and commits the texture, whatever the last panel drew.
        GameAssets.BasicDiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
        lastTint = new Color(255, 255, 255, 0);

        // Free-standing texts use the same skip, flush-on-tint-change, layout and batching rules
        // as panel texts, sharing the TextCount and TextVertInc batch counters.
        for (int i = 0; i < EncodedText.AllTexts.Count; i++)
        {
            if (EncodedText.AllTexts[i].TextColor.A == 0)
            {
                continue;
            }

            // A tint change draws the glyphs queued so far with the old colour before switching to
            // the new one.
            if (lastTint != EncodedText.AllTexts[i].TextColor)
            {
                if (TextCount > 0)
                {
                    Device.DrawUserIndexedPrimitives(
           PrimitiveType.TriangleList, ParticleVertexPool, 0, TextCount * 4,
           ParticleIndexPool, 0, TextCount * 2);
                    TextCount = 0;
                    TextVertInc = 0;
                }
                GameAssets.BasicTintParameter.SetValue(
                    EncodedText.AllTexts[i].TextColor.ToVector4());
                GameAssets.BasicEffect.CommitChanges();
            }

            lastTint = EncodedText.AllTexts[i].TextColor;
            float halfWidth = 0.5f / GameAssets.MonospacedFontTexture.Width;
            float halfHeight = 0.5f / GameAssets.MonospacedFontTexture.Height;

            int currentH = 0;
            int currentV = 0;

            EncodedText text = EncodedText.AllTexts[i];
            // IsEnabled false selects the horizontal row layout; true selects the vertical column
            // layout below.
            if (text.IsEnabled == false)
            {

                for (int m = 0; m < text.EncodedBytes.Length; m++)
                {
                    glyphWidth = text.MeasureWidth();
                    glyphHeight = glyphWidth;

                    if (text.EncodedBytes[m] == 243)
                    {
                        break;
                    }

                    int charX = LookupTables.Remainders[text.EncodedBytes[m], 16] * cellWidth;
                    int charY = LookupTables.Quotients[text.EncodedBytes[m], 16] * cellHeight;

                    ParticleVertexPool[TextVertInc].Position.X =
                      ((text.OffsetX + currentH) * ClipScale.X) - 1.0f;
                    ParticleVertexPool[TextVertInc].Position.Y =
                      ((text.OffsetY + currentV) * -ClipScale.Y) + 1.0f;
                    ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                      charX * texelWidth + halfWidth;
                    ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                      charY * texelHeight + halfHeight;

                    ParticleVertexPool[TextVertInc].Position.X =
                      ((text.OffsetX + currentH + glyphWidth) * ClipScale.X) - 1.0f;
                    ParticleVertexPool[TextVertInc].Position.Y =
                      ((text.OffsetY + currentV) * -ClipScale.Y) + 1.0f;
                    ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                      (charX + cellWidth) * texelWidth + halfWidth;
                    ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                      charY * texelHeight + halfHeight;

                    ParticleVertexPool[TextVertInc].Position.X =
                      ((text.OffsetX + currentH) * ClipScale.X) - 1.0f;
                    ParticleVertexPool[TextVertInc].Position.Y =
                      ((text.OffsetY + currentV + glyphHeight) * -ClipScale.Y) + 1.0f;
                    ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                      charX * texelWidth + halfWidth;
                    ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                      (charY + cellHeight) * texelHeight + halfHeight;

                    ParticleVertexPool[TextVertInc].Position.X =
                      ((text.OffsetX + currentH + glyphWidth) * ClipScale.X) - 1.0f;
                    ParticleVertexPool[TextVertInc].Position.Y =
                      ((text.OffsetY + currentV + glyphHeight) * -ClipScale.Y) + 1.0f;
                    ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                      (charX + cellWidth) * texelWidth + halfWidth;
                    ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                      (charY + cellHeight) * texelHeight + halfHeight;

                    TextCount++;
                    if (TextCount == limit)
                    {
                        TextCount = 0;
                        TextVertInc = 0;
                        Device.DrawUserIndexedPrimitives(
                            PrimitiveType.TriangleList, ParticleVertexPool, 0, limit * 4,
                            ParticleIndexPool, 0, limit * 2);
                    }

                    currentH += glyphWidth;
                    if (currentH >= text.OffsetZ)
                    {
                        currentH = 0;
                        currentV += glyphHeight;
                        if (currentV >= text.Spacing)
                        {
                            break;
                        }
                    }

                }
            }
            else
            {
                // Vertical column layout with quarter-turned glyph texture corners, the same as
                // for panel texts.
                for (int m = 0; m < text.EncodedBytes.Length; m++)
                {
                    glyphHeight = text.MeasureWidth();
                    glyphWidth = glyphHeight;

                    if (text.EncodedBytes[m] == 243)
                    {
                        break;
                    }

                    int charX = LookupTables.Remainders[text.EncodedBytes[m], 16] * cellWidth;
                    int charY = LookupTables.Quotients[text.EncodedBytes[m], 16] * cellHeight;

                    ParticleVertexPool[TextVertInc].Position.X =
                      ((text.OffsetX + currentH) * ClipScale.X) - 1.0f;
                    ParticleVertexPool[TextVertInc].Position.Y =
                      ((text.OffsetY + currentV) * -ClipScale.Y) + 1.0f;
                    ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                      charX * texelWidth;
                    ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                      (charY + cellHeight) * texelHeight;

                    ParticleVertexPool[TextVertInc].Position.X =
                      ((text.OffsetX + currentH + glyphWidth) * ClipScale.X) - 1.0f;
                    ParticleVertexPool[TextVertInc].Position.Y =
                      ((text.OffsetY + currentV) * -ClipScale.Y) + 1.0f;
                    ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                      charX * texelWidth;
                    ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                      charY * texelHeight;

                    ParticleVertexPool[TextVertInc].Position.X =
                      ((text.OffsetX + currentH) * ClipScale.X) - 1.0f;
                    ParticleVertexPool[TextVertInc].Position.Y =
                      ((text.OffsetY + currentV + glyphHeight) * -ClipScale.Y) + 1.0f;
                    ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                      (charX + cellWidth) * texelWidth;
                    ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                      (charY + cellHeight) * texelHeight;

                    ParticleVertexPool[TextVertInc].Position.X =
                      ((text.OffsetX + currentH + glyphWidth) * ClipScale.X) - 1.0f;
                    ParticleVertexPool[TextVertInc].Position.Y =
                      ((text.OffsetY + currentV + glyphHeight) * -ClipScale.Y) + 1.0f;
                    ParticleVertexPool[TextVertInc].TextureCoordinate.X =
                      (charX + cellWidth) * texelWidth;
                    ParticleVertexPool[TextVertInc++].TextureCoordinate.Y =
                      charY * texelHeight;

                    TextCount++;
                    if (TextCount == limit)
                    {
                        TextCount = 0;
                        TextVertInc = 0;
                        Device.DrawUserIndexedPrimitives(
                            PrimitiveType.TriangleList, ParticleVertexPool, 0, limit * 4,
                            ParticleIndexPool, 0, limit * 2);
                    }
                    currentV += glyphHeight;
                    if (currentV >= text.OffsetZ)
                    {
                        currentV = 0;
                        currentH += glyphWidth;
                        if (currentH >= text.Spacing)
                        {
                            break;
                        }
                    }

                }
            }

        }

        // Draws whatever is left after the last text; the counters are not reset because they are
        // locals that end with the method.
        if (TextCount > 0)
        {
            Device.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList, ParticleVertexPool, 0, TextCount * 4,
                ParticleIndexPool, 0, TextCount * 2);
        }
        
    }

}
