/*
 * Drives the shared player's human avatar through the game world. Each test builds a craft from a
 * voxel function, boards the avatar at a block position, sets control flags and advances world
 * ticks with GameHost.World, then checks position, craft membership and mass. The constructor
 * resets the shared player before every test, giving it a fresh GameHudScreen visor, identity
 * rotation and spawn type 2, so no test depends on an earlier one. Entity.List is shared, so every
 * test removes its craft in finally.
 */
using AlmeDor;
using Microsoft.Xna.Framework;
using Xunit;

public class AvatarTests
{
    Player player;
    Controllers.Navigation.Human human;

    public AvatarTests()
    {
        GameHost.Start();
        player = GameHost.Player;
        human = (Controllers.Navigation.Human)player.Model;
        player.Visor = new GameHudScreen(player);
        player.Rotation = human.Orientation = Quaternion.Identity;
        human.SpawnType = 2;
    }

    /// <summary>
    /// Voxel function for GameHost.Craft: type 2 on the plane x = 10 and on the layers z = 2 and z
    /// = 3, empty elsewhere. An avatar boarded at (5, 8, 8) and moving toward larger X runs into
    /// the x = 10 wall.
    /// </summary>
    static byte Wall(int x, int y, int z) { return (byte)(x == 10 || z == 2 || z == 3 ? 2 : 0); }

    [Fact]
    public void HeldKeyMovesTheAvatarThatWayUntilABlockStopsIt()
    {
        Entity craft = GameHost.Craft(20000, Wall);
        GameHost.Board(craft, 5, 8, 8);
        player.Controls.Right.Pressing = true;
        try
        {
            GameHost.World(5);
            // After 5 ticks the avatar has left x = 5 but has not yet reached the spot where it
            // stops.
            Assert.InRange(human.X, 5.05f, 9.34f);
            GameHost.World(60);
            // After 60 more ticks the avatar rests at 9.35, short of the wall at x = 10. Z is
            // still 8, so the right key moves it only along X.
            Assert.Equal(9.35f, human.X, 3);
            Assert.Equal(8f, human.Z, 3);
        }
        finally
        {
            player.Controls.Right.Pressing = false;
            WorldSetup.RemoveEntity(craft);
        }
    }

    [Fact]
    public void AvatarBoardsACloseCraftAndLeavesWhenFar()
    {
        Entity craft = GameHost.Craft(30000, Wall);
        try
        {
            GameHost.Board(craft, 5, 8, 8);
            Assert.Contains(human, craft.Data.Objects);
            // Placing the avatar 200 units away takes it out of the craft. The next ticks must
            // unboard it while the craft stays in Entity.List.
            human.X = 200;
            GameHost.World(2);
            Assert.Null(player.InsideEntity);
            Assert.DoesNotContain(human, craft.Data.Objects);
            Assert.Contains(craft, Entity.List);
        }
        finally
        {
            WorldSetup.RemoveEntity(craft);
        }
    }

    [Fact]
    public void RemovingAndPlacingBlocksChangesTheCraftsVoxelsAndMass()
    {
        Entity craft = GameHost.Craft(40000, Wall);
        try
        {
            GameHost.Board(craft, 5, 8, 8);
            double mass = craft.Mass_CYU;
            float density = craft.GetSolidData(2).Density;

            // Holding Action1 for one tick clears the block at (5, 8, 3) in the z = 3 layer. The
            // mass drops by exactly the density of type 2.
            player.Controls.Action1.Pressing = true;
            GameHost.World(1);
            player.Controls.Action1.Pressing = false;
            Assert.Equal(0, craft.SolidType[5, 8, 3]);
            Assert.Equal(mass - density, craft.Mass_CYU, 3);

            // Action3 changes the avatar's selected type from 2 to 5. Action2 then places type 5
            // in the emptied cell, so the mass gains type 5's density.
            player.Controls.Action3.Pressed = true;
            GameHost.World(1);
            player.Controls.Action3.Pressed = false;
            Assert.Equal(5, human.SpawnType);

            player.Controls.Action2.Pressed = true;
            GameHost.World(1);
            player.Controls.Action2.Pressed = false;
            Assert.Equal(5, craft.SolidType[5, 8, 3]);
            Assert.Equal(mass - density + craft.GetSolidData(5).Density, craft.Mass_CYU, 3);
        }
        finally
        {
            WorldSetup.RemoveEntity(craft);
        }
    }

    [Fact]
    public void RemovingACraftsLastBlockRemovesTheCraftAsTheAvatarLeaves()
    {
        // The craft holds only the block at (5, 8, 3), so removing it leaves the craft empty. One
        // further tick is needed before the craft is gone from Entity.List and the player is no
        // longer inside it.
        Entity craft = GameHost.Craft(50000, (x, y, z) => (byte)(x == 5 && y == 8 && z == 3 ? 2 : 0));
        GameHost.Board(craft, 5, 8, 8);
        player.Controls.Action1.Pressing = true;
        GameHost.World(1);
        player.Controls.Action1.Pressing = false;
        GameHost.World(1);
        Assert.DoesNotContain(craft, Entity.List);
        Assert.Null(player.InsideEntity);
    }
}
