/*
 * Runs GameHudScreen frames through GameHost.Frames at a pointer position and checks three of its
 * items: the ReleaseNotice animation, the ScorePanel mass readout that follows
 * player.InsideEntity, and the EntityMenu spawn row. Hud() builds a new screen and makes it the
 * player's visor, so each test starts with fresh items.
 */
using System.Linq;
using AlmeDor;
using Xunit;

public class HudTests
{
    Player player;

    public HudTests()
    {
        GameHost.Start();
        player = GameHost.Player;
    }

    GameHudScreen Hud()
    {
        GameHudScreen hud = new GameHudScreen(player);
        player.Visor = hud;
        return hud;
    }

    [Fact]
    public void ReleaseNoticeFadesInWaitsRisesFadesOutAndIsRemoved()
    {
        GameHudScreen hud = Hud();
        ReleaseNotice notice = hud.Items.OfType<ReleaseNotice>().Single();
        float top = notice.Y;
        byte brightest = 0;
        int frames = 0;
        // The 500-frame cap ends the loop if the notice is never removed. The brightest alpha seen
        // shows it reached full opacity.
        while (hud.Items.Contains(notice) && frames < 500)
        {
            GameHost.Frames(hud, 1, 640, 360);
            frames++;
            if (notice.Tint.A > brightest) brightest = notice.Tint.A;
        }
        Assert.Equal(255, brightest);
        Assert.Equal(0, notice.Tint.A);
        // Y must fall by more than 60 from its start as the notice rises, and the whole sequence
        // must take 300 to 420 frames.
        Assert.True(notice.Y < top - 60);
        Assert.InRange(frames, 300, 420);
        Assert.DoesNotContain(notice, hud.Items);
    }

    [Fact]
    public void MassReadoutFollowsTheCraftThePlayerIsIn()
    {
        Entity craft = Entity.List[0];
        Entity previous = player.InsideEntity;
        player.InsideEntity = craft;
        try
        {
            GameHudScreen hud = Hud();
            ScorePanel readout = hud.Items.OfType<ScorePanel>().Single();
            // Mass_CYU is set directly and the readout is compared by its EncodedText bytes after
            // one frame. The change from 1234 to 1240 shows the readout re-reads the mass every
            // frame.
            craft.Mass_CYU = 1234;
            GameHost.Frames(hud, 1, 640, 360);
            Assert.Equal(new EncodedText("1234").EncodedBytes, readout.MassValue.EncodedBytes);
            craft.Mass_CYU = 1240;
            GameHost.Frames(hud, 1, 640, 360);
            Assert.Equal(new EncodedText("1240").EncodedBytes, readout.MassValue.EncodedBytes);
        }
        finally
        {
            player.InsideEntity = previous;
        }
    }

    [Fact]
    public void EntityMenuSpawnRowAddsACraftBesideThePlayer()
    {
        GameHudScreen hud = Hud();
        EntityMenu menu = hud.Items.OfType<EntityMenu>().Single();
        int count = Entity.List.Count;
        // A pointer at (100, 300) highlights the menu button. A click at (100, 380) hits the spawn
        // row, which appends one entity at the player's position moved by SpawnDistance along X.
        GameHost.Frames(hud, 1, 100, 300);
        Assert.True(GameHost.Field<bool>(menu, "menuButtonHighlighted"));
        GameHost.ClickFrame(hud, 100, 380);
        Assert.Equal(count + 1, Entity.List.Count);
        Entity spawned = Entity.List[count];
        Assert.Equal(player.X + menu.SpawnDistance, spawned.X);
        Assert.Equal(player.Y, spawned.Y);
        Assert.Equal(player.Z, spawned.Z);
        WorldSetup.RemoveEntity(spawned);
    }
}
