/*
 * Checks the .brd map format through FileUtil. The default file in GameHost.Directory must have
 * replaced the generated craft at start-up. A saved craft must read back into a fresh Entity with
 * the same chunk counts, solid, liquid and gas palettes, voxel arrays and thruster. A file cut
 * short must set MapDataParser.NeedsMoreData. Every read entity is built on the first loaded
 * blueprint and deactivated after the checks.
 */
using System.IO;
using AlmeDor;
using Xunit;

public class BrdTests
{
    public BrdTests() { GameHost.Start(); }

    [Fact]
    public void DefaultFileInTheWorkingDirectoryReplacesTheGeneratedCraftAtStart()
    {
        // Entity.List[1] holds the craft loaded from the default file, while the entity at index 0
        // keeps its two chunks along X.
        Entity loaded = Entity.List[1];
        Assert.Equal(1, loaded.Chunks_Z);
        Assert.Equal(3, loaded.Data.SolidData[1].ID);
        Assert.Equal(1, loaded.SolidType[1, 2, 3]);
        Assert.Equal(0, loaded.SolidType[1, 2, 4]);
        Assert.Equal(2, Entity.List[0].Chunks_X);
    }

    [Fact]
    public void SavedCraftReadsBackWithTheSameSizePaletteAndVoxels()
    {
        // On layer y = 4 the type cycles from 2 to 7 as x % 6 goes from 0 to 5, so the palette has
        // several entries to compare.
        Entity craft = GameHost.Craft(100000, (x, y, z) => (byte)(y == 4 ? 2 + x % 6 : 0));
        // The type-47 block at (3, 4, 5) gives the craft the single thruster whose position is
        // compared after reading.
        craft.ChangeSolidBlock(47, 3, 4, 5);
        craft.SolidAuxiliary[2, 3, 4] = 7;
        craft.LiquidValue[5, 6, 7] = 9;
        string file = Path.Combine(GameHost.Directory, "saved.brd");
        try
        {
            FileUtil.SaveMap(file, craft);
            Entity read = new Entity(Blueprints.LoadedBlueprints[0]);
            FileUtil.LoadMap(file, read);
            // The three MapDataParser flags are static, so they describe the most recent LoadMap
            // call.
            Assert.False(MapDataParser.InvalidHeader || MapDataParser.NeedsMoreData || MapDataParser.VersionTooNew);
            // Until its parsers have run, the craft's reach is half its box's diagonal.
            Assert.Equal(System.Math.Sqrt(3 * 16 * 16) / 2, read.CollisionSphereRadius, 6);
            Assert.Equal(new[] { craft.Chunks_X, craft.Chunks_Y, craft.Chunks_Z }, new[] { read.Chunks_X, read.Chunks_Y, read.Chunks_Z });
            for (int i = 0; i < 256; i++) Assert.Equal(craft.Data.SolidData[i].ID, read.Data.SolidData[i].ID);
            for (int i = 0; i < 16; i++) Assert.Equal(craft.Data.LiquidData[i].ID, read.Data.LiquidData[i].ID);
            for (int i = 0; i < 16; i++) Assert.Equal(craft.Data.GasData[i].ID, read.Data.GasData[i].ID);
            Assert.Equal(craft.SolidType, read.SolidType);
            Assert.Equal(craft.SolidAuxiliary, read.SolidAuxiliary);
            Assert.Equal(craft.LiquidValue, read.LiquidValue);
            Assert.Equal(craft.Data.Thrusters[0].Position, read.Data.Thrusters[0].Position);
            Assert.Single(read.Data.Thrusters);
            read.Deactivate();
        }
        finally
        {
            File.Delete(file);
            WorldSetup.RemoveEntity(craft);
        }
    }

    [Theory]
    [InlineData(500)]
    [InlineData(5000)]
    public void TruncatedFileIsRefused(int length)
    {
        string file = Path.Combine(GameHost.Directory, "truncated.brd");
        byte[] whole = BrdFile.Default2();
        // Cutting the default file to 500 or 5000 bytes stops it at two different points, and both
        // lengths must be refused with NeedsMoreData.
        System.Array.Resize(ref whole, length);
        File.WriteAllBytes(file, whole);
        try
        {
            Entity read = new Entity(Blueprints.LoadedBlueprints[0]);
            FileUtil.LoadMap(file, read);
            Assert.True(MapDataParser.NeedsMoreData);
            read.Deactivate();
        }
        finally
        {
            File.Delete(file);
        }
    }
}
