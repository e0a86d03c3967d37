using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using System.Windows.Forms;
using AlmeDor;

/// <summary>
/// This class generates textures and texture atlases
/// </summary>
public static class TextureGenerator
{
    /// <summary>
    /// The graphics device.
    /// </summary>
    private static GraphicsDevice graphicsDevice;

    /// <summary>
    /// Generates a texture atlas for an asset.
    /// </summary>
    /// <param name="entity">the entity</param>
    public static void BuildSolidAtlas(Entity entity)
    {
        // Sorted data about the new texture atlas
        int CurrentWidth = 0, CurrentHeight = 0;
        // The atlas is fixed at 1024x1024, so only whole 128-pixel squares fit: 8 per row and 8
        // rows, 64 textures at most.
        int textureWidth = 1024, textureHeight = 1024;
        int finalTextureWidth = textureWidth, finalTextureHeight = textureHeight;
        // Every source texture must be exactly this size; any other size is reported in a message
        // box and skipped.
        int PixelWidth = 120;
        int PixelHeight = 120;
        // Each texture is framed by a border this many pixels wide on every side, so a texture
        // takes a 128x128 square (120 + 4 * 2).
        int PixelGap = 4; // Half the pixel gap per side, a full gap is for when adjacent pixels butt against each other
        int SquareWidth = PixelWidth + PixelGap * 2;
        int SquareHeight = PixelHeight + PixelGap * 2;

        // One texel in texture-coordinate space, 1/1024. Pixel positions are multiplied by this to
        // give UVs between 0 and 1.
        float texelWidth = 1f / textureWidth;
        float texelHeight = 1f / textureHeight;

        // Onto our texture shennanigans...
        string filename;
        // The atlas is created before the loop even when no texture qualifies, so an atlas is
        // always assigned, even if every entry was skipped.
        Texture2D newAtlas = new Texture2D(graphicsDevice, textureWidth, textureHeight);
        Texture2D newTexture;
        
        // For writing created texture atlases in place pixel-by-pixel
        Color[] finalTextureData = new Color[textureWidth * textureHeight];
        // This buffer is reused for every texture, which only works because every accepted texture
        // has exactly PixelWidth * PixelHeight pixels.
        Color[] openedTextureData = new Color[PixelWidth * PixelHeight];
        for (int i = 0; i < entity.Data.SolidData.Length && CurrentHeight < textureHeight; i++)
        {
            // The name of the texture to look for
            filename = BlockadeGame.CurrentDirectory + "\\" + Solid.DataList[entity.Data.SolidData[i].ID].Texture;
            // Entries that aren't ".png" or whose file is missing are skipped without a message.
            // Their Left/Top/Right/Bottom keep whatever values they had, and they take up no atlas
            // slot.
            if (FileUtil.GetFileExtension(filename) != ".png") continue;
            if (!FileUtil.FileExists(filename)) continue;

            newTexture = FileUtil.LoadTexture(graphicsDevice, filename);

            // This check is what keeps the wrap-around indexing below inside opendTextureData.
            if (newTexture.Width != PixelWidth || newTexture.Height != PixelHeight)
            {
                // A MessageBox is shown for each bad texture, so the loop blocks until the user
                // closes it.
                MessageBox.Show("ERROR: Textures must be " + PixelWidth + "x" + PixelHeight + " in size! (" + filename + ")");
                continue;
            }

            newTexture.GetData<Color>(openedTextureData);

            // Set individual pixels
            for (int x = 0; x < SquareWidth; x++)
            {
                // The source column for each atlas column wraps around. Border columns copy from
                // the opposite edge of the texture. With a gap of 4, atlas x = 0 reads source
                // column 116, x = 4 reads column 0, and x = 124 reads column 0 again. Because
                // neighbouring texels come from the tile itself, filtering at the edges blends as
                // if the texture repeats, not with the next square.
                int newWidth;
                if (x < PixelGap)
                {
                    // x in [0, PixelGap) maps to the last PixelGap columns: 0 - 4 + 120 = 116.
                    newWidth = x - PixelGap + PixelWidth;
                }
                else if (x >= PixelGap + PixelWidth)
                {
                    // x in [PixelGap + PixelWidth, SquareWidth) maps to the first PixelGap
                    // columns: 124 - 4 - 120 = 0.
                    newWidth = x - PixelGap - PixelWidth;
                }
                else
                {
                    newWidth = x - PixelGap;
                }
                for (int y = 0; y < SquareHeight; y++)
                {
                    // The rows use the same wrap-around as the columns. The comparisons use
                    // PixelWidth where PixelHeight would be expected, which gives the same result
                    // only while the two are equal.
                    int newY;
                    if (y < PixelGap)
                    {
                        newY = y - PixelGap + PixelHeight;
                    }
                    else if (y >= PixelGap + PixelWidth)
                    {
                        newY = y - PixelGap - PixelWidth;
                    }
                    else
                    {
                        newY = y - PixelGap;
                    }
                    // The destination index is row-major in the 1024-wide atlas. Textures past
                    // the 64 squares that fill the atlas are left out by the loop's test.
                    finalTextureData[CurrentWidth + x + (CurrentHeight + y) * textureWidth] = openedTextureData[newWidth + newY * PixelWidth];
                }
            }

            // Set the new position values for the texture
            entity.Data.SolidData[i].Left   =  (CurrentWidth  + PixelGap)                * texelWidth;
            // UVs point at the inner 120x120 area and leave out the border. For the first square:
            // Left = Top = 4/1024 and Right = Bottom = 124/1024.
            entity.Data.SolidData[i].Top    =  (CurrentHeight + PixelGap)                * texelHeight;
            entity.Data.SolidData[i].Bottom =  (CurrentHeight - PixelGap + SquareHeight) * texelHeight;
            // CurrentWidth is advanced before Right is computed, so Right is measured from the end
            // of the square minus the gap.
            CurrentWidth                  += SquareWidth;
            entity.Data.SolidData[i].Right  =  (CurrentWidth  - PixelGap)                * texelWidth;

            // If outside of the width of the texture, make a new line
            if (CurrentWidth == textureWidth)
            {
                CurrentWidth -= textureWidth;
                CurrentHeight += SquareHeight;
            }
        }

        // This fills every unused slot after the last texture up to the end of the atlas. Only the
        // top-left pixel of each empty square is set to black; the rest keep the array's default
        // color.
        if (CurrentWidth != textureWidth && CurrentHeight != textureHeight)
        {
            do {
                finalTextureData[CurrentWidth + CurrentHeight * textureWidth] = Color.Black;
                CurrentWidth += SquareWidth;
                // When the last row is finished, CurrentHeight reaches textureHeight and the loop
                // ends. This also depends on 1024 being a multiple of SquareHeight.
                if (CurrentWidth == textureWidth && CurrentHeight != textureHeight)
                {
                    CurrentWidth -= textureWidth;
                    CurrentHeight += SquareHeight;
                }
            }
            while (CurrentWidth != textureWidth && CurrentHeight != textureHeight);
        }

        // Finally set all the pixel colors at the end
        newAtlas.SetData(finalTextureData);

        // Set into the generative textures
        entity.Data.Textures_Solids[0] = newAtlas;
    }

    /// <summary>
    /// Loads the skybox textures.
    /// </summary>
    public static void LoadSkyboxTextures()
    {        
        // Each of the six faces goes through the same steps. A PNG is preferred. Otherwise a JPG
        // is loaded and saved back as a PNG, so later runs take the PNG path. If neither file
        // exists, the face gets the shared black fill texture.
        string fullFilename = BlockadeGame.CurrentDirectory + "\\Content\\skybox\\skybox-stars-up";
        FileStream inputFile;

        if (File.Exists(fullFilename + ".png"))
        {
            // The FileStream is never closed or disposed here, so the file handle stays open after
            // loading.
            inputFile = new FileStream(fullFilename + ".png", FileMode.Open);
            GameAssets.PlaceholderSpriteE.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
        }
        else if (File.Exists(fullFilename + ".jpg"))
        {
            inputFile = new FileStream(fullFilename + ".jpg", FileMode.Open);
            GameAssets.PlaceholderSpriteE.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
            // This writes a new file into the content folder, so the first run with only JPGs
            // changes what is on disk.
            GameAssets.PlaceholderSpriteE.Texture.Save(fullFilename + ".png", ImageFileFormat.Png);
        }
        else
        {
            GameAssets.PlaceholderSpriteE.Texture = GameAssets.BlackFillTexture;
        }

        // The down face goes to sprite F. Here and below, the face-to-sprite mapping is set only
        // by these assignments: up E, down F, north C, south D, west A, east B.
        fullFilename = BlockadeGame.CurrentDirectory + "\\Content\\skybox\\skybox-stars-down";

        if (File.Exists(fullFilename + ".png"))
        {
            inputFile = new FileStream(fullFilename + ".png", FileMode.Open);
            GameAssets.PlaceholderSpriteF.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
        }
        else if (File.Exists(fullFilename + ".jpg"))
        {
            inputFile = new FileStream(fullFilename + ".jpg", FileMode.Open);
            GameAssets.PlaceholderSpriteF.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
            GameAssets.PlaceholderSpriteF.Texture.Save(fullFilename + ".png", ImageFileFormat.Png);
        }
        else
        {
            GameAssets.PlaceholderSpriteF.Texture = GameAssets.BlackFillTexture;
        }

        fullFilename = BlockadeGame.CurrentDirectory + "\\Content\\skybox\\skybox-stars-north";

        if (File.Exists(fullFilename + ".png"))
        {
            inputFile = new FileStream(fullFilename + ".png", FileMode.Open);
            GameAssets.PlaceholderSpriteC.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
        }
        else if (File.Exists(fullFilename + ".jpg"))
        {
            inputFile = new FileStream(fullFilename + ".jpg", FileMode.Open);
            GameAssets.PlaceholderSpriteC.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
            GameAssets.PlaceholderSpriteC.Texture.Save(fullFilename + ".png", ImageFileFormat.Png);
        }
        else
        {
            GameAssets.PlaceholderSpriteC.Texture = GameAssets.BlackFillTexture;
        }

        fullFilename = BlockadeGame.CurrentDirectory + "\\Content\\skybox\\skybox-stars-south";

        if (File.Exists(fullFilename + ".png"))
        {
            inputFile = new FileStream(fullFilename + ".png", FileMode.Open);
            GameAssets.PlaceholderSpriteD.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
        }
        else if (File.Exists(fullFilename + ".jpg"))
        {
            inputFile = new FileStream(fullFilename + ".jpg", FileMode.Open);
            GameAssets.PlaceholderSpriteD.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
            GameAssets.PlaceholderSpriteD.Texture.Save(fullFilename + ".png", ImageFileFormat.Png);
        }
        else
        {
            GameAssets.PlaceholderSpriteD.Texture = GameAssets.BlackFillTexture;
        }

        fullFilename = BlockadeGame.CurrentDirectory + "\\Content\\skybox\\skybox-stars-west";

        if (File.Exists(fullFilename + ".png"))
        {
            inputFile = new FileStream(fullFilename + ".png", FileMode.Open);
            GameAssets.PlaceholderSpriteA.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
        }
        else if (File.Exists(fullFilename + ".jpg"))
        {
            inputFile = new FileStream(fullFilename + ".jpg", FileMode.Open);
            GameAssets.PlaceholderSpriteA.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
            GameAssets.PlaceholderSpriteA.Texture.Save(fullFilename + ".png", ImageFileFormat.Png);

        }
        else
        {
            GameAssets.PlaceholderSpriteA.Texture = GameAssets.BlackFillTexture;
        }

        fullFilename = BlockadeGame.CurrentDirectory + "\\Content\\skybox\\skybox-stars-east";

        if (File.Exists(fullFilename + ".png"))
        {
            inputFile = new FileStream(fullFilename + ".png", FileMode.Open);
            GameAssets.PlaceholderSpriteB.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
        }
        else if (File.Exists(fullFilename + ".jpg"))
        {
            inputFile = new FileStream(fullFilename + ".jpg", FileMode.Open);
            GameAssets.PlaceholderSpriteB.Texture = Texture2D.FromFile(graphicsDevice, inputFile);
            GameAssets.PlaceholderSpriteB.Texture.Save(fullFilename + ".png", ImageFileFormat.Png);

        }
        else
        {
            GameAssets.PlaceholderSpriteB.Texture = GameAssets.BlackFillTexture;
        }
    }

    /// <summary>
    /// Shelf packing. Sprites are sorted largest first and laid out left to right in rows; a new
    /// row starts when a sprite is too wide or has a different height. When the rows go past the
    /// atlas height, the collected sprites are baked into an atlas. Each sprite's Texture is
    /// replaced by the atlas it was baked into, and its OffsetX/OffsetY/Scale/Alpha are set as UVs.
    /// textures must not be empty, because textures[0] is read before the loop.
    /// </summary>
    public static void PackTextures(List<SpriteHandle> textures, Rectangle atlasDimensions, out List<TextureHolder> atlases)
    {
        // UVs are pixel positions times these values. For example, in a 512-wide atlas a sprite at
        // x = 128 and 64 pixels wide gets OffsetX 0.25 and Scale 0.375.
        float texelWidth = 1f / atlasDimensions.Width;
        float texelHeight = 1f / atlasDimensions.Height;

        // Sort the textures by size, largest first
        textures.Sort(SortAtlasTextures);

        List<SpriteHandle> newImages = new List<SpriteHandle>();
        atlases = new List<TextureHolder>();

        int currentWidth = 0;
        int currentHeight = 0;
        int currentLine = 0;
        int atlasCount = 0;
        int idealHeight = 0;
        // idealHeight is the height of the current row. A sprite of any other height forces a new
        // row.
        idealHeight = textures[0].Texture.Height;

        // Pack the textures in!
        do
        {
            // Set this texture's texture mapping
            textures[currentLine].OffsetX = currentWidth * texelWidth;
            // The UVs are computed before the overflow checks, so a sprite that causes a wrap
            // keeps coordinates from the row it was first placed in.
            textures[currentLine].OffsetY = currentHeight * texelHeight;
            textures[currentLine].Scale = (currentWidth + textures[currentLine].Texture.Width) * texelWidth;
            textures[currentLine].Alpha = (currentHeight + textures[currentLine].Texture.Height) * texelHeight;

            // Manage the values for the next pixel
            currentWidth += textures[currentLine].Texture.Width;
            // After a wrap, idealHeight becomes the current sprite's height, and the next row is
            // measured in that height.
            if (!(currentWidth <= atlasDimensions.Width && textures[currentLine].Texture.Height == idealHeight))
            {
                currentWidth = 0;
                currentHeight += idealHeight;
                idealHeight = textures[currentLine].Texture.Height;
            }

            // Add to the current list of textures for the texture atlas
            newImages.Add(textures[currentLine]);

            // If the atlas is full,
            if (!(currentHeight <= atlasDimensions.Height))
            {
                // reset the idealheight,
                idealHeight = textures[0].Texture.Height;

                Texture2D newAtlas = new Texture2D(graphicsDevice, atlasDimensions.Width, atlasDimensions.Height);
                Color[] atlasData = new Color[newAtlas.Width * newAtlas.Height];

                int atlasWidth     = 0;
                int atlasHeight    = 0;
                int offsetWidth    = 0;
                int offsetHeight   = 0;
                int textureDataIndex;
                int atlasDataIndex;

                // then bake the textures into the atlas,
                for (int tex = 0; tex < newImages.Count; tex++)
                {
                    // Pixel data is read from the sprite's own texture. Because of this, the atlas
                    // must be baked before Texture is replaced on the lines below.
                    Color[] textureData = new Color[newImages[tex].Texture.Width * newImages[tex].Texture.Height];
                    newImages[tex].Texture.GetData(textureData);

                    for (int y = 0; y < newImages[tex].Texture.Height; y++)
                    {
                        for (int x = 0; x < newImages[tex].Texture.Width; x++)
                        {
                            atlasDataIndex = offsetWidth + x + (offsetHeight + y) * newAtlas.Width;
                            textureDataIndex = x + y * newImages[tex].Texture.Width;
                            atlasData[atlasDataIndex] = textureData[textureDataIndex];
                        }
                    }

                    atlasWidth += newImages[tex].Texture.Width;
                    if (!(atlasWidth <= atlasDimensions.Width && newImages[tex].Texture.Height == idealHeight))
                    {
                        atlasWidth = 0;
                        atlasHeight += idealHeight;
                    }
                    idealHeight = newImages[tex].Texture.Height;
                    offsetWidth = atlasWidth;
                    offsetHeight = atlasHeight;
                    // From here on this SpriteHandle points at the shared atlas, and its own
                    // texture is no longer referenced here.
                    newImages[tex].Texture = null;
                    newImages[tex].Texture = newAtlas;
                }

                // atlasCount is only incremented and is not returned.
                atlasCount++;

                // set the data,
                newAtlas.SetData(atlasData);

                atlases.Add(new TextureHolder(newAtlas));
                // The next atlas starts with none of the sprites baked into this one.
                newImages.Clear();
                currentWidth = 0;
                currentHeight = 0;
            }

            // and finally, increment!
            currentLine++;
        }
        while (!(currentLine >= textures.Count));

        // Bake the last set of textures if there are any textures left over
        if (!(currentWidth == 0 && currentHeight == 0))
        {
            idealHeight = textures[0].Texture.Height;

            Texture2D newAtlas = new Texture2D(graphicsDevice, atlasDimensions.Width, atlasDimensions.Height);
            Color[] atlasData = new Color[newAtlas.Width * newAtlas.Height];

            int atlasWidth     = 0;
            int atlasHeight    = 0;
            int offsetWidth    = 0;
            int offsetHeight   = 0;
            int textureDataIndex;
            int atlasDataIndex;

            // then bake the textures into the atlas,
            for (int tex = 0; tex < newImages.Count; tex++)
            {
                Color[] textureData = new Color[newImages[tex].Texture.Width * newImages[tex].Texture.Height];
                newImages[tex].Texture.GetData(textureData);

                for (int y = 0; y < newImages[tex].Texture.Height; y++)
                {
                    for (int x = 0; x < newImages[tex].Texture.Width; x++)
                    {
                        atlasDataIndex = offsetWidth + x + (offsetHeight + y) * newAtlas.Width;
                        textureDataIndex = x + y * newImages[tex].Texture.Width;
                        atlasData[atlasDataIndex] = textureData[textureDataIndex];
                    }
                }

                atlasWidth += newImages[tex].Texture.Width;
                // The same row test as in the main loop, so the sprites land where their UVs point.
                if (!(atlasWidth <= atlasDimensions.Width && newImages[tex].Texture.Height == idealHeight))
                {
                    atlasWidth = 0;
                    atlasHeight += idealHeight;
                }
                idealHeight = newImages[tex].Texture.Height;
                offsetWidth = atlasWidth;
                offsetHeight = atlasHeight;
                newImages[tex].Texture = null;
                newImages[tex].Texture = newAtlas;
            }

            atlasCount++;

            // and set the data finally
            newAtlas.SetData(atlasData);

            atlases.Add(new TextureHolder(newAtlas));
            currentWidth = 0;
            currentHeight = 0;
        }
    }

    /// <summary>
    /// This is a descending comparison for List.Sort: a larger width + height sorts first. A 64x64
    /// sprite (128) comes before 100x20 (120). Ties return 0, and their order is not preserved,
    /// because List.Sort is not stable.
    /// </summary>
    private static int SortAtlasTextures(SpriteHandle a, SpriteHandle b)
    {
        int sumA = a.Texture.Width + a.Texture.Height;
        int sumB = b.Texture.Width + b.Texture.Height;

        if (sumA < sumB)
        {
            return 1;
        }
        else if (sumA > sumB)
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Takes in a graphics device and creates a gradient texture.
    /// </summary>
    /// <param name="graphicsDevice">The graphics device to create textures with.</param>
    /// <param name="newTexture">The output texture.</param>
    /// <param name="colorIn">The color the gradient starts from.</param>
    /// <param name="colorOut">The color the gradient fades to.</param>
    /// <param name="newWidth">The width of the texture.</param>
    /// <param name="newHeight">The height of the texture.</param>
    public static void CreateGradientTexture(GraphicsDevice graphicsDevice, out Texture2D newTexture, Color colorIn, Color colorOut, int newWidth, int newHeight)
    {
        // A zero width or height produces no texture, and the out value is null. Negative sizes
        // are not caught here.
        if (newWidth != 0 && newHeight != 0)
        {
            // Do some math to find the deep texture center
            int wx = 0;
            int wy = 0;
            // The top half runs from colorIn to colorOut. In the bottom half, the left side is
            // colorOut and the right side is colorIn. With a height of 1, halfHeight is 0 and
            // halfDistance is infinity, but the top half is then empty, so that value is never
            // used.
            int halfWidth = newWidth / 2;
            int halfHeight = newHeight / 2;
            float halfDistance = 1f / halfHeight;
            Color[] colorData = new Color[newWidth * newHeight];

            for (int i = 0; i < colorData.Length; i++)
            {
                // Get position
                if (wy < halfHeight)
                {
                    // Linear fade by row. With a height of 100, row 25 gives a ratio of 0.5, an
                    // even mix of the two colors.
                    float halfRatio = halfDistance * wy;
                    float halfRatio2 = 1f - halfRatio;
                    colorData[i].R = (byte)(colorOut.R * halfRatio + colorIn.R * halfRatio2);
                    colorData[i].G = (byte)(colorOut.G * halfRatio + colorIn.G * halfRatio2);
                    colorData[i].B = (byte)(colorOut.B * halfRatio + colorIn.B * halfRatio2);
                    colorData[i].A = (byte)(colorOut.A * halfRatio + colorIn.A * halfRatio2);
                }
                else
                {
                    if (wx < halfWidth)
                    {
                        colorData[i] = colorOut;
                    }
                    else
                    {
                        colorData[i] = colorIn;
                    }
                }

                // Setup for next iteration
                wx++;
                // i walks the pixels in row-major order, and wx/wy follow the column and row
                // without a division per pixel.
                if (wx >= newWidth)
                {
                    wx -= newWidth;
                    wy += 1;
                }
            }

            newTexture = new Texture2D(graphicsDevice, newWidth, newHeight);
            newTexture.SetData(colorData);
        }
        else
        {
            newTexture = null;
        }
    }

    /// <summary>
    /// Takes in a graphics device and creates a gradient texture with noise.
    /// </summary>
    /// <param name="graphicsDevice">The graphics device to create textures with.</param>
    /// <param name="newTexture">The output texture.</param>
    /// <param name="colorIn">The color the gradient starts from.</param>
    /// <param name="colorOut">The color the gradient fades to.</param>
    /// <param name="newWidth">The width of the texture.</param>
    /// <param name="newHeight">The height of the texture.</param>
    public static void CreateBorderedGradientTexture(GraphicsDevice graphicsDevice, out Texture2D newTexture, Color colorIn, Color colorOut, int newWidth, int newHeight)
    {
        if (newWidth != 0 && newHeight != 0)
        {
            // Do some math to find the deep texture center
            int texelTotalWidth = 0;
            int texelTotalHeight = 0;
            // The gradient layout is the same as in CreateGradientTexture.
            int halfWidth = newWidth / 2;
            int halfHeight = newHeight / 2;
            float halfDistance = 1f / halfHeight;
            Color[] colorData = new Color[newWidth * newHeight];

            for (int i = 0; i < colorData.Length; i++)
            {
                // Get position
                if (texelTotalHeight < halfHeight)
                {
                    float halfRatio = halfDistance * texelTotalHeight;
                    float halfRatio2 = 1f - halfRatio;
                    colorData[i].R = (byte)(colorOut.R * halfRatio + colorIn.R * halfRatio2);
                    colorData[i].G = (byte)(colorOut.G * halfRatio + colorIn.G * halfRatio2);
                    colorData[i].B = (byte)(colorOut.B * halfRatio + colorIn.B * halfRatio2);
                    colorData[i].A = (byte)(colorOut.A * halfRatio + colorIn.A * halfRatio2);
                }
                else
                {
                    if (texelTotalWidth < halfWidth)
                        colorData[i] = colorOut;
                    else
                        colorData[i] = colorIn;
                }

                // Setup for next iteration
                texelTotalWidth++;
                if (texelTotalWidth >= newWidth)
                {
                    texelTotalWidth -= newWidth;
                    texelTotalHeight += 1;
                }
            }

            // Add noise to three of the four quadrants
            RadialNoise(ref colorData, ref newWidth, 0, 0, halfWidth, halfHeight, 8, 8, 3, Color.White, new Color(8, 2, 127, 0), Color.White, Color.DarkBlue);
            RadialNoise(ref colorData, ref newWidth, halfWidth, 0, halfWidth, halfHeight, 8, 8, 3, Color.White, new Color(8, 2, 127, 0), Color.White, Color.DarkBlue);
            // newWidth is passed by ref but is not changed by the overloads shown, so the value is
            // still valid for the Texture2D below.
            RadialNoise(ref colorData, ref newWidth, halfWidth, halfHeight, halfWidth, halfHeight, 8, 8, 3, Color.White, Color.DarkBlue);

            newTexture = new Texture2D(graphicsDevice, newWidth, newHeight);
            newTexture.SetData(colorData);
        }
        else
        {
            newTexture = null;
        }
    }

    /// <summary>
    /// Takes in a graphics device and creates a gradient texture with noise.
    /// </summary>
    /// <param name="graphicsDevice">The graphics device to create textures with.</param>
    /// <param name="newTexture">The output texture.</param>
    /// <param name="colorIn">The color the gradient starts from.</param>
    /// <param name="colorOut">The color the gradient fades to.</param>
    /// <param name="newWidth">The width of the texture.</param>
    /// <param name="newHeight">The height of the texture.</param>
    /// <param name="noiseWidth">The number of noise points across each noisy quadrant.</param>
    /// <param name="noiseHeight">The number of noise points down each noisy quadrant.</param>
    public static void CreateNoisyGradientTexture(GraphicsDevice graphicsDevice, out Texture2D newTexture, Color colorIn, Color colorOut, int newWidth, int newHeight, int noiseWidth, int noiseHeight)
    {
        if (newWidth != 0 && newHeight != 0)
        {
            // Do some math to find the deep texture center
            int texelTotalWidth = 0;
            int texelTotalHeight = 0;
            int halfWidth = newWidth / 2;
            int halfHeight = newHeight / 2;
            float halfDistance = 1f / halfHeight;
            Color[] colorData = new Color[newWidth * newHeight];

            for (int i = 0; i < colorData.Length; i++)
            {
                // Get position
                if (texelTotalHeight < halfHeight)
                {
                    float halfRatio = halfDistance * texelTotalHeight;
                    float halfRatio2 = 1f - halfRatio;
                    colorData[i].R = (byte)(colorOut.R * halfRatio + colorIn.R * halfRatio2);
                    colorData[i].G = (byte)(colorOut.G * halfRatio + colorIn.G * halfRatio2);
                    colorData[i].B = (byte)(colorOut.B * halfRatio + colorIn.B * halfRatio2);
                    colorData[i].A = (byte)(colorOut.A * halfRatio + colorIn.A * halfRatio2);
                }
                else
                {
                    if (texelTotalWidth < halfWidth)
                        colorData[i] = colorOut;
                    else
                        colorData[i] = colorIn;
                }

                // Setup for next iteration
                texelTotalWidth++;
                if (texelTotalWidth >= newWidth)
                {
                    texelTotalWidth -= newWidth;
                    texelTotalHeight += 1;
                }
            }

            // Add noise to three of the four quadrants
            RadialNoise(ref colorData, ref newWidth, 0, 0, halfWidth, halfHeight, noiseWidth, noiseHeight, 3, Color.White, new Color(8, 2, 127, 0), Color.White, Color.DarkBlue);
            RadialNoise(ref colorData, ref newWidth, halfWidth, 0, halfWidth, halfHeight, noiseWidth, noiseHeight, 3, Color.White, new Color(8, 2, 127, 0), Color.White, Color.DarkBlue);
            RadialNoise(ref colorData, ref newWidth, halfWidth, halfHeight, halfWidth, halfHeight, noiseWidth, noiseHeight, 3, Color.White, Color.DarkBlue);

            newTexture = new Texture2D(graphicsDevice, newWidth, newHeight);
            newTexture.SetData(colorData);
        }
        else
        {
            newTexture = null;
        }
    }

    /// <summary>
    /// A function that inserts a square chunk of noise into the middle of a gradient texture.
    /// </summary>
    /// <param name="colorArray">The entirety of the color array of the texture.</param>
    /// <param name="textureWidth">The width of the entire texture.</param>
    /// <param name="chunkLeft">The left position of the starting point of the chunk it's given to write to.</param>
    /// <param name="chunkTop">The top position of the starting point of the chunk it's given to write to.</param>
    /// <param name="chunkWidth">The width of the chunk of the texture it's given to write to.</param>
    /// <param name="chunkHeight">The height of the chunk of the texture it's given to write to.</param>
    /// <param name="desiredWidth">The desired width of the noise, must be broken down into pixels according to width/count.</param>
    /// <param name="desiredHeight">The desired height of the noise, must be broken down into pixels according to height/count.</param>
    /// <param name="padding">A padding to give the noise on all sides.</param>
    private static void RadialNoise(ref Color[] colorArray, ref int textureWidth, int chunkLeft, int chunkTop, int chunkWidth, int chunkHeight, int desiredWidth, int desiredHeight, int padding)
    {
        // Don't allow textures to be zero
        if (!(!(chunkWidth == 0 || chunkHeight == 0 || desiredWidth == 0 || desiredHeight == 0)))
            return;

        // Some values
        float incrementWidth = (float)chunkWidth / (float)desiredWidth;
        float incrementHeight = (float)chunkHeight / (float)desiredHeight;

        // some iteration values
        for (int w = 0; w < desiredWidth; w++)
        {
            for (int h = 0; h < desiredHeight; h++)
            {
                // float values
                float noiseLeft = chunkLeft + incrementWidth * w + padding;
                float noiseTop = chunkTop + incrementHeight * h + padding;

                // add in noise
                noiseLeft += BlockadeGame.Random.Next(Math.Max(0, (int)incrementWidth - padding * 2));
                noiseTop += BlockadeGame.Random.Next(Math.Max(0, (int)incrementHeight - padding * 2));

                // Set the corresponding pixel
                colorArray[(int)noiseLeft + (int)noiseTop * textureWidth] = Color.White;
            }
        }
    }

    /// <summary>
    /// A function that inserts a square chunk of noise into the middle of a gradient texture.
    /// </summary>
    /// <param name="colorArray">The entirety of the color array of the texture.</param>
    /// <param name="textureWidth">The width of the entire texture.</param>
    /// <param name="chunkLeft">The left position of the starting point of the chunk it's given to write to.</param>
    /// <param name="chunkTop">The top position of the starting point of the chunk it's given to write to.</param>
    /// <param name="chunkWidth">The width of the chunk of the texture it's given to write to.</param>
    /// <param name="chunkHeight">The height of the chunk of the texture it's given to write to.</param>
    /// <param name="desiredWidth">The desired width of the noise, must be broken down into pixels according to width/count.</param>
    /// <param name="desiredHeight">The desired height of the noise, must be broken down into pixels according to height/count.</param>
    /// <param name="padding">A padding to give the noise on all sides.</param>
    /// <param name="colorPrimary">The primary light color of the noise.</param>
    /// <param name="colorSecondary">The secondary dark color of the noise.</param>
    private static void RadialNoise(ref Color[] colorArray, ref int textureWidth, int chunkLeft, int chunkTop, int chunkWidth, int chunkHeight, int desiredWidth, int desiredHeight, int padding, Color colorPrimary, Color colorSecondary)
    {
        // Don't allow textures to be zero
        if (!(!(colorArray.Length == 0 || chunkWidth == 0 || chunkHeight == 0 || desiredWidth == 0 || desiredHeight == 0 || textureWidth == 0)))
            return;

        // Some values
        Color clearColor = Color.White;
        Color colorCache = Color.White;
        Color colorCache2 = Color.White;
        float incrementWidth = (float)chunkWidth / (float)desiredWidth;
        float incrementHeight = (float)chunkHeight / (float)desiredHeight;

        // some iteration values
        for (int w = 0; w < desiredWidth; w++)
        {
            for (int h = 0; h < desiredHeight; h++)
            {
                // float values
                float noiseLeft = chunkLeft + incrementWidth * w + padding;
                float noiseTop = chunkTop + incrementHeight * h + padding;

                // add in noise
                noiseLeft += BlockadeGame.Random.Next(Math.Max(0, (int)incrementWidth - padding * 2));
                noiseTop += BlockadeGame.Random.Next(Math.Max(0, (int)incrementHeight - padding * 2));

                // Set the corresponding pixel
                int textureIndex = (int)noiseLeft + (int)noiseTop * textureWidth;
                // A random mix between the primary and secondary colors for each dot.
                float tick = (float)BlockadeGame.Random.NextDouble();
                float tick2 = 1f - tick;
                colorCache.R = (byte)(colorPrimary.R * tick + colorSecondary.R * tick2);
                colorCache.G = (byte)(colorPrimary.G * tick + colorSecondary.G * tick2);
                colorCache.B = (byte)(colorPrimary.B * tick + colorSecondary.B * tick2);
                colorCache.A = (byte)(colorPrimary.A * tick + colorSecondary.A * tick2);
                // Converts an alpha byte to a weight from 0 to 1. For example, alpha 255 gives 1,
                // which fully replaces the existing color.
                float ratio1 = 1f / 255f;
                tick = ratio1 * clearColor.A;
                tick2 = 1f - tick;
                colorCache2.R = (byte)(colorCache.R * tick + clearColor.R * tick2);
                colorCache2.G = (byte)(colorCache.G * tick + clearColor.G * tick2);
                colorCache2.B = (byte)(colorCache.B * tick + clearColor.B * tick2);
                colorCache2.A = clearColor.A;
                tick = ratio1 * colorCache2.A;
                tick2 = 1f - tick;
                colorCache2.R = (byte)(colorCache2.R * tick + colorArray[textureIndex].R * tick2);
                colorCache2.G = (byte)(colorCache2.G * tick + colorArray[textureIndex].G * tick2);
                colorCache2.B = (byte)(colorCache2.B * tick + colorArray[textureIndex].B * tick2);
                // The stored pixel is always fully opaque, whatever the alpha of the input.
                colorCache2.A = 255;
                colorArray[textureIndex] = colorCache2;
            }
        }
    }

    /// <summary>
    /// A function that inserts a square chunk of noise into the middle of a gradient texture.
    /// </summary>
    /// <param name="colorArray">The entirety of the color array of the texture.</param>
    /// <param name="textureWidth">The width of the entire texture.</param>
    /// <param name="chunkLeft">The left position of the starting point of the chunk it's given to write to.</param>
    /// <param name="chunkTop">The top position of the starting point of the chunk it's given to write to.</param>
    /// <param name="chunkWidth">The width of the chunk of the texture it's given to write to.</param>
    /// <param name="chunkHeight">The height of the chunk of the texture it's given to write to.</param>
    /// <param name="desiredWidth">The desired width of the noise, must be broken down into pixels according to width/count.</param>
    /// <param name="desiredHeight">The desired height of the noise, must be broken down into pixels according to height/count.</param>
    /// <param name="padding">A padding to give the noise on all sides.</param>
    /// <param name="colorPrimaryA">The color of the noise at the top of the chunk.</param>
    /// <param name="colorSecondaryA">The color of the noise at the bottom of the chunk.</param>
    /// <param name="colorPrimaryB">The primary light color used to lighten or darken the noise.</param>
    /// <param name="colorSecondaryB">The secondary dark color used to lighten or darken the noise.</param>
    private static void RadialNoise(ref Color[] colorArray, ref int textureWidth, int chunkLeft, int chunkTop, int chunkWidth, int chunkHeight, int desiredWidth, int desiredHeight, int padding, Color colorPrimaryA, Color colorSecondaryA, Color colorPrimaryB, Color colorSecondaryB)
    {
        // Don't allow textures to be zero
        if (!(!(colorArray.Length == 0 || chunkWidth == 0 || chunkHeight == 0 || desiredWidth == 0 || desiredHeight == 0 || textureWidth == 0)))
            return;

        // Some values
        Color colorCache = Color.White;
        Color colorCache2 = Color.White;
        Color colorCache3 = Color.White;
        float incrementWidth = (float)chunkWidth / (float)desiredWidth;
        float incrementHeight = (float)chunkHeight / (float)desiredHeight;

        // some iteration values
        for (int w = 0; w < desiredWidth; w++)
        {
            for (int h = 0; h < desiredHeight; h++)
            {
                // float values
                float noiseLeft = chunkLeft + incrementWidth * w + padding;
                float noiseTop = chunkTop + incrementHeight * h + padding;

                // add in noise
                noiseLeft += BlockadeGame.Random.Next(Math.Max(0, (int)incrementWidth - padding * 2));
                noiseTop += BlockadeGame.Random.Next(Math.Max(0, (int)incrementHeight - padding * 2));

                // Find the pixel corresponding to the texture
                int textureIndex = (int)noiseLeft + (int)noiseTop * textureWidth;

                // To lighten or darken?
                float tick = 1f / chunkHeight * (noiseTop - chunkTop);
                float tick2 = 1f - tick;
                colorCache.R = (byte)(colorSecondaryA.R * tick + colorPrimaryA.R * tick2);
                colorCache.G = (byte)(colorSecondaryA.G * tick + colorPrimaryA.G * tick2);
                colorCache.B = (byte)(colorSecondaryA.B * tick + colorPrimaryA.B * tick2);
                colorCache.A = (byte)(colorSecondaryA.A * tick + colorPrimaryA.A * tick2);

                // New color to lighten or darken specific positions of the texture
                tick = (float)BlockadeGame.Random.NextDouble();
                tick2 = 1f - tick;
                colorCache2.R = (byte)(colorPrimaryB.R * tick + colorSecondaryB.R * tick2);
                colorCache2.G = (byte)(colorPrimaryB.G * tick + colorSecondaryB.G * tick2);
                colorCache2.B = (byte)(colorPrimaryB.B * tick + colorSecondaryB.B * tick2);
                colorCache2.A = (byte)(colorPrimaryB.A * tick + colorSecondaryB.A * tick2);

                // This part has the ability to erase texel colors
                float ratio1 = (1f / 255f);
                tick = ratio1 * colorCache.A;
                tick2 = 1f - tick;
                colorCache3.R = (byte)(colorCache2.R * tick + colorCache.R * tick2);
                colorCache3.G = (byte)(colorCache2.G * tick + colorCache.G * tick2);
                colorCache3.B = (byte)(colorCache2.B * tick + colorCache.B * tick2);
                colorCache3.A = colorCache.A;

                // This part blends the resulting color on top of the existing texture color
                tick = ratio1 * colorCache3.A;
                tick2 = 1f - tick;
                colorCache3.R = (byte)(colorCache3.R * tick + colorArray[textureIndex].R * tick2);
                colorCache3.G = (byte)(colorCache3.G * tick + colorArray[textureIndex].G * tick2);
                colorCache3.B = (byte)(colorCache3.B * tick + colorArray[textureIndex].B * tick2);
                colorCache3.A = 255;

                // Save at /texel position
                colorArray[textureIndex] = colorCache3;
            }
        }
    }

    /// <summary>
    /// This must be called before any atlas or skybox method, because they all use the stored
    /// device and none of them checks it for null.
    /// </summary>
    public static void SetGraphicsDevice(GraphicsDevice passed_graphicsDevice)
    {
        graphicsDevice = passed_graphicsDevice;
    }
}
