/*
 * Holds the game's shared assets in static fields so any code can reach them: sounds, a model,
 * textures, shader effects with cached parameter handles, and the regions of a packed sprite
 * atlas. Initialize must run first and stores the graphics device. LoadContent then reads textures
 * and effects through the content manager, derives tinted and dimmed copies, builds 1x1 fill
 * textures in code, and packs six placeholder sprites into the atlas. TryLoadTexture needs the
 * content manager that LoadContent stores, while TryLoadTextureFromDevice and the fill textures
 * need the device that Initialize stores.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

public static class GameAssets
{
    /// <summary>
    /// Stays null until LoadContent stores the manager. TryLoadTexture reads it, so a call made
    /// before LoadContent ends in its catch block and reports false instead of throwing.
    /// </summary>
    private static ContentManager content = null;
    /// <summary>
    /// Set by Initialize and shared by the fill textures, TextureGenerator and
    /// TryLoadTextureFromDevice, so every texture they make belongs to this device.
    /// </summary>
    private static GraphicsDevice graphicsDevice = null;
    /// <summary>
    /// Built in Initialize from the same device. The tint and brightness helpers used in
    /// LoadContent are called on the TextureFactory type, not through this instance.
    /// </summary>
    private static TextureFactory textureFactory = null;

    public static SoundEffect Sound01;
    public static SoundEffect Sound02;
    public static SoundEffect Sound03;
    public static SoundEffect Sound04;
    public static SoundEffect Sound05;
    public static SoundEffect Sound06;
    public static SoundEffect Sound07;
    public static SoundEffect Sound08;
    public static SoundEffect Sound09;
    public static SoundEffect Sound10;
    public static SoundEffect Sound11;
    public static SoundEffect Sound12;
    public static SoundEffect Sound13;
    public static SoundEffect Sound14;
    public static SoundEffect Sound15;
    public static SoundEffect Sound16;
    public static SoundEffect Sound17;
    public static SoundEffect Sound18;
    public static SoundEffect Sound19;
    public static SoundEffect Sound20;
    public static SoundEffect Sound21;
    public static SoundEffect Sound22;
    public static SoundEffect Sound23;
    public static SoundEffect Sound24;
    public static SoundEffect Sound25;
    public static SoundEffect Sound26;
    public static SoundEffect Sound27;
    public static SoundEffect Sound28;
    public static SoundEffect Sound29;

    public static Model LoadedModel;

    public static Texture2D GameGridTexture;
    /// <summary>
    /// Not read from content: LoadContent derives it from GameGridTexture with brightness factor
    /// 0.33, so it exists only after the grid texture has loaded.
    /// </summary>
    public static Texture2D GameGridFadedTexture;
    public static Texture2D SelectorBuildTexture;
    public static Texture2D SelectorTexture;
    public static Texture2D UnassignedTexture;
    public static Texture2D CursorLineTexture;
    public static Texture2D MonospacedFontTexture;
    public static Texture2D BoldFontTexture;
    public static Texture2D ThrustFrontTexture;
    public static Texture2D ThrustFrontFullTexture;
    public static Texture2D ThrustSideTexture;

    /// <summary>
    /// All six start as handles on DarkBlueFillTexture and are passed together to PackSprites, so
    /// their regions make up the whole of AtlasRegions after LoadContent.
    /// </summary>
    public static SpriteHandle PlaceholderSpriteA;
    public static SpriteHandle PlaceholderSpriteB;
    public static SpriteHandle PlaceholderSpriteC;
    public static SpriteHandle PlaceholderSpriteD;
    public static SpriteHandle PlaceholderSpriteE;
    public static SpriteHandle PlaceholderSpriteF;

    /// <summary>
    /// The fill textures are single-pixel textures made on the device rather than loaded. Drawing
    /// one stretched over a rectangle gives a solid block of its color.
    /// </summary>
    public static Texture2D DarkBlueFillTexture;
    public static Texture2D BlackFillTexture;
    public static Texture2D NavyFillTexture;
    /// <summary>
    /// Same color as NavyFillTexture but with alpha 0.65, so whatever lies beneath stays partly
    /// visible when it is drawn with alpha blending.
    /// </summary>
    public static Texture2D TranslucentNavyFillTexture;
    public static Texture2D ControlDeckTexture;
    public static Texture2D BorderCornerTexture;
    public static Texture2D BorderRepeatTexture;
    public static Texture2D BorderCornerBOneTexture;
    public static Texture2D BorderCornerBTwoTexture;
    public static Texture2D BorderCornerBOneBlackTexture;
    public static Texture2D BorderCornerBTwoBlackTexture;
    public static Texture2D CautionTexture;
    public static Texture2D BorderRepeatBTexture;
    public static Texture2D HelmControlsTexture;
    public static Texture2D UseHelmTexture;
    public static Texture2D LeaveHelmTexture;
    public static Texture2D AligningToGalaxyTexture;
    public static Texture2D AligningToEntityTexture;
    public static Texture2D CursorTexture;
    public static Texture2D LogoTexture;
    public static Texture2D TelmetoTexture;
    public static Texture2D ZanmgtTexture;
    public static Texture2D InfoTexture;
    public static Texture2D EntityTexture;
    public static Texture2D GalaxyTexture;
    public static Texture2D WhiteFillTexture;
    public static Texture2D Key1Texture;
    public static Texture2D Key2Texture;
    public static Texture2D Key3Texture;
    public static Texture2D Key4Texture;
    public static Texture2D Key5Texture;
    public static Texture2D Key6Texture;
    public static Texture2D Key7Texture;
    public static Texture2D Key8Texture;
    public static Texture2D Key9Texture;
    public static Texture2D KeyATexture;
    public static Texture2D KeyCTexture;
    public static Texture2D KeyDTexture;
    public static Texture2D KeyETexture;
    public static Texture2D KeyQTexture;
    public static Texture2D KeySTexture;
    public static Texture2D KeyWTexture;
    public static Texture2D KeySpaceTexture;
    public static Texture2D KeyShiftTexture;
    public static Texture2D KeyTabTexture;
    /// <summary>
    /// LoadContent tints the loaded image with red 0, green 255, blue 0 rather than storing it as
    /// loaded.
    /// </summary>
    public static Texture2D CenterOfMassTexture;
    public static Texture2D MouseLeftKeyTexture;
    public static Texture2D MouseRightKeyTexture;
    public static Texture2D TabMenuTexture;

    /// <summary>
    /// Each effect is loaded once in LoadContent and its parameters are fetched by name right
    /// after, so draw code sets values through these handles without repeating the string lookup.
    /// The names must match the ones each shader declares.
    /// </summary>
    public static Effect ClearEffect;
    public static EffectParameter ClearColorParameter;
    public static Effect BlockEffect;
    public static EffectParameter BlockTextureMapParameter;
    public static EffectParameter BlockExtraParameterA;
    public static EffectParameter BlockExtraParameterB;
    public static EffectParameter BlockWorldViewProjectionParameter;
    public static EffectParameter BlockWorldParameter;
    public static EffectParameter BlockLightPosParameter;
    public static EffectParameter BlockLightPowerParameter;
    public static EffectParameter BlockAmbientParameter;
    public static EffectParameter BlockFogStartParameter;
    public static EffectParameter BlockFogEndParameter;
    public static EffectParameter BlockFogColorParameter;
    public static EffectParameter BlockFogEnabledParameter;
    public static EffectParameter BlockClipAlphaParameter;
    public static Effect GuiEffect;
    public static EffectParameter GuiDiffuseMapParameter;
    public static EffectParameter GuiTintParameter;
    public static Effect GuiVisorEffect;
    public static EffectParameter GuiVisorDiffuseMapParameter;
    public static EffectParameter GuiVisorWorldViewProjectionParameter;
    public static Effect FinalEffect;
    public static EffectParameter FinalHalfPixelParameter;
    public static EffectParameter FinalDiffuseMapParameter;
    public static EffectParameter FinalSubtractionMapParameter;
    public static EffectParameter FinalHudMapParameter;
    public static Effect BasicEffect;
    public static EffectParameter BasicDiffuseMapParameter;
    public static EffectParameter BasicTintParameter;

    /// <summary>
    /// Filled only by PackSprites, which clears it first, so it holds just the regions from the
    /// most recent packing.
    /// </summary>
    public static System.Collections.Generic.List<TextureHolder> AtlasRegions = new System.Collections.Generic.List<TextureHolder>();
    /// <summary>
    /// These match the 512 by 512 rectangle in PackSprites, but PackSprites uses its own literal,
    /// so changing these fields alone does not change the packing area.
    /// </summary>
    public static int AtlasWidth = 512;
    public static int AtlasHeight = 512;

    /// <summary>
    /// Must run before LoadContent. The fill textures, TextureGenerator and TryLoadTextureFromDevice
    /// all use the device stored here.
    /// </summary>
    public static void Initialize(GraphicsDevice device)
    {
        graphicsDevice = device;
        // TextureFactory takes the same device, so the textures it creates share the device used
        // everywhere else in this class.
        textureFactory = new TextureFactory(graphicsDevice);
    }

    public static void LoadContent(ContentManager contentManager)
    {
        {
            // TextureGenerator gets the same device as TextureFactory, so textures packed later
            // belong to this device.
            TextureGenerator.SetGraphicsDevice(graphicsDevice);

            // Kept so TryLoadTexture can load further assets through the same manager after
            // LoadContent returns.
            content = contentManager;

            // Effect Textures
            ThrustFrontTexture = content.Load<Texture2D>("Effects\\thrust-front");
            // Asset names are paths relative to the content root, with backslash separators and no
            // file extension.
            ThrustFrontFullTexture = content.Load<Texture2D>("Effects\\thrust-front-full");
            ThrustSideTexture = content.Load<Texture2D>("Effects\\thrust-side");

            // UI Textures
            SelectorTexture = content.Load<Texture2D>("UI\\ui-game-selector");
            CursorLineTexture = content.Load<Texture2D>("UI\\ui-cursor-line");

            // UI Textures
            SelectorTexture = content.Load<Texture2D>("UI\\ui-game-selector");

            // UI Textures
            SelectorBuildTexture = content.Load<Texture2D>("UI\\ui-game-selector-build");

            // Fonts
            MonospacedFontTexture = content.Load<Texture2D>("Fonts\\font-monospaced-microgamma");
            BoldFontTexture = content.Load<Texture2D>("Fonts\\font-microgamma-bold");

            // Cursor
            CursorTexture = content.Load<Texture2D>("UI\\cursor");

            // Keyboard Key Prompts
            Key1Texture = content.Load<Texture2D>("UI\\interface-key-1");
            Key2Texture = content.Load<Texture2D>("UI\\interface-key-2");
            Key3Texture = content.Load<Texture2D>("UI\\interface-key-3");
            Key4Texture = content.Load<Texture2D>("UI\\interface-key-4");
            Key5Texture = content.Load<Texture2D>("UI\\interface-key-5");
            Key6Texture = content.Load<Texture2D>("UI\\interface-key-6");
            Key7Texture = content.Load<Texture2D>("UI\\interface-key-7");
            Key8Texture = content.Load<Texture2D>("UI\\interface-key-8");
            Key9Texture = content.Load<Texture2D>("UI\\interface-key-9");
            KeyATexture = content.Load<Texture2D>("UI\\interface-key-a");
            KeyCTexture = content.Load<Texture2D>("UI\\interface-key-c");
            KeyDTexture = content.Load<Texture2D>("UI\\interface-key-d");
            KeyETexture = content.Load<Texture2D>("UI\\interface-key-e");
            KeyQTexture = content.Load<Texture2D>("UI\\interface-key-q");
            KeySTexture = content.Load<Texture2D>("UI\\interface-key-s");
            KeyWTexture = content.Load<Texture2D>("UI\\interface-key-w");
            KeyTabTexture = content.Load<Texture2D>("UI\\interface-key-tab");
            KeySpaceTexture = content.Load<Texture2D>("UI\\interface-key-space");
            KeyShiftTexture = content.Load<Texture2D>("UI\\interface-key-shift");
            MouseLeftKeyTexture = content.Load<Texture2D>("UI\\interface-key-mouse-left");
            MouseRightKeyTexture = content.Load<Texture2D>("UI\\interface-key-mouse-right");
            // The loaded image is passed straight into TintColor, and only the tinted result is
            // kept in the field.
            CenterOfMassTexture = TextureFactory.TintColor(content.Load<Texture2D>("UI\\centerofmass"), 0, 255, 0);

            // Visor
            BorderRepeatTexture = content.Load<Texture2D>("UI\\interface-border-repeat");
            BorderCornerTexture = content.Load<Texture2D>("UI\\interface-border-corner");
            ControlDeckTexture = content.Load<Texture2D>("UI\\interface-control-deck");

            BorderRepeatBTexture = content.Load<Texture2D>("UI\\interface-border-repeat-b");
            BorderCornerBOneTexture = content.Load<Texture2D>("UI\\interface-border-corner-b-1");
            BorderCornerBTwoTexture = content.Load<Texture2D>("UI\\interface-border-corner-b-2");
            BorderCornerBOneBlackTexture = content.Load<Texture2D>("UI\\interface-border-corner-b-1-black");
            BorderCornerBTwoBlackTexture = content.Load<Texture2D>("UI\\interface-border-corner-b-2-black");

            // Cautions
            CautionTexture = content.Load<Texture2D>("UI\\interface-caution");

            // Boarding Prompt
            HelmControlsTexture = content.Load<Texture2D>("UI\\interface-helm-controls");
            UseHelmTexture = content.Load<Texture2D>("UI\\interface-use-helm");
            LeaveHelmTexture = content.Load<Texture2D>("UI\\interface-leave-helm");

            // Main Menu
            LogoTexture = content.Load<Texture2D>("UI\\interface-logo");
            TelmetoTexture = content.Load<Texture2D>("UI\\interface-telmeto");
            InfoTexture = content.Load<Texture2D>("UI\\interface-info");
            ZanmgtTexture = content.Load<Texture2D>("UI\\interface-zanmgt");
            EntityTexture = content.Load<Texture2D>("UI\\interface-entity");
            GalaxyTexture = content.Load<Texture2D>("UI\\interface-galaxy");

            // Game Messages
            AligningToGalaxyTexture = content.Load<Texture2D>("UI\\interface-aligning-to-galaxy");
            AligningToEntityTexture = content.Load<Texture2D>("UI\\interface-aligning-to-entity");

            // Scoreboard
            TabMenuTexture = content.Load<Texture2D>("UI\\interface-tab-menu");

            // Grid
            GameGridTexture = content.Load<Texture2D>("UI\\ui-game-grid");
            // Must stay after GameGridTexture is loaded, since ScaleBrightness reads that field.
            GameGridFadedTexture = TextureFactory.ScaleBrightness(GameGridTexture, 0.33f);

            // Fill Pixels
            DarkBlueFillTexture = new Texture2D(graphicsDevice, 1, 1);
            // The local is the same reference as the field, so SetData through it fills the stored
            // texture.
            Texture2D darkBlueFill = DarkBlueFillTexture;
            darkBlueFill.SetData<Color>(
                new Color[] { Color.DarkBlue });

            BlackFillTexture = new Texture2D(graphicsDevice, 1, 1);
            Texture2D blackFill = BlackFillTexture;
            blackFill.SetData<Color>(
                new Color[] { Color.Black });

            WhiteFillTexture = new Texture2D(graphicsDevice, 1, 1);
            Texture2D whiteFill = WhiteFillTexture;
            whiteFill.SetData<Color>(
                new Color[] { Color.White });

            NavyFillTexture = new Texture2D(graphicsDevice, 1, 1);
            Texture2D navyFill = NavyFillTexture;
            navyFill.SetData<Color>(
                new Color[] { new Color(0, 0, 0.02f, 1.0f) });

            TranslucentNavyFillTexture = new Texture2D(graphicsDevice, 1, 1);
            Texture2D translucentNavyFill = TranslucentNavyFillTexture;
            translucentNavyFill.SetData<Color>(
                new Color[] { new Color(0, 0, 0.02f, 0.65f) });

            // The placeholder sprites are made once the fill they start from exists, and are
            // packed into the sprite atlas, AtlasRegions. The skybox faces replace their textures
            // on the first update.
            PlaceholderSpriteA = new SpriteHandle(DarkBlueFillTexture);
            PlaceholderSpriteB = new SpriteHandle(DarkBlueFillTexture);
            PlaceholderSpriteC = new SpriteHandle(DarkBlueFillTexture);
            PlaceholderSpriteD = new SpriteHandle(DarkBlueFillTexture);
            PlaceholderSpriteE = new SpriteHandle(DarkBlueFillTexture);
            PlaceholderSpriteF = new SpriteHandle(DarkBlueFillTexture);
            // PackSprites clears AtlasRegions before packing, so any later call replaces these
            // placeholder regions rather than adding to them.
            PackSprites(new System.Collections.Generic.List<SpriteHandle> { PlaceholderSpriteA, PlaceholderSpriteB, PlaceholderSpriteC, PlaceholderSpriteD, PlaceholderSpriteE, PlaceholderSpriteF });

            // Effects
            ClearEffect = content.Load<Effect>("Shaders\\ClearShader");
            // Handle for the clear shader's ClearColor value.
            ClearColorParameter = ClearEffect.Parameters["ClearColor"];

            BlockEffect = content.Load<Effect>("Shaders\\BlockShader");
            // The block shader takes both the combined world-view-projection matrix and the world
            // matrix alone, each through its own handle.
            BlockWorldViewProjectionParameter = BlockEffect.Parameters["WorldViewProjection"];
            BlockTextureMapParameter = BlockEffect.Parameters["TextureMap"];
            BlockWorldParameter = BlockEffect.Parameters["World"];
            BlockLightPosParameter = BlockEffect.Parameters["LightPos"];
            BlockLightPowerParameter = BlockEffect.Parameters["LightPower"];
            BlockAmbientParameter = BlockEffect.Parameters["Ambient"];
            // Fog start, end, color and an enabled flag are separate shader parameters, each with
            // its own handle.
            BlockFogStartParameter = BlockEffect.Parameters["Fog_Start"];
            BlockFogEndParameter = BlockEffect.Parameters["Fog_End"];
            BlockFogColorParameter = BlockEffect.Parameters["Fog_Color"];
            BlockFogEnabledParameter = BlockEffect.Parameters["Fog_Enabled"];
            BlockClipAlphaParameter = BlockEffect.Parameters["ClipAlpha"];

            GuiEffect = content.Load<Effect>("Shaders\\GUIShader");
            GuiDiffuseMapParameter = GuiEffect.Parameters["DiffuseMap"];
            GuiTintParameter = GuiEffect.Parameters["Tint"];

            GuiVisorEffect = content.Load<Effect>("Shaders\\GUIVisorShader");
            GuiVisorDiffuseMapParameter = GuiVisorEffect.Parameters["DiffuseMap"];
            GuiVisorWorldViewProjectionParameter = GuiVisorEffect.Parameters["WorldViewProjection"];

            FinalEffect = content.Load<Effect>("Shaders\\FinalShader");
            // The final shader takes a half-pixel value plus three maps: diffuse, subtraction and
            // HUD.
            FinalHalfPixelParameter = FinalEffect.Parameters["HalfPixel"];
            FinalDiffuseMapParameter = FinalEffect.Parameters["DiffuseMap"];
            FinalSubtractionMapParameter = FinalEffect.Parameters["SubtractionMap"];
            FinalHudMapParameter = FinalEffect.Parameters["HUDMap"];

            BasicEffect = content.Load<Effect>("Shaders\\BasicShader");
            BasicDiffuseMapParameter = BasicEffect.Parameters["DiffuseMap"];
            BasicTintParameter = BasicEffect.Parameters["Tint"];
        }
    }

    /// <summary>
    /// Loads through the stored content manager and turns any exception, such as a missing asset or
    /// a call before LoadContent, into false with a null texture. ContentManager caches loads by
    /// asset name, so loading the same path twice returns the same instance.
    /// </summary>
    public static bool TryLoadTexture(string path, out Texture2D texture)
    {
        try
        {
            texture = content.Load<Texture2D>(path);
            return true;
        }
        catch
        {
            texture = null;
            return false;
        }
    }

    /// <summary>
    /// Loads a texture from a file on the disk.
    /// </summary>
    public static bool TryLoadTextureFromDevice(string path, out Texture2D texture)
    {
        try
        {
            // Uses the device stored by Initialize. Any exception from reading or decoding the
            // file is caught and reported as false with a null texture.
            texture = FileUtil.LoadTexture(graphicsDevice, path);
            return true;
        }
        catch
        {
            texture = null;
            return false;
        }
    }

    /// <summary>
    /// Replaces the atlas contents: it clears AtlasRegions, lets TextureGenerator pack the given
    /// sprites into a 512 by 512 area, then copies each resulting region into AtlasRegions in the
    /// order returned.
    /// </summary>
    public static void PackSprites(System.Collections.Generic.List<SpriteHandle> sprites)
    {
        // Clearing first means that if PackTextures throws, AtlasRegions is left empty rather than
        // holding regions from an earlier packing.
        AtlasRegions.Clear();

        // Initialize destination vars
        System.Collections.Generic.List<TextureHolder> output = new System.Collections.Generic.List<TextureHolder>();

        // The out parameter replaces the list made above, so the packer never reads that starting
        // value.
        TextureGenerator.PackTextures(sprites, new Rectangle(0, 0, 512, 512), out output);

        // Regions are copied one by one into the existing list object, so code already holding a
        // reference to AtlasRegions sees the new contents.
        for (int i = 0; i < output.Count; i++)
            AtlasRegions.Add(output[i]);

        // tidy
        output.Clear();
        output = null;
    }

}
