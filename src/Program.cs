/*
 * Runs the game on the XNA Game loop and keeps its shared settings and input state in static
 * fields. The constructor takes from the assembly version the bytes that MapDataParser compares
 * map files against. Initialize sets up the window and input bindings, and LoadContent checks
 * stored key data, builds lookup tables and loads assets before the world is set up. Each Draw
 * reads keyboard and mouse, runs WorldSetup.Update while the window is active, renders, and then
 * saves the states as the previous frame's. Update handles the one-time skybox load, sound and
 * exit requests, and OnExiting saves settings.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AlmeDor;

public sealed class BlockadeGame : Game
{
    public static BlockadeGame Instance;
    public static GraphicsDeviceManager Graphics;
    public static GameTime CurrentGameTime;
    public static System.Random Random = new System.Random();
    public static Color ClearColor = Color.CornflowerBlue;
    public static bool KeepRunning = false;
    /// <summary>
    /// Current and previous states are both kept so a frame can compare them; Draw copies current
    /// into previous at its end.
    /// </summary>
    public static KeyboardState CurrentKeyboard;
    public static KeyboardState PreviousKeyboard;
    public static Microsoft.Xna.Framework.Input.Keys[] PressedKeys;
    public static MouseState CurrentMouse;
    public static MouseState PreviousMouse;
    public static int CenterX, CenterY, reservedInt;
    public static int ScreenWidth = 1024;
    public static int ScreenHeight = 768;
    public static int TimeLimit = 120 * 60;
    public static int TargetFrameRate = 60;
    public static float Scale = 1f;
    public static bool reservedFlagA = true;
    public static bool reservedFlagB = true;
    public static bool ShowMouseDebug = false;
    public static bool WindowActive;
    public static string CurrentDirectory;
    public static string EntityDataPath;
    public static string VersionString = "1.0.0.0";
    /// <summary>
    /// Overwritten from the assembly version in the constructor; MapDataParser rejects map files
    /// newer than these four bytes.
    /// </summary>
    public static byte VersionMajor = 1;
    public static byte VersionMinor = 0;
    public static byte VersionBuild = 0;
    public static byte VersionRevision = 0;
    public static string FullEditionId = "1036";
    public static string LiteEditionId = "2060";
    public BlockadeGame()
    {
        Assembly assembly = Assembly.GetAssembly(this.GetType());
        AssemblyName assemblyName = assembly.GetName();
        // Each version component is cast to byte, so only its low eight bits are kept.
        VersionMajor = (byte)assemblyName.Version.Major;
        VersionMinor = (byte)assemblyName.Version.Minor;
        VersionBuild = (byte)assemblyName.Version.Build;
        VersionRevision = (byte)assemblyName.Version.Revision;
        Instance = this;
        Graphics = new GraphicsDeviceManager(this);
        Content.RootDirectory = "Content";
        VersionString = assemblyName.Version.ToString();
    }
    /// <summary>
    /// True until the first Update, which uses it to load the skybox textures once.
    /// </summary>
    private static bool reinitializeLoad = true;
    protected override void Initialize()
    {
        // Registers the bindings as a Windows Forms message filter so they receive window
        // messages; they start active but paused.
        Application.AddMessageFilter(InputManager.Bindings);
        InputManager.Bindings.SetActive(true);
        InputManager.Bindings.SetPaused(true);
        IsMouseVisible = true; // Enables Mouse Pointer to be visible

        Graphics.SynchronizeWithVerticalRetrace = true;

        // The back buffer is fixed at 1280 by 720 here, not taken from ScreenWidth and
        // ScreenHeight.
        Graphics.PreferredBackBufferWidth = 1280;
        Graphics.PreferredBackBufferHeight = 720;

        Graphics.IsFullScreen = false;

        Graphics.ApplyChanges();

        Window.AllowUserResizing = false;

        CurrentDirectory = Directory.GetCurrentDirectory();
        EntityDataPath = CurrentDirectory + "\\EntityData";

        Window.Title = "AlmeDor R" + VersionMajor.ToString() + "W" + VersionMinor.ToString();
        base.Initialize();
    }
    protected override void LoadContent()
    {
        string metadata_ratio = "", metadata_finalfile = "", metadata_file = "", metadata_final = "", metadata_integ = "";
        // Fills the five metadata strings from the file before they are compared below.
        FileUtil.ReadStringData(CurrentDirectory + "\\Content\\textures\\Thumbs.db", ref metadata_ratio, ref metadata_finalfile, ref metadata_file, ref metadata_integ, ref metadata_final);
        // Two values are derived with KeyCipher, the second from the stored integ string and the
        // GPU id. The full edition is enabled only when the stored integ equals the first and the
        // stored final equals the second; otherwise the title gets " Lite" and isKeyValid is not
        // set here.
        string key = KeyCipher.EncryptText("br_key", metadata_ratio.ToLower() + metadata_finalfile.ToLower(), metadata_file.ToLower(), "MD5", 2, KeyCipher.primaryIv, 256);
        string integ = KeyCipher.EncryptText("br_finalkey", metadata_integ, HardwareInfo.GetGpuId(), "SHA1", 2, KeyCipher.secondaryIv, 256);
        if (metadata_integ == key && metadata_final == integ)
        {
            KeyCipher.firstKeyPart = metadata_ratio;
            KeyCipher.secondKeyPart = metadata_finalfile;
            KeyCipher.thirdKeyPart = metadata_file;
            KeyCipher.derivedKey = metadata_integ;
            KeyCipher.isKeyValid = true;
        }
        else
        {
            Window.Title = "AlmeDor R" + VersionMajor.ToString() + "W" + VersionMinor.ToString() + " Lite";
        }
        LookupTables.Build();

        // Middle of Screen
        CenterX = (int)(Graphics.PreferredBackBufferWidth / 2);
        // Taken from the back buffer size; SetResolution does not recompute it.
        CenterY = (int)(Graphics.PreferredBackBufferHeight / 2);

        GameAssets.Initialize(GraphicsDevice);
        GameAssets.LoadContent(Content);
        Assets.Initialize();
        GeometryBuilder.Initialize(GraphicsDevice, Content);
        FileUtil.LoadSettings();

        PreviousKeyboard = Keyboard.GetState();
        CurrentKeyboard = PreviousKeyboard;
        Mouse.SetPosition(CenterX, CenterY);
        WorldSetup.Initialize();

        // One second is 10,000,000 ticks, so 60 frames per second gives 166,666 ticks, about 16.67
        // ms per fixed step; a TargetFrameRate of 0 makes the division throw.
        TargetElapsedTime = TimeSpan.FromTicks((10000000) / Convert.ToInt64(TargetFrameRate));
    }
    protected override void UnloadContent()
    {
        Content.Dispose();
    }
    protected override void Update(GameTime gameTime)
    {
        // The flag is cleared first, so the skybox textures load on the first Update only.
        if (reinitializeLoad == true)
        {
            reinitializeLoad = false;
            TextureGenerator.LoadSkyboxTextures();
        }
        BlockadeGame.CurrentGameTime = gameTime;

        // Allows the game to exit
        if (BlockadeGame.KeepRunning == true) // Quicker way for any subclasses to shut down program
            this.Exit();

        // Sound is processed on every Update, whether or not the window is active.
        SoundSystem.Process();
        if (GamePad.GetState(PlayerIndex.One).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
            this.Exit(); // All ways to quit program
    }
    protected override void Draw(GameTime gameTime)
    {
        BlockadeGame.WindowActive = base.IsActive;
        CurrentKeyboard = Keyboard.GetState();
        CurrentMouse = Mouse.GetState();

        // While active, world logic runs from Draw once per drawn frame and the binding event
        // queue is emptied afterwards; while inactive, only the pressed keys are recorded.
        if (BlockadeGame.WindowActive == true)
        {
            WorldSetup.Update();
            InputManager.Bindings.GetEventQueue().Clear();
        }
        else
            PressedKeys = CurrentKeyboard.GetPressedKeys();

        GraphicsDevice.Clear(ClearColor);

        GeometryBuilder.RenderShadows();
        // Comes after the world update so that the next frame compares against this frame's
        // states.
        PreviousKeyboard = CurrentKeyboard;
        PreviousMouse = CurrentMouse;
        base.Draw(gameTime);
    }
    protected override void OnExiting(Object sender, EventArgs args)
    {
        // Settings are saved before sound shuts down and the base exit handler runs.
        FileUtil.SaveSettings();
        SoundSystem.Shutdown();
        base.OnExiting(sender, args);
    }

    public static void SetResolution(int x, int y)
    {
        // Updates the stored size and the back buffer together; CenterX and CenterY keep the
        // values set in LoadContent.
        ScreenWidth = x;
        ScreenHeight = y;
        Graphics.PreferredBackBufferWidth = x;
        Graphics.PreferredBackBufferHeight = y;
        Graphics.ApplyChanges();
    }
}
