/*
 * Checks the state GameHost.Start leaves behind: caption, unkeyed edition, first screen, loaded
 * content and entities, and that Settings.xml values are reapplied by FileUtil.LoadSettings after
 * being overridden in memory.
 */
using System.IO;
using AlmeDor;
using Xunit;

public class StartTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so Start runs before every test and each assertion
    /// relies on it having finished.
    /// </summary>
    public StartTests() { GameHost.Start(); }

    [Fact]
    public void StartsLiteWithItsWorldAndTheCreditsFirst()
    {
        Assert.EndsWith(" R1W0 Lite", GameHost.Caption);
        Assert.False(KeyCipher.isKeyValid);
        Assert.Equal(typeof(CreditsScreen), GameHost.FirstScreen);
        Assert.True(GameHost.SkyboxLoaded);
        Assert.InRange(GameHost.LogoAlpha, 1, 254);
        Assert.Equal(16f, Assets.Instance.GlyphBounds[0].Z);
        Assert.Equal(4, Blueprints.LoadedBlueprints.Count);
        Assert.Equal(6, Entity.List.Count);
        Assert.IsType<Controllers.Navigation.Human>(GameHost.Player.Model);
        Assert.False(File.Exists(Path.Combine(GameHost.Directory, "Content", "textures", "Thumbs.db")));
    }

    [Fact]
    public void SettingsWrittenAtExitAreReadBackAtStart()
    {
        string settings = Path.Combine(GameHost.Directory, "Settings.xml");
        Assert.True(File.Exists(settings));
        Assert.Contains("<VSync>True</VSync>", File.ReadAllText(settings));

        // Both values are first set away from the file's contents, so the later asserts prove
        // LoadSettings restored them.
        BlockadeGame.Graphics.SynchronizeWithVerticalRetrace = false;
        BlockadeGame.SetResolution(800, 600);
        FileUtil.LoadSettings();

        Assert.True(BlockadeGame.Graphics.SynchronizeWithVerticalRetrace);
        Assert.Equal(1280, BlockadeGame.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth);
    }
}
