using System;
using System.IO;
using System.Windows.Forms;
using AlmeDor;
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
    public static string Directory;
    static bool started;

    public static void Start()
    {
        if (started) return;
        started = true;
        Directory = Path.GetDirectoryName(typeof(GameHost).Assembly.Location);
        System.IO.Directory.SetCurrentDirectory(Directory);
        File.Delete(Path.Combine(Directory, "Settings.xml"));

        BlockadeGame game = new BlockadeGame();
        Timer probe = new Timer();
        probe.Interval = 100;
        int ticks = 0;
        probe.Tick += delegate
        {
            if (++ticks < 10) return;
            probe.Stop();
            Caption = game.Window.Title;
            FirstScreen = UpdateScheduler.Players[0].Visor.GetType();
            SkyboxLoaded = GameAssets.PlaceholderSpriteE.Texture != null;
            game.Exit();
        };
        probe.Start();
        game.Run();
    }

    public static Player Player { get { return UpdateScheduler.Players[0]; } }
}
