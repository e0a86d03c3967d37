/*
 * Exercises a craft's physics and the parsers that derive its properties. Covered are mass, centre
 * of mass, solid edges and collision radius after building, what keeps its value when the last
 * block goes, and how ParserRegistry splits its per-update step budget between scan buffers. It
 * also covers thrust, braking and turning of a piloted craft, and the push between two overlapping
 * crafts. The constructor resets the shared player's visor and orientation before each test.
 */
using AlmeDor;
using Microsoft.Xna.Framework;
using Xunit;

public class CraftTests
{
    /// <summary>
    /// Block type numbers used below: hull, thruster, and the pad that lets the boarded human
    /// pilot.
    /// </summary>
    const byte Hull = 2, Thruster = 47, HelmPad = 57;
    Player player;
    Controllers.Navigation.Human human;

    public CraftTests()
    {
        GameHost.Start();
        player = GameHost.Player;
        human = (Controllers.Navigation.Human)player.Model;
        player.Visor = new GameHudScreen(player);
        player.Rotation = human.Orientation = Quaternion.Identity;
    }

    [Fact]
    public void ParsersBringMassCentreOfMassAndEdgesToTheBlocks()
    {
        // Two hull blocks at x = 2 and x = 6, both at y = 3, z = 4. Mass 20 is 10 per block. The
        // centre of mass lies midway at x = 4 with y reported as -3. The radius 2 is half the
        // 4-unit span between the blocks.
        Entity craft = GameHost.Craft(70000, (x, y, z) => (byte)((x == 2 || x == 6) && y == 3 && z == 4 ? Hull : 0));
        try
        {
            Assert.Equal(20, craft.Mass_CYU, 3);
            Assert.Equal(new Vector3(4, -3, 4), craft.COM);
            Assert.Equal(2, craft.Solid_West);
            Assert.Equal(6, craft.Solid_East);
            Assert.Equal(3, craft.Solid_Top);
            Assert.Equal(4, craft.Solid_South);
            Assert.Equal(2, craft.CollisionSphereRadius, 3);
        }
        finally
        {
            WorldSetup.RemoveEntity(craft);
        }
    }

    [Fact]
    public void RemovingTheLastBlockLeavesTheCraftWhereItWas()
    {
        Entity craft = GameHost.Craft(75000, (x, y, z) => (byte)(x == 4 && y == 3 && z == 4 ? Hull : 0));
        try
        {
            double x = craft.X;
            // Type 0 empties the only block, so mass falls to 0. X and COM keep their last values
            // instead of being derived from no blocks.
            craft.ChangeSolidBlock(0, 4, 3, 4);
            Assert.Equal(0, craft.Mass_CYU);
            Assert.Equal(x, craft.X);
            Assert.Equal(new Vector3(4, -3, 4), craft.COM);
        }
        finally
        {
            WorldSetup.RemoveEntity(craft);
        }
    }

    [Fact]
    public void ABufferLeftInactiveWhenTheStepsRunOutDoesNotStarveTheNext()
    {
        // ParserRegistry.List is global, so its buffers are saved here and put back in finally.
        System.Collections.Generic.List<VoxelScanBuffer> buffers = new System.Collections.Generic.List<VoxelScanBuffer>(ParserRegistry.List);
        try
        {
            // This one runs out of steps and stays inactive, as a parser that has not run yet
            // leaves it.
            VoxelScanBuffer stalled = new VoxelScanBuffer(1500);
            VoxelScanBuffer next = new VoxelScanBuffer(600);
            ParserRegistry.List.Clear();
            ParserRegistry.List.Add(stalled);
            ParserRegistry.Update();
            // One Update advances the 1500-step buffer by 1000 steps, leaving it unfinished.
            Assert.Equal(1000, stalled.Count);
            ParserRegistry.List.Add(next);
            // On the next Update the unfinished buffer must not take the whole budget: the
            // 600-step buffer gets all 600 of its steps.
            ParserRegistry.Update();
            Assert.Equal(600, next.Count);
        }
        finally
        {
            ParserRegistry.List.Clear();
            ParserRegistry.List.AddRange(buffers);
        }
    }

    [Fact]
    public void PilotedCraftGainsVelocityForwardAndSpinFromItsThrusters()
    {
        // A hull floor on y = 9, with the helm pad at (8, 9, 8) and a thruster at each X edge on
        // the same row. With the thrusters this balanced, forward thrust must give X motion below
        // 1% of Z motion.
        Entity craft = GameHost.Craft(80000, (x, y, z) => (byte)(y == 9 ? Hull : 0));
        craft.ChangeSolidBlock(HelmPad, 8, 9, 8);
        craft.ChangeSolidBlock(Thruster, 0, 9, 8);
        craft.ChangeSolidBlock(Thruster, 15, 9, 8);
        Assert.Equal(2, craft.Data.Thrusters.Count);
        ControlInput ship = player.Controls_Starship;
        try
        {
            GameHost.Board(craft, 8, 8, 8);
            Assert.True(human.CanPilot);

            // Action3 on the human controls starts piloting. After that player.Controls is
            // Controls_Starship, so the release is written to Controls_Human.
            player.Controls.Action3.Pressed = true;
            GameHost.World(1);
            player.Controls_Human.Action3.Pressed = false;
            Assert.True(human.Piloting);
            Assert.Same(ship, player.Controls);

            ship.Forward.Pressing = true;
            GameHost.World(10);
            ship.Forward.Pressing = false;
            Assert.True(craft.Z_Motion < 0);
            Assert.True(System.Math.Abs(craft.X_Motion) < System.Math.Abs(craft.Z_Motion) / 100);

            double coasting = craft.Z_Motion;
            ship.Brake.Pressing = true;
            GameHost.World(1);
            ship.Brake.Pressing = false;
            // On the tick the brake is pressed, Z speed is unchanged. On the following tick it is
            // multiplied by 0.99.
            Assert.Equal(coasting, craft.Z_Motion, 9);
            GameHost.World(1);
            Assert.Equal(coasting * 0.99, craft.Z_Motion, 6);

            ship.Turn_Left.Pressing = true;
            GameHost.World(5);
            ship.Turn_Left.Pressing = false;
            Assert.NotEqual(0, craft.Yaw_Motion);
        }
        finally
        {
            // The control flags and Piloting are cleared before the craft is removed. One tick
            // then runs with the craft gone.
            ship.Forward.Pressing = ship.Brake.Pressing = ship.Turn_Left.Pressing = false;
            human.Piloting = false;
            WorldSetup.RemoveEntity(craft);
            GameHost.World(1);
        }
    }

    [Fact]
    public void OverlappingCraftMoveApart()
    {
        // Two crafts filled entirely with hull, built from identical voxel functions. Their X
        // separation must grow by more than one unit within five ticks.
        Entity first = GameHost.Craft(90000, (x, y, z) => Hull);
        Entity second = GameHost.Craft(90001, (x, y, z) => Hull);
        try
        {
            double before = first.X - second.X;
            GameHost.World(5);
            Assert.True(System.Math.Abs(first.X - second.X) > System.Math.Abs(before) + 1);
        }
        finally
        {
            WorldSetup.RemoveEntity(first);
            WorldSetup.RemoveEntity(second);
        }
    }
}
