/*
 * Works the OptionsMenu of a MenuScreen. Left clicks on option rows step their values, right
 * clicks step them back, and a click on apply resizes the back buffer and clears Modified.
 * Options() makes a fresh screen the visor and runs 31 frames before any click.
 * FileUtil.LoadSettings runs in finally after apply has changed the graphics settings.
 */
using AlmeDor;
using AlmeDor.UI;
using Xunit;

public class OptionsTests
{
    Player player;

    public OptionsTests()
    {
        GameHost.Start();
        player = GameHost.Player;
    }

    MenuScreen Options()
    {
        MenuScreen screen = new MenuScreen(player);
        player.Visor = screen;
        GameHost.Frames(screen, 31, 0, 0);
        return screen;
    }

    static void RightClickFrame(MenuScreen screen, float x, float y)
    {
        // A right click is Action2 on the human controls, held for exactly one frame at the given
        // point.
        GameHost.Player.Controls_Human.Action2.Pressed = true;
        GameHost.Frames(screen, 1, x, y);
        GameHost.Player.Controls_Human.Action2.Pressed = false;
    }

    [Fact]
    public void ClicksStepOptionsAndApplyResizesTheScreen()
    {
        try
        {
            MenuScreen screen = Options();
            OptionsMenu menu = (OptionsMenu)screen.Items[3];
            Assert.Equal(5, menu.OptionLists[0].Options.Count);

            // Clicks at y = 210, 240, 270 and 340 hit four rows. The first moves the resolution to
            // 1280x800, and the row at 340 is option 4, which is left focused.
            GameHost.Frames(screen, 1, 600, 210);
            Assert.Equal(0, menu.OptionLists[0].HoveredOption);
            GameHost.ClickFrame(screen, 600, 210);
            GameHost.ClickFrame(screen, 600, 240);
            GameHost.ClickFrame(screen, 600, 270);
            GameHost.ClickFrame(screen, 600, 340);
            Assert.Equal("1280x800", menu.OptionLists[0].Options[0].Choices[menu.OptionLists[0].Options[0].SelectedChoice]);
            Assert.Equal(4, menu.OptionLists[0].FocusedOption);
            Assert.True(menu.Modified);
            // Clicked choices are only staged, so the back buffer is still 1280 by 720 and
            // Modified is true.
            Assert.Equal(1280, BlockadeGame.Graphics.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, BlockadeGame.Graphics.GraphicsDevice.PresentationParameters.BackBufferHeight);

            GameHost.Frames(screen, 1, 0, 0);
            // Apply at (1090, 675) sets height 800 on the device and in GeometryBuilder's
            // reference and back buffer heights. Because option 4 was moved off its first value,
            // vertical sync ends up off.
            GameHost.ClickFrame(screen, 1090, 675);
            Assert.Equal(800, BlockadeGame.Graphics.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.Equal(800, GeometryBuilder.ReferenceHeight);
            Assert.Equal(800, GeometryBuilder.BackBufferHeight);
            Assert.False(BlockadeGame.Graphics.SynchronizeWithVerticalRetrace);
            Assert.False(menu.Modified);
        }
        finally
        {
            FileUtil.LoadSettings();
        }
    }

    [Fact]
    public void RightClickOnTheFirstValueWrapsToTheLast()
    {
        MenuScreen screen = Options();
        // A right click on value 0 lands on 1 and the next returns to 0, so going back from the
        // first value wraps to the last of two.
        OptionsMenu.OptionItem vsync = ((OptionsMenu)screen.Items[3]).OptionLists[0].Options[4];
        Assert.Equal(0, vsync.SelectedChoice);
        RightClickFrame(screen, 600, 340);
        Assert.Equal(1, vsync.SelectedChoice);
        RightClickFrame(screen, 600, 340);
        Assert.Equal(0, vsync.SelectedChoice);
    }
}
