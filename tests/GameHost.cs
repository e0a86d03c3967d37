using System;
using System.IO;
using System.Windows.Forms;
using AlmeDor;
using AlmeDor.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program's own Game subclass once per test run, as Launcher does, through the XNA
/// stand-in: Run() initialises and loads it and runs its frames in the Windows Forms loop, where
/// a probe records what the running game shows and then exits it as a closed window would. The
/// tests then work on the world the game built.
/// </summary>
public static class GameHost
{
    public static string Caption;
    public static Type FirstScreen;
    public static bool SkyboxLoaded;
    public static byte LogoAlpha;
    public static bool ClosedByExitButton;
    public static string Directory;
    static bool started;

    public static void Start()
    {
        if (started) return;
        started = true;
        Directory = Path.GetDirectoryName(typeof(GameHost).Assembly.Location);
        System.IO.Directory.SetCurrentDirectory(Directory);
        File.Delete(Path.Combine(Directory, "Settings.xml"));
        string entities = Path.Combine(Directory, "Entities");
        System.IO.Directory.CreateDirectory(entities);
        File.WriteAllBytes(Path.Combine(entities, "Default2.brd"), BrdFile.Default2());

        BlockadeGame game = new BlockadeGame();
        Timer probe = new Timer();
        probe.Interval = 100;
        int ticks = 0;
        bool clicked = false, timedOut = false;
        probe.Tick += delegate
        {
            if (++ticks == 10)
            {
                Caption = game.Window.Title;
                FirstScreen = Player.Visor.GetType();
                // The up face's placeholder is 16x16; before it loads, the sprite holds the
                // 512x512 atlas it was packed into.
                SkyboxLoaded = GameAssets.PlaceholderSpriteE.Texture.Width == 16;
                LogoAlpha = Player.Visor.Items[1].Tint.A;
            }
            // Should EXIT not end the run, the probe ends it after 30 s.
            if (ticks == 300)
            {
                timedOut = true;
                game.Exit();
            }
            // Once the credits have given way to the home screen and its EXIT button has slid in,
            // the button is clicked.
            HomeScreen home = Player.Visor as HomeScreen;
            if (clicked || home == null || home.Items[1].Y != 620) return;
            clicked = true;
            Click(home, home.Items[1], home.Items[1].X + 10, home.Items[1].Y + 10);
        };
        probe.Start();
        game.Run();
        probe.Stop();
        ClosedByExitButton = clicked && !timedOut;
        System.IO.Directory.Delete(entities, true);
    }

    public static Player Player { get { return UpdateScheduler.Players[0]; } }

    /// <summary>
    /// One update of an element with the cursor at (x, y) and Action1 pressed, as the input code
    /// sets them on the frame the left button goes down.
    /// </summary>
    public static void Click(Visor screen, GuiRenderer.GuiElement element, float x, float y)
    {
        screen.Cursor.X = x;
        screen.Cursor.Y = y;
        Player.Controls_Human.Action1.Pressed = Player.Controls_Human.Action1.Pressing = true;
        element.Update();
        element.UpdateComponents();
        Player.Controls_Human.Action1.Pressed = Player.Controls_Human.Action1.Pressing = false;
    }

    /// <summary>
    /// Frames of a screen's own Update with the cursor held at (x, y); the screen's cursor takes
    /// the mouse position again after its items, so it is put back before each frame.
    /// </summary>
    public static void Frames(Visor screen, int count, float x, float y)
    {
        for (int i = 0; i < count; i++)
        {
            screen.Cursor.X = x;
            screen.Cursor.Y = y;
            screen.Update();
        }
    }

    /// <summary>
    /// One frame of a screen with the cursor at (x, y) and Action1 pressed.
    /// </summary>
    public static void ClickFrame(Visor screen, float x, float y)
    {
        Player.Controls_Human.Action1.Pressed = Player.Controls_Human.Action1.Pressing = true;
        Frames(screen, 1, x, y);
        Player.Controls_Human.Action1.Pressed = Player.Controls_Human.Action1.Pressing = false;
    }

    /// <summary>
    /// Frames of the world as WorldSetup.Update2 runs them, without reading the real keyboard and
    /// mouse into the inputs, so a test's control states stay as it set them.
    /// </summary>
    public static void World(int frames)
    {
        for (int f = 0; f < frames; f++)
        {
            ParserRegistry.Update();
            for (int i = 0; i < Entity.List.Count; i++)
                Entity.List[i].Update();
            UpdateScheduler.UpdateAll();
        }
    }

    /// <summary>
    /// A one-chunk craft far from the default ones, filled and built as WorldSetup.SpawnEntity
    /// builds one, and run until its parsers have worked out its mass.
    /// </summary>
    public static Entity Craft(double x, Func<int, int, int, byte> fill)
    {
        Entity craft = new Entity(Blueprints.LoadedBlueprints[0]);
        craft.Activate();
        craft.X = x; craft.Y = 0; craft.Z = 0;
        for (int i = 0; i < craft.Voxels_X; i++)
            for (int j = 0; j < craft.Voxels_Y; j++)
                for (int k = 0; k < craft.Voxels_Z; k++)
                    craft.SolidType[i, j, k] = fill(i, j, k);
        TextureGenerator.BuildSolidAtlas(craft);
        craft.RebuildChunksAll();
        Entity.List.Add(craft);
        for (int f = 0; f < 3000 && craft.Mass_CYU == 0; f++) World(1);
        return craft;
    }

    /// <summary>
    /// Puts the avatar free, at rest, at a craft's position and runs a frame, in which it boards
    /// the craft; aboard, it is then placed at the given voxel.
    /// </summary>
    public static void Board(Entity craft, float x, float y, float z)
    {
        Controllers.Navigation.Human human = (Controllers.Navigation.Human)Player.Model;
        if (Player.InsideEntity != null) Player.InsideEntity.Data.Objects.Remove(human);
        Player.InsideEntity = null;
        human.Owner = null;
        human.Piloting = false;
        human.Velocity = Microsoft.Xna.Framework.Vector3.Zero;
        Player.X = craft.X; Player.Y = craft.Y; Player.Z = craft.Z;
        World(1);
        Assert.Same(craft, Player.InsideEntity);
        human.X = x; human.Y = craft.Voxels_Y - y; human.Z = z;
        World(2);
    }

    public static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
    }
}
