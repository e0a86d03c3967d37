/*
 * Steps the screens the player's visor can hold (credits, home, options, registration and the game
 * HUD) by calling Update, GameHost.Frames or ClickFrame at screen coordinates. It checks fades,
 * slide positions, hover flags read through GameHost.Field, and which screen ends up in the visor.
 * Home() builds a HomeScreen and runs 31 frames before returning it, so the entry animation that
 * HomeElementsSlideAndFadeIn times has finished before any pointer check.
 */
using AlmeDor;
using AlmeDor.UI;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

public class MenuTests
{
    Player player;

    public MenuTests()
    {
        GameHost.Start();
        player = GameHost.Player;
    }

    HomeScreen Home()
    {
        HomeScreen home = new HomeScreen(player, GeometryBuilder.AccentColor);
        player.Visor = home;
        GameHost.Frames(home, 31, 0, 0);
        return home;
    }

    [Fact]
    public void CreditsFadeInAndOutThenSwitchHomeByThemselves()
    {
        CreditsScreen credits = new CreditsScreen(player);
        player.Visor = credits;
        // Items[1] is the element whose alpha is tracked. The 400-frame cap stops the loop if the
        // credits never switch screens.
        GuiRenderer.GuiElement logo = credits.Items[1];
        int frames = 0;
        byte brightest = 0;
        while (player.Visor == credits && frames < 400)
        {
            credits.Update();
            frames++;
            if (logo.Tint.A > brightest) brightest = logo.Tint.A;
        }
        Assert.Equal(255, brightest);
        Assert.Equal(0, logo.Tint.A);
        // Fading in and out takes 200 to 220 updates, after which the credits place a HomeScreen
        // in the visor on their own.
        Assert.InRange(frames, 200, 220);
        Assert.IsType<HomeScreen>(player.Visor);
    }

    [Fact]
    public void HomeElementsSlideAndFadeIn()
    {
        HomeScreen home = new HomeScreen(player, GeometryBuilder.AccentColor);
        player.Visor = home;
        // Before any frame, item 1 sits at 852 and item 4 is transparent. After 15 frames item 1
        // is somewhere between, and after 31 frames it rests at 620 with item 4 fully opaque.
        Assert.Equal(852, home.Items[1].Y);
        Assert.Equal(0, home.Items[4].Tint.A);
        GameHost.Frames(home, 15, 0, 0);
        Assert.InRange(home.Items[1].Y, 621, 851);
        GameHost.Frames(home, 16, 0, 0);
        Assert.Equal(620, home.Items[1].Y);
        Assert.Equal(488, home.Items[5].Y);
        Assert.Equal(20, home.Items[2].X);
        Assert.Equal(860, home.Items[3].X);
        Assert.Equal(255, home.Items[4].Tint.A);
    }

    [Fact]
    public void HomeShowsLiteVersionAndPanelTextUnderThePointer()
    {
        HomeScreen home = Home();
        // Item 6 is a LabelElement holding EncodedText, so the version line is compared by its
        // encoded bytes.
        Assert.Equal(new EncodedText("RELEASE 1 WEEK 0 LITE").EncodedBytes, ((EncodedText)((LabelElement)home.Items[6]).Content).EncodedBytes);

        // At the same height, a pointer at x = 100 hovers item 2 and one at x = 900 hovers item 3,
        // never both.
        GameHost.Frames(home, 1, 100, 500);
        Assert.True(GameHost.Field<bool>(home.Items[2], "isHovered"));
        Assert.False(GameHost.Field<bool>(home.Items[3], "isHovered"));
        GameHost.Frames(home, 1, 900, 500);
        Assert.False(GameHost.Field<bool>(home.Items[2], "isHovered"));
        Assert.True(GameHost.Field<bool>(home.Items[3], "isHovered"));
    }

    [Fact]
    public void ExitButtonQuitsTheProgram()
    {
        Assert.True(GameHost.ClosedByExitButton);
    }

    [Fact]
    public void EscapeOnHomeOpensTheShipyardHud()
    {
        HomeScreen home = Home();
        // Exit is pressed for one update and released on the next, which puts a GameHudScreen in
        // the visor. The player is still not ready after that HUD's first frame.
        player.Controls.Exit.Pressed = true;
        home.Update();
        player.Controls.Exit.Pressed = false;
        home.Update();
        GameHudScreen hud = Assert.IsType<GameHudScreen>(player.Visor);
        GameHost.Frames(hud, 1, 640, 360);
        Assert.False(player.IsReady);
    }

    [Fact]
    public void MainMenuListsItsRowsUnderThePointerAndOpensTheirScreens()
    {
        HomeScreen home = Home();
        MainMenu menu = (MainMenu)home.Items[5];
        // Rows are hit at x = 640: y = 548 is buttonSelected 1 and opens the options MenuScreen, y
        // = 588 opens registration, and y = 508 opens the game HUD. Each sub-screen gets 30 frames
        // before its back button is clicked.
        GameHost.Frames(home, 1, 640, 10);
        Assert.False(GameHost.Field<bool>(menu, "menuButtonHighlighted"));
        GameHost.Frames(home, 1, 640, 548);
        Assert.True(GameHost.Field<bool>(menu, "menuButtonHighlighted"));
        Assert.Equal(1, GameHost.Field<int>(menu, "buttonSelected"));

        GameHost.ClickFrame(home, 640, 548);
        MenuScreen options = Assert.IsType<MenuScreen>(player.Visor);

        GameHost.Frames(options, 30, 0, 0);
        GameHost.ClickFrame(options, 190, 675);
        Assert.IsType<HomeScreen>(player.Visor);

        home = Home();
        GameHost.ClickFrame(home, 640, 588);
        RegistrationScreen registration = Assert.IsType<RegistrationScreen>(player.Visor);
        GameHost.Frames(registration, 30, 0, 0);
        GameHost.ClickFrame(registration, 190, 665);
        Assert.IsType<HomeScreen>(player.Visor);

        home = Home();
        GameHost.ClickFrame(home, 640, 508);
        Assert.IsType<GameHudScreen>(player.Visor);
    }

    [Fact]
    public void ClickOutsideEveryButtonDoesNothing()
    {
        HomeScreen home = Home();
        GameHost.ClickFrame(home, 5, 5);
        GameHost.Frames(home, 5, 5, 5);
        Assert.Same(home, player.Visor);
        // No item may hold a ReplaceVisorAction component, so the missed click attached no screen
        // change.
        Assert.All(home.Items, item => Assert.All(item.Components, c => Assert.IsNotType<ReplaceVisorAction>(c)));
    }
}
