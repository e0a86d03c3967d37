/*
 * Builds the game's starting world and runs the per-frame entity loop. Initialize fills the shared
 * solid, liquid and gas tables, registers four blueprints in Blueprints.LoadedBlueprints and
 * builds six entities into AlmeDor.Entity.List. Each of the six is loaded from a .brd file under
 * the Entities folder when that file exists; otherwise it is filled with random voxels, given a
 * solid atlas and meshed chunk by chunk. ReloadEntities tears the list down and rebuilds the six
 * from LoadedBlueprints[0], and SpawnEntity adds one more from the same blueprint, so both need
 * CreateDefaultEntities to have run first. Update runs parsers and input, then every entity in
 * list order under a shared parity flag, then the scheduler.
 */
using System;
using Microsoft.Xna.Framework;

/// <summary>
/// All state here is static, so LoopFlip, UpdateIndex and UpVector are single process-wide values
/// that every caller reads and writes.
/// </summary>
public static class WorldSetup
{
    /// <summary>
    /// Frame parity flag. Update inverts it once in each pass where the entity list is not empty,
    /// then copies it into every entity's Data.LoopFlip before that entity updates. All entities in
    /// one pass therefore get the same value, and it alternates true, false, true across passes. A
    /// frame with an empty list leaves it unchanged.
    /// </summary>
    public static bool LoopFlip;
    /// <summary>
    /// Position in AlmeDor.Entity.List of the entity whose Update is running. It is reset to 0 at
    /// the start of each pass and equals the list count when the pass ends. Because it is a static
    /// field rather than a loop local, its value stays readable outside the loop.
    /// </summary>
    public static int UpdateIndex;

    /// <summary>
    /// Starts as XNA's Vector3.Up, (0, 1, 0). It is a plain static field, not readonly, so any
    /// assignment to it changes the up direction for every later reader.
    /// </summary>
    public static Vector3 UpVector = Vector3.Up;
    /// <summary>
    /// The sound system starts first, and the GUI atlas and render tables are set up before any
    /// entity is built. CreateDefaultEntities calls BuildSolidAtlas and meshes chunks, and the player is
    /// created last, once the entity list is filled.
    /// </summary>
    public static void Initialize()
    {
        SoundSystem.Run();

        GuiRenderer.InitAtlasEntries();
        RenderTables.InitializeTables();
        // Besides the six entities, this call fills the material tables and LoadedBlueprints.
        // ReloadEntities and SpawnEntity index into those later, so neither can run before
        // Initialize.
        CreateDefaultEntities();

        AlmeDor.Player.CreateDefaultPlayer();
    }

    /// <summary>
    /// Appends to Solid.DataList, Liquid.DataList, Gas.DataList, LoadedBlueprints and Entity.List
    /// without clearing any of them. The list positions quoted in the comments below, such as
    /// DataList 0 for "Nothing" or LoadedBlueprints 0 for bp1, hold only when those lists were
    /// empty on entry. A second call appends duplicate records and six more entities after the
    /// first set.
    /// </summary>
    public static void CreateDefaultEntities() //generate assets
    {
        #region "Solid Materials"
        // A record's position in DataList is its add order. Nothing is 0, Void 1, Extra 2, the six
        // STEEL HULL variants 3 to 8, ROCKET LAUNCHER 9, THRUSTER 10 and Ion Engine 11. Inserting,
        // removing or reordering any line here renumbers every record after it.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("Nothing", 0.0f, 9, ""));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("Void", 0.0f, 0, ""));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("Extra", 0.0f, 8, ""));
        // Texture paths are relative, use backslash separators and are only stored here. Nothing
        // in this method opens them.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("STEEL HULL", 10.0f, 4, "Content\\textures\\Hull-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("STEEL HULL", 10.0f, 4, "Content\\textures\\Hull-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("STEEL HULL", 10.0f, 4, "Content\\textures\\Hull-3.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("STEEL HULL", 10.0f, 4, "Content\\textures\\Hull-4.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("STEEL HULL", 10.0f, 4, "Content\\textures\\Hull-5.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("STEEL HULL", 10.0f, 4, "Content\\textures\\Hull-6.png"));
        // ROCKET LAUNCHER and THRUSTER both name thruster-off.png, and WARP CORE further down
        // names thruster-on.png. Names repeat too (STEEL HULL, DIRT, ROCK, HELM PAD), so a record
        // is told apart by its list position, not its name.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("ROCKET LAUNCHER", 10.0f, 7, "Content\\textures\\thruster-off.png"));//artificial thruster
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("THRUSTER", 2.0f, 6, "Content\\textures\\thruster-off.png"));//natural thruster
        // Ion Engine, like Nothing, Void and Extra, is given an empty texture path.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("Ion Engine", 10.0f, 6, ""));//artificial thruster
        // The six DIRT records take positions 12 to 17, one per texture file.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("DIRT", 6.0f, 1, "Content\\textures\\asteroid-dirt-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("DIRT", 6.0f, 1, "Content\\textures\\asteroid-dirt-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("DIRT", 6.0f, 1, "Content\\textures\\asteroid-dirt-3.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("DIRT", 6.0f, 1, "Content\\textures\\asteroid-dirt-4.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("DIRT", 6.0f, 1, "Content\\textures\\asteroid-dirt-5.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("DIRT", 6.0f, 1, "Content\\textures\\asteroid-dirt-6.png"));
        // Interior pieces start at position 18: LOWER WALL 18 and 19, UPPER WALL 20 and 21, WALL
        // VENT 22, WALL LIGHT 23, WALL CONSOLE 24 and 25, VENT 26 and 27, CEILING 28, LIGHT 29 and
        // DOUBLE LIGHT 30.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("LOWER WALL", 1.0f, 1, "Content\\textures\\interior-bottom-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("LOWER WALL", 1.0f, 1, "Content\\textures\\interior-bottom-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("UPPER WALL", 1.0f, 1, "Content\\textures\\interior-top-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("UPPER WALL", 1.0f, 1, "Content\\textures\\interior-top-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("WALL VENT", 1.0f, 1, "Content\\textures\\interior-top-vent.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("WALL LIGHT", 1.0f, 1, "Content\\textures\\interior-top-light.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("WALL CONSOLE", 1.0f, 3, "Content\\textures\\interior-top-console-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("WALL CONSOLE", 1.0f, 3, "Content\\textures\\interior-top-console-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("VENT", 1.0f, 1, "Content\\textures\\vent-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("VENT", 1.0f, 1, "Content\\textures\\vent-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CEILING", 1.0f, 1, "Content\\textures\\Ceiling.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("LIGHT", 1.0f, 1, "Content\\textures\\light.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("DOUBLE LIGHT", 1.0f, 1, "Content\\textures\\lightdouble.png"));
        // CARPET is 31, followed by its eight edge and corner variants: N 32, E 33, W 34, S 35, NE
        // 36, NW 37, SE 38 and SW 39.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET", 1.0f, 1, "Content\\textures\\Carpet.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET N", 1.0f, 1, "Content\\textures\\Carpet-North.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET E", 1.0f, 1, "Content\\textures\\Carpet-East.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET W", 1.0f, 1, "Content\\textures\\Carpet-West.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET S", 1.0f, 1, "Content\\textures\\Carpet-South.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET NE", 1.0f, 1, "Content\\textures\\Carpet-Corner-NE.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET NW", 1.0f, 1, "Content\\textures\\Carpet-Corner-NW.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET SE", 1.0f, 1, "Content\\textures\\Carpet-Corner-SE.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARPET SW", 1.0f, 1, "Content\\textures\\Carpet-Corner-SW.png"));
        // CARGO BOX is 40, GOLD 41 and GOLD NUGGETS 42.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("CARGO BOX", 15.0f, 3, "Content\\textures\\cargobox.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("GOLD", 116.0f, 1,"Content\\textures\\goldbrick.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("GOLD NUGGETS", 42.0f, 1,"Content\\textures\\goldblock.png"));
        // The SS pieces are LOWER WALL 43 and 44, UPPER WALL 45 and 46, CEILING 47, FLOOR 48, LEFT
        // LIGHT 49 and RIGHT LIGHT 50. The two HELM PAD records follow at 51 and 52.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS LOWER WALL", 1.0f, 1, "Content\\textures\\ss-interior-bottom-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS LOWER WALL", 1.0f, 1, "Content\\textures\\ss-interior-bottom-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS UPPER WALL", 1.0f, 1, "Content\\textures\\ss-interior-top-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS UPPER WALL", 1.0f, 1, "Content\\textures\\ss-interior-top-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS CEILING", 1.0f, 1, "Content\\textures\\ss-ceiling.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS FLOOR", 1.0f, 1, "Content\\textures\\ss-floor.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS LEFT LIGHT", 1.0f, 1, "Content\\textures\\ss-light-left.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS RIGHT LIGHT", 1.0f, 1, "Content\\textures\\ss-light-right.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("HELM PAD", 2.0f, 2, "Content\\textures\\helm-control-side.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("HELM PAD", 2.0f, 2, "Content\\textures\\helm-control-top.png"));
        // The six ROCK records take positions 53 to 58, one per texture file.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("ROCK", 8.0f, 1, "Content\\textures\\asteroid-rock-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("ROCK", 8.0f, 1, "Content\\textures\\asteroid-rock-2.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("ROCK", 8.0f, 1, "Content\\textures\\asteroid-rock-3.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("ROCK", 8.0f, 1, "Content\\textures\\asteroid-rock-4.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("ROCK", 8.0f, 1, "Content\\textures\\asteroid-rock-5.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("ROCK", 8.0f, 1, "Content\\textures\\asteroid-rock-6.png"));
        // SS CONSOLE is 59, SS UPPER DOOR 60, SS LOWER DOOR 61, WARP CORE 62, SILVER 63 and SILVER
        // NUGGETS 64. That gives 65 solid records in all when DataList started empty.
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS CONSOLE", 3.0f, 3, "Content\\textures\\ss-interior-top-console-1.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS UPPER DOOR", 2.0f, 1, "Content\\textures\\ss-interior-door-top.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SS LOWER DOOR", 2.0f, 1, "Content\\textures\\ss-interior-door-bottom.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("WARP CORE", 2.5f, 5, "Content\\textures\\thruster-on.png"));//artifical thruster
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SILVER", 53.0f, 1, "Content\\textures\\silverbrick.png"));
        AlmeDor.Solid.DataList.Add(new AlmeDor.Solid.SolidRecord("SILVER NUGGETS", 21.0f, 1, "Content\\textures\\silverblock.png"));
        #endregion
        #region "Liquid Materials"
        //Liquids
        AlmeDor.Liquid.DataList.Add(new AlmeDor.Liquid.LiquidDefinition("Nothing", 6, ""));
        AlmeDor.Liquid.DataList.Add(new AlmeDor.Liquid.LiquidDefinition("Void", 0, ""));
        AlmeDor.Liquid.DataList.Add(new AlmeDor.Liquid.LiquidDefinition("Extra", 5, ""));
        // Liquid positions run 0 Nothing, 1 Void, 2 Extra and 3 Water. This is the numbering the
        // liquid feeds below write beside Liquid(0) to Liquid(3), so reordering these four lines
        // would leave those labels wrong.
        AlmeDor.Liquid.DataList.Add(new AlmeDor.Liquid.LiquidDefinition("Water", 2, ""));
        #endregion
        #region "Gas Materials"
        //Gasses
        AlmeDor.Gas.DataList.Add(new AlmeDor.Gas.GasDefinition("Nothing", 3, ""));
        AlmeDor.Gas.DataList.Add(new AlmeDor.Gas.GasDefinition("Vacuum", 0, ""));
        AlmeDor.Gas.DataList.Add(new AlmeDor.Gas.GasDefinition("Extra", 2, ""));
        // Gas positions run 0 Nothing, 1 Vacuum, 2 Extra and 3 Oxygen. Each blueprint below adds
        // Gas(0) to Gas(3), so every gas record is in every blueprint.
        AlmeDor.Gas.DataList.Add(new AlmeDor.Gas.GasDefinition("Oxygen", 1, ""));
        #endregion

        #region "Blueprints"
        // The four blueprints are built the same way and differ only in CellSize_X, CellSize_Y and
        // CellSize_Z. Shields, HP, Energy, ID and all three material lists are identical across
        // them. bp1 is the 1 by 1 by 1 one.
        AlmeDor.Blueprint bp1 = new AlmeDor.Blueprint();
        bp1.Shields = 100.0;
        bp1.HP = 100.0;
        bp1.Energy = 100.0;
        bp1.CellSize_X = 1;
        bp1.CellSize_Y = 1;
        bp1.CellSize_Z = 1;

        // Each extent is that axis's CellSize times ChunkSize. Holding them as doubles means the
        // squares and their sum below are computed in floating point.
        double xx = bp1.CellSize_X * bp1.ChunkSize;
        double yy = bp1.CellSize_Y * bp1.ChunkSize;
        double zz = bp1.CellSize_Z * bp1.ChunkSize;

        // The radius is the full diagonal of the xx by yy by zz box, √(xx² + yy² + zz²). For bp1
        // (1, 1, 1) that is ChunkSize·√3, about 1.732·ChunkSize. bp2 (1, 1, 2) gives √6 ≈ 2.449,
        // bp8 (2, 3, 2) gives √17 ≈ 4.123 and bp9 (3, 3, 3) gives √27 ≈ 5.196, each times
        // ChunkSize.
        bp1.CollisionSphereRadius = Math.Sqrt(xx * xx + yy * yy + zz * zz);
        // All four blueprints get ID 0, so the ID does not tell them apart. Only their
        // LoadedBlueprints position does: bp1 0, bp2 1, bp8 2 and bp9 3 when that list started
        // empty.
        bp1.ID = 0;

        #region "Feed Solid Material Permissions"
        {
            // SolidData positions are add order. Positions 0 to 7 hold Solid(1) to Solid(8), 8 to
            // 46 hold Solid(12) to Solid(50) and 47 holds Solid(10). Positions 48 to 56 hold
            // Solid(53) to Solid(61), 57 and 58 hold Solid(51) and Solid(52), and 59 and 60 hold
            // Solid(63) and Solid(64): 61 entries in all.
            bp1.SolidData.Add(new AlmeDor.Solid(1));
            bp1.SolidData.Add(new AlmeDor.Solid(2));
            bp1.SolidData.Add(new AlmeDor.Solid(3));
            bp1.SolidData.Add(new AlmeDor.Solid(4));
            bp1.SolidData.Add(new AlmeDor.Solid(5));
            bp1.SolidData.Add(new AlmeDor.Solid(6));
            bp1.SolidData.Add(new AlmeDor.Solid(7));
            bp1.SolidData.Add(new AlmeDor.Solid(8));
            // Solid(9) and Solid(11) are skipped, and Solid(10) is added out of sequence further
            // down. From here on a SolidData position and the Solid value stored there differ:
            // position 8 holds Solid(12).
            bp1.SolidData.Add(new AlmeDor.Solid(12));
            bp1.SolidData.Add(new AlmeDor.Solid(13));
            bp1.SolidData.Add(new AlmeDor.Solid(14));
            bp1.SolidData.Add(new AlmeDor.Solid(15));
            bp1.SolidData.Add(new AlmeDor.Solid(16));
            bp1.SolidData.Add(new AlmeDor.Solid(17));
            bp1.SolidData.Add(new AlmeDor.Solid(18));
            bp1.SolidData.Add(new AlmeDor.Solid(19));
            bp1.SolidData.Add(new AlmeDor.Solid(20));
            bp1.SolidData.Add(new AlmeDor.Solid(21));
            bp1.SolidData.Add(new AlmeDor.Solid(22));
            bp1.SolidData.Add(new AlmeDor.Solid(23));
            bp1.SolidData.Add(new AlmeDor.Solid(24));
            bp1.SolidData.Add(new AlmeDor.Solid(25));
            bp1.SolidData.Add(new AlmeDor.Solid(26));
            bp1.SolidData.Add(new AlmeDor.Solid(27));
            bp1.SolidData.Add(new AlmeDor.Solid(28));
            bp1.SolidData.Add(new AlmeDor.Solid(29));
            bp1.SolidData.Add(new AlmeDor.Solid(30));
            bp1.SolidData.Add(new AlmeDor.Solid(31));
            bp1.SolidData.Add(new AlmeDor.Solid(32));
            bp1.SolidData.Add(new AlmeDor.Solid(33));
            bp1.SolidData.Add(new AlmeDor.Solid(34));
            bp1.SolidData.Add(new AlmeDor.Solid(35));
            bp1.SolidData.Add(new AlmeDor.Solid(36));
            bp1.SolidData.Add(new AlmeDor.Solid(37));
            bp1.SolidData.Add(new AlmeDor.Solid(38));
            bp1.SolidData.Add(new AlmeDor.Solid(39));
            bp1.SolidData.Add(new AlmeDor.Solid(40));
            bp1.SolidData.Add(new AlmeDor.Solid(41));
            // This is SolidData position 38, holding Solid(42). 38 is also the rare value the
            // random fill below writes into SolidType.
            bp1.SolidData.Add(new AlmeDor.Solid(42));
            bp1.SolidData.Add(new AlmeDor.Solid(43));
            bp1.SolidData.Add(new AlmeDor.Solid(44));
            bp1.SolidData.Add(new AlmeDor.Solid(45));
            bp1.SolidData.Add(new AlmeDor.Solid(46));
            bp1.SolidData.Add(new AlmeDor.Solid(47));
            bp1.SolidData.Add(new AlmeDor.Solid(48));
            bp1.SolidData.Add(new AlmeDor.Solid(49));
            bp1.SolidData.Add(new AlmeDor.Solid(50));
            // Solid(10) sits at position 47. Moving this line shifts every later position. The
            // random fill below writes the numbers 48 to 53, which in this list are the positions
            // holding Solid(53) to Solid(58).
            bp1.SolidData.Add(new AlmeDor.Solid(10));
            bp1.SolidData.Add(new AlmeDor.Solid(53));
            bp1.SolidData.Add(new AlmeDor.Solid(54));
            bp1.SolidData.Add(new AlmeDor.Solid(55));
            bp1.SolidData.Add(new AlmeDor.Solid(56));
            bp1.SolidData.Add(new AlmeDor.Solid(57));
            bp1.SolidData.Add(new AlmeDor.Solid(58));
            bp1.SolidData.Add(new AlmeDor.Solid(59));
            bp1.SolidData.Add(new AlmeDor.Solid(60));
            bp1.SolidData.Add(new AlmeDor.Solid(61));
            // Solid(51) and Solid(52) come after Solid(61). Solid(0), Solid(9), Solid(11) and
            // Solid(62) are never added to any blueprint; in DataList order those are Nothing,
            // ROCKET LAUNCHER, Ion Engine and WARP CORE.
            bp1.SolidData.Add(new AlmeDor.Solid(51));
            bp1.SolidData.Add(new AlmeDor.Solid(52));
            bp1.SolidData.Add(new AlmeDor.Solid(63));
            bp1.SolidData.Add(new AlmeDor.Solid(64));
 }
        #endregion
        #region "Feed Liquid Material Permissions"
        {
            // All four liquid positions, 0 to 3, are added in table order. The trailing names
            // match the order of Liquid.DataList above.
            bp1.LiquidData.Add(new AlmeDor.Liquid(0));//"Nothing"
            bp1.LiquidData.Add(new AlmeDor.Liquid(1));//"Void"
            bp1.LiquidData.Add(new AlmeDor.Liquid(2));//"Extra"
            bp1.LiquidData.Add(new AlmeDor.Liquid(3));//"Water"
        }
        #endregion
        #region "Feed Gas Material Permissions"
        {
            // All four gas positions, 0 to 3, are added in the order they were put into
            // Gas.DataList.
            bp1.GasData.Add(new AlmeDor.Gas(0));
            bp1.GasData.Add(new AlmeDor.Gas(1));
            bp1.GasData.Add(new AlmeDor.Gas(2));
            bp1.GasData.Add(new AlmeDor.Gas(3));
        }
        #endregion
        // bp1 lands at LoadedBlueprints index 0 when the list started empty. ReloadEntities and
        // SpawnEntity read index 0, and every .brd load in this method builds from the bp1 local
        // directly.
        Blueprints.LoadedBlueprints.Add(bp1);

        // bp2 differs from bp1 only in CellSize_Z = 2, which doubles the z extent. zz becomes
        // 2·ChunkSize and the radius ChunkSize·√6.
        AlmeDor.Blueprint bp2 = new AlmeDor.Blueprint();
        bp2.Shields = 100.0;
        bp2.HP = 100.0;
        bp2.Energy = 100.0;
        bp2.CellSize_X = 1;
        bp2.CellSize_Y = 1;
        bp2.CellSize_Z = 2;

        // xx, yy and zz are shared locals reused from bp1. All three are overwritten here, so no
        // value carries over from the previous blueprint.
        xx = bp2.CellSize_X * bp2.ChunkSize;
        yy = bp2.CellSize_Y * bp2.ChunkSize;
        zz = bp2.CellSize_Z * bp2.ChunkSize;

        bp2.CollisionSphereRadius = Math.Sqrt(xx * xx + yy * yy + zz * zz);
        bp2.ID = 0;

        #region "Feed Solid Material Permissions"
        {
            // This is the same 61-entry list as bp1, in the same order. An edit to one blueprint's
            // list must be copied to the other three, or the same SolidData position will hold
            // different Solid values in different blueprints.
            bp2.SolidData.Add(new AlmeDor.Solid(1));
            bp2.SolidData.Add(new AlmeDor.Solid(2));
            bp2.SolidData.Add(new AlmeDor.Solid(3));
            bp2.SolidData.Add(new AlmeDor.Solid(4));
            bp2.SolidData.Add(new AlmeDor.Solid(5));
            bp2.SolidData.Add(new AlmeDor.Solid(6));
            bp2.SolidData.Add(new AlmeDor.Solid(7));
            bp2.SolidData.Add(new AlmeDor.Solid(8));
            bp2.SolidData.Add(new AlmeDor.Solid(12));
            bp2.SolidData.Add(new AlmeDor.Solid(13));
            bp2.SolidData.Add(new AlmeDor.Solid(14));
            bp2.SolidData.Add(new AlmeDor.Solid(15));
            bp2.SolidData.Add(new AlmeDor.Solid(16));
            bp2.SolidData.Add(new AlmeDor.Solid(17));
            bp2.SolidData.Add(new AlmeDor.Solid(18));
            bp2.SolidData.Add(new AlmeDor.Solid(19));
            bp2.SolidData.Add(new AlmeDor.Solid(20));
            bp2.SolidData.Add(new AlmeDor.Solid(21));
            bp2.SolidData.Add(new AlmeDor.Solid(22));
            bp2.SolidData.Add(new AlmeDor.Solid(23));
            bp2.SolidData.Add(new AlmeDor.Solid(24));
            bp2.SolidData.Add(new AlmeDor.Solid(25));
            bp2.SolidData.Add(new AlmeDor.Solid(26));
            bp2.SolidData.Add(new AlmeDor.Solid(27));
            bp2.SolidData.Add(new AlmeDor.Solid(28));
            bp2.SolidData.Add(new AlmeDor.Solid(29));
            bp2.SolidData.Add(new AlmeDor.Solid(30));
            bp2.SolidData.Add(new AlmeDor.Solid(31));
            bp2.SolidData.Add(new AlmeDor.Solid(32));
            bp2.SolidData.Add(new AlmeDor.Solid(33));
            bp2.SolidData.Add(new AlmeDor.Solid(34));
            bp2.SolidData.Add(new AlmeDor.Solid(35));
            bp2.SolidData.Add(new AlmeDor.Solid(36));
            bp2.SolidData.Add(new AlmeDor.Solid(37));
            bp2.SolidData.Add(new AlmeDor.Solid(38));
            bp2.SolidData.Add(new AlmeDor.Solid(39));
            bp2.SolidData.Add(new AlmeDor.Solid(40));
            bp2.SolidData.Add(new AlmeDor.Solid(41));
            bp2.SolidData.Add(new AlmeDor.Solid(42));
            bp2.SolidData.Add(new AlmeDor.Solid(43));
            bp2.SolidData.Add(new AlmeDor.Solid(44));
            bp2.SolidData.Add(new AlmeDor.Solid(45));
            bp2.SolidData.Add(new AlmeDor.Solid(46));
            bp2.SolidData.Add(new AlmeDor.Solid(47));
            bp2.SolidData.Add(new AlmeDor.Solid(48));
            bp2.SolidData.Add(new AlmeDor.Solid(49));
            bp2.SolidData.Add(new AlmeDor.Solid(50));
            bp2.SolidData.Add(new AlmeDor.Solid(10));
            bp2.SolidData.Add(new AlmeDor.Solid(53));
            bp2.SolidData.Add(new AlmeDor.Solid(54));
            bp2.SolidData.Add(new AlmeDor.Solid(55));
            bp2.SolidData.Add(new AlmeDor.Solid(56));
            bp2.SolidData.Add(new AlmeDor.Solid(57));
            bp2.SolidData.Add(new AlmeDor.Solid(58));
            bp2.SolidData.Add(new AlmeDor.Solid(59));
            bp2.SolidData.Add(new AlmeDor.Solid(60));
            bp2.SolidData.Add(new AlmeDor.Solid(61));
            bp2.SolidData.Add(new AlmeDor.Solid(51));
            bp2.SolidData.Add(new AlmeDor.Solid(52));
            bp2.SolidData.Add(new AlmeDor.Solid(63));
            bp2.SolidData.Add(new AlmeDor.Solid(64));
 }
        #endregion
        #region "Feed Liquid Material Permissions"
        {
            // The same four liquid positions as bp1.
            bp2.LiquidData.Add(new AlmeDor.Liquid(0));//"Nothing"
            bp2.LiquidData.Add(new AlmeDor.Liquid(1));//"Void"
            bp2.LiquidData.Add(new AlmeDor.Liquid(2));//"Extra"
            bp2.LiquidData.Add(new AlmeDor.Liquid(3));//"Water"
        }
        #endregion
        #region "Feed Gas Material Permissions"
        {
            // The same four gas positions as bp1.
            bp2.GasData.Add(new AlmeDor.Gas(0));
            bp2.GasData.Add(new AlmeDor.Gas(1));
            bp2.GasData.Add(new AlmeDor.Gas(2));
            bp2.GasData.Add(new AlmeDor.Gas(3));
        }
        #endregion
        // bp2 is index 1 when the list started empty. It backs the random fallbacks for Default2
        // and Default5 below.
        Blueprints.LoadedBlueprints.Add(bp2);

        // bp8, at CellSize 2 by 3 by 2, is the tallest in y of the four. It backs the random
        // fallbacks for Default1 and Default4.
        AlmeDor.Blueprint bp8 = new AlmeDor.Blueprint();
        bp8.Shields = 100.0;
        bp8.HP = 100.0;
        bp8.Energy = 100.0;
        bp8.CellSize_X = 2;
        bp8.CellSize_Y = 3;
        bp8.CellSize_Z = 2;

        // With 2, 3 and 2: xx = 2·ChunkSize, yy = 3·ChunkSize and zz = 2·ChunkSize. So xx² + yy² +
        // zz² = (4 + 9 + 4)·ChunkSize² = 17·ChunkSize².
        xx = bp8.CellSize_X * bp8.ChunkSize;
        yy = bp8.CellSize_Y * bp8.ChunkSize;
        zz = bp8.CellSize_Z * bp8.ChunkSize;

        bp8.CollisionSphereRadius = Math.Sqrt(xx * xx + yy * yy + zz * zz);
        bp8.ID = 0;

        #region "Feed Solid Material Permissions"
        {
            // The same 61 solid entries as the other blueprints, in the same order.
            bp8.SolidData.Add(new AlmeDor.Solid(1));
            bp8.SolidData.Add(new AlmeDor.Solid(2));
            bp8.SolidData.Add(new AlmeDor.Solid(3));
            bp8.SolidData.Add(new AlmeDor.Solid(4));
            bp8.SolidData.Add(new AlmeDor.Solid(5));
            bp8.SolidData.Add(new AlmeDor.Solid(6));
            bp8.SolidData.Add(new AlmeDor.Solid(7));
            bp8.SolidData.Add(new AlmeDor.Solid(8));
            bp8.SolidData.Add(new AlmeDor.Solid(12));
            bp8.SolidData.Add(new AlmeDor.Solid(13));
            bp8.SolidData.Add(new AlmeDor.Solid(14));
            bp8.SolidData.Add(new AlmeDor.Solid(15));
            bp8.SolidData.Add(new AlmeDor.Solid(16));
            bp8.SolidData.Add(new AlmeDor.Solid(17));
            bp8.SolidData.Add(new AlmeDor.Solid(18));
            bp8.SolidData.Add(new AlmeDor.Solid(19));
            bp8.SolidData.Add(new AlmeDor.Solid(20));
            bp8.SolidData.Add(new AlmeDor.Solid(21));
            bp8.SolidData.Add(new AlmeDor.Solid(22));
            bp8.SolidData.Add(new AlmeDor.Solid(23));
            bp8.SolidData.Add(new AlmeDor.Solid(24));
            bp8.SolidData.Add(new AlmeDor.Solid(25));
            bp8.SolidData.Add(new AlmeDor.Solid(26));
            bp8.SolidData.Add(new AlmeDor.Solid(27));
            bp8.SolidData.Add(new AlmeDor.Solid(28));
            bp8.SolidData.Add(new AlmeDor.Solid(29));
            bp8.SolidData.Add(new AlmeDor.Solid(30));
            bp8.SolidData.Add(new AlmeDor.Solid(31));
            bp8.SolidData.Add(new AlmeDor.Solid(32));
            bp8.SolidData.Add(new AlmeDor.Solid(33));
            bp8.SolidData.Add(new AlmeDor.Solid(34));
            bp8.SolidData.Add(new AlmeDor.Solid(35));
            bp8.SolidData.Add(new AlmeDor.Solid(36));
            bp8.SolidData.Add(new AlmeDor.Solid(37));
            bp8.SolidData.Add(new AlmeDor.Solid(38));
            bp8.SolidData.Add(new AlmeDor.Solid(39));
            bp8.SolidData.Add(new AlmeDor.Solid(40));
            bp8.SolidData.Add(new AlmeDor.Solid(41));
            bp8.SolidData.Add(new AlmeDor.Solid(42));
            bp8.SolidData.Add(new AlmeDor.Solid(43));
            bp8.SolidData.Add(new AlmeDor.Solid(44));
            bp8.SolidData.Add(new AlmeDor.Solid(45));
            bp8.SolidData.Add(new AlmeDor.Solid(46));
            bp8.SolidData.Add(new AlmeDor.Solid(47));
            bp8.SolidData.Add(new AlmeDor.Solid(48));
            bp8.SolidData.Add(new AlmeDor.Solid(49));
            bp8.SolidData.Add(new AlmeDor.Solid(50));
            bp8.SolidData.Add(new AlmeDor.Solid(10));
            bp8.SolidData.Add(new AlmeDor.Solid(53));
            bp8.SolidData.Add(new AlmeDor.Solid(54));
            bp8.SolidData.Add(new AlmeDor.Solid(55));
            bp8.SolidData.Add(new AlmeDor.Solid(56));
            bp8.SolidData.Add(new AlmeDor.Solid(57));
            bp8.SolidData.Add(new AlmeDor.Solid(58));
            bp8.SolidData.Add(new AlmeDor.Solid(59));
            bp8.SolidData.Add(new AlmeDor.Solid(60));
            bp8.SolidData.Add(new AlmeDor.Solid(61));
            bp8.SolidData.Add(new AlmeDor.Solid(51));
            bp8.SolidData.Add(new AlmeDor.Solid(52));
            bp8.SolidData.Add(new AlmeDor.Solid(63));
            bp8.SolidData.Add(new AlmeDor.Solid(64));
 }
        #endregion
        #region "Feed Liquid Material Permissions"
        {
            bp8.LiquidData.Add(new AlmeDor.Liquid(0));//"Nothing"
            bp8.LiquidData.Add(new AlmeDor.Liquid(1));//"Void"
            bp8.LiquidData.Add(new AlmeDor.Liquid(2));//"Extra"
            bp8.LiquidData.Add(new AlmeDor.Liquid(3));//"Water"
        }
        #endregion
        #region "Feed Gas Material Permissions"
        {
            bp8.GasData.Add(new AlmeDor.Gas(0));
            bp8.GasData.Add(new AlmeDor.Gas(1));
            bp8.GasData.Add(new AlmeDor.Gas(2));
            bp8.GasData.Add(new AlmeDor.Gas(3));
        }
        #endregion
        // bp8 is index 2 when the list started empty. Nothing in this file reads LoadedBlueprints
        // indices 1 to 3; the fallbacks use the bp2, bp8 and bp9 locals.
        Blueprints.LoadedBlueprints.Add(bp8);

        // bp9, at 3 by 3 by 3, is the largest of the four. It backs the random fallbacks for
        // Default3 and Default6.
        AlmeDor.Blueprint bp9 = new AlmeDor.Blueprint();
        bp9.Shields = 100.0;
        bp9.HP = 100.0;
        bp9.Energy = 100.0;
        bp9.CellSize_X = 3;
        bp9.CellSize_Y = 3;
        bp9.CellSize_Z = 3;

        xx = bp9.CellSize_X * bp9.ChunkSize;
        yy = bp9.CellSize_Y * bp9.ChunkSize;
        zz = bp9.CellSize_Z * bp9.ChunkSize;

        // √(9 + 9 + 9)·ChunkSize = √27·ChunkSize, about 5.196·ChunkSize.
        bp9.CollisionSphereRadius = Math.Sqrt(xx * xx + yy * yy + zz * zz);
        bp9.ID = 0;

        #region "Feed Solid Material Permissions"
        {
            // The same 61 solid entries once more, kept in step with the three lists above.
            bp9.SolidData.Add(new AlmeDor.Solid(1));
            bp9.SolidData.Add(new AlmeDor.Solid(2));
            bp9.SolidData.Add(new AlmeDor.Solid(3));
            bp9.SolidData.Add(new AlmeDor.Solid(4));
            bp9.SolidData.Add(new AlmeDor.Solid(5));
            bp9.SolidData.Add(new AlmeDor.Solid(6));
            bp9.SolidData.Add(new AlmeDor.Solid(7));
            bp9.SolidData.Add(new AlmeDor.Solid(8));
            bp9.SolidData.Add(new AlmeDor.Solid(12));
            bp9.SolidData.Add(new AlmeDor.Solid(13));
            bp9.SolidData.Add(new AlmeDor.Solid(14));
            bp9.SolidData.Add(new AlmeDor.Solid(15));
            bp9.SolidData.Add(new AlmeDor.Solid(16));
            bp9.SolidData.Add(new AlmeDor.Solid(17));
            bp9.SolidData.Add(new AlmeDor.Solid(18));
            bp9.SolidData.Add(new AlmeDor.Solid(19));
            bp9.SolidData.Add(new AlmeDor.Solid(20));
            bp9.SolidData.Add(new AlmeDor.Solid(21));
            bp9.SolidData.Add(new AlmeDor.Solid(22));
            bp9.SolidData.Add(new AlmeDor.Solid(23));
            bp9.SolidData.Add(new AlmeDor.Solid(24));
            bp9.SolidData.Add(new AlmeDor.Solid(25));
            bp9.SolidData.Add(new AlmeDor.Solid(26));
            bp9.SolidData.Add(new AlmeDor.Solid(27));
            bp9.SolidData.Add(new AlmeDor.Solid(28));
            bp9.SolidData.Add(new AlmeDor.Solid(29));
            bp9.SolidData.Add(new AlmeDor.Solid(30));
            bp9.SolidData.Add(new AlmeDor.Solid(31));
            bp9.SolidData.Add(new AlmeDor.Solid(32));
            bp9.SolidData.Add(new AlmeDor.Solid(33));
            bp9.SolidData.Add(new AlmeDor.Solid(34));
            bp9.SolidData.Add(new AlmeDor.Solid(35));
            bp9.SolidData.Add(new AlmeDor.Solid(36));
            bp9.SolidData.Add(new AlmeDor.Solid(37));
            bp9.SolidData.Add(new AlmeDor.Solid(38));
            bp9.SolidData.Add(new AlmeDor.Solid(39));
            bp9.SolidData.Add(new AlmeDor.Solid(40));
            bp9.SolidData.Add(new AlmeDor.Solid(41));
            bp9.SolidData.Add(new AlmeDor.Solid(42));
            bp9.SolidData.Add(new AlmeDor.Solid(43));
            bp9.SolidData.Add(new AlmeDor.Solid(44));
            bp9.SolidData.Add(new AlmeDor.Solid(45));
            bp9.SolidData.Add(new AlmeDor.Solid(46));
            bp9.SolidData.Add(new AlmeDor.Solid(47));
            bp9.SolidData.Add(new AlmeDor.Solid(48));
            bp9.SolidData.Add(new AlmeDor.Solid(49));
            bp9.SolidData.Add(new AlmeDor.Solid(50));
            bp9.SolidData.Add(new AlmeDor.Solid(10));
            bp9.SolidData.Add(new AlmeDor.Solid(53));
            bp9.SolidData.Add(new AlmeDor.Solid(54));
            bp9.SolidData.Add(new AlmeDor.Solid(55));
            bp9.SolidData.Add(new AlmeDor.Solid(56));
            bp9.SolidData.Add(new AlmeDor.Solid(57));
            bp9.SolidData.Add(new AlmeDor.Solid(58));
            bp9.SolidData.Add(new AlmeDor.Solid(59));
            bp9.SolidData.Add(new AlmeDor.Solid(60));
            bp9.SolidData.Add(new AlmeDor.Solid(61));
            bp9.SolidData.Add(new AlmeDor.Solid(51));
            bp9.SolidData.Add(new AlmeDor.Solid(52));
            bp9.SolidData.Add(new AlmeDor.Solid(63));
            bp9.SolidData.Add(new AlmeDor.Solid(64));
 }
        #endregion
        #region "Feed Liquid Material Permissions"
        {
            bp9.LiquidData.Add(new AlmeDor.Liquid(0));//"Nothing"
            bp9.LiquidData.Add(new AlmeDor.Liquid(1));//"Void"
            bp9.LiquidData.Add(new AlmeDor.Liquid(2));//"Extra"
            bp9.LiquidData.Add(new AlmeDor.Liquid(3));//"Water"
        }
        #endregion
        #region "Feed Gas Material Permissions"
        {
            bp9.GasData.Add(new AlmeDor.Gas(0));
            bp9.GasData.Add(new AlmeDor.Gas(1));
            bp9.GasData.Add(new AlmeDor.Gas(2));
            bp9.GasData.Add(new AlmeDor.Gas(3));
        }
        #endregion
        // bp9 is index 3 when the list started empty. All four blueprints exist before any entity
        // is built below.
        Blueprints.LoadedBlueprints.Add(bp9);
        #endregion

        #region "Entities"
        // en is reused for all six entities. Each block builds a new Entity, places it and adds it
        // to Entity.List before the next block reassigns en.
        AlmeDor.Entity en;

        string path;

        // The path is joined with backslashes under BlockadeGame.CurrentDirectory. The existence
        // check picks between loading the saved entity and generating a random one.
        path = BlockadeGame.CurrentDirectory + "\\Entities\\Default1.brd";

        if (FileUtil.FileExists(path) == true)
        {
            // A loaded entity is always built on bp1, whatever grid it held when saved, and
            // LoadMap then fills it from the file.
            en = new AlmeDor.Entity(bp1);
            FileUtil.LoadMap(path, en);

            // This branch sets Active directly, while the generated branch calls Activate(). The
            // two branches do not go through the same activation call, and this branch runs no
            // BuildSolidAtlas or mesh loop here.
            en.Active = true;
            // Only Default1 and Default2, and only when loaded from file, get constant rotation
            // rates and InertiaDampen turned off. Their generated fallbacks and Default3 to
            // Default6 keep whatever the constructor and LoadMap leave.
            en.Yaw_Motion = 0.001f;
            en.Pitch_Motion = 0.0002f;
            en.Roll_Motion = -0.0003f;
            en.InertiaDampen = false;
        }
        else
        {
            // In the fallback a bp8 entity is filled with random voxels. Activate() is called
            // before any voxel array is written.
            en = new AlmeDor.Entity(bp8);
            en.Activate();

            // These loops run over voxels, not chunks: Chunks_X·ChunkSize by Chunks_Y·ChunkSize by
            // Chunks_Z·ChunkSize. Every voxel has all five of its arrays written, so no earlier
            // content in them survives.
            for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
            {
                for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                {
                    for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                    {
                        // Three draws per voxel, each able to overwrite the last. First, 8 +
                        // Next(0, 6) gives 8 to 13. Then Next(0, 12) < 6, a one-in-two chance,
                        // replaces it with 48 to 53. Last, Next(0, 300) == 1, a one-in-300 chance,
                        // replaces either with 38. Example: draws 3, 7 and 1 give 11, keep 11
                        // because 7 is not below 6, then end at 38.
                        int rnd = BlockadeGame.Random.Next(0, 6);
                        en.SolidType[i, j, k] = (byte)(8 + rnd);
                        rnd = BlockadeGame.Random.Next(0, 12);
                        // The second draw is reused as the offset, so rnd is 0 to 5 here and 48 +
                        // rnd spans 48 to 53 evenly. In SolidData, positions 8–13 hold
                        // Solid(12)–Solid(17), 48–53 hold Solid(53)–Solid(58) and 38 holds
                        // Solid(42). In DataList order those are the DIRT, ROCK and GOLD NUGGETS
                        // records.
                        if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                        rnd = BlockadeGame.Random.Next(0, 300);
                        if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                        // The other per-voxel arrays are zeroed for every voxel rather than left
                        // as Activate() set them.
                        en.SolidAuxiliary[i, j, k] = 0;
                        en.LiquidType_GasType[i, j, k] = 0;
                        en.LiquidValue[i, j, k] = 0;
                        en.LiquidDisplay[i, j, k] = 0;
                    }
                }
            }
            // Runs once every voxel holds its final type and before any chunk is meshed.
            TextureGenerator.BuildSolidAtlas(en);//map shared materials

            //mesh face culling
            for (int i = 0; i < en.Chunks_X; i++)
            {
                for (int j = 0; j < en.Chunks_Y; j++)
                {
                    for (int k = 0; k < en.Chunks_Z; k++)
                    {
                        // Each chunk of the Chunks_X by Chunks_Y by Chunks_Z grid is meshed once,
                        // after the fill and the atlas.
                        en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                    }
                }
            }
        }
        // The position is set after both branches, so it overrides any X and Z the file supplied.
        // Y is not set for Default1 and keeps what the constructor or LoadMap left.
        en.X = 160.0; en.Z = 100.0;
        // The entity is added only after it is built and placed.
        AlmeDor.Entity.List.Add(en);

        // Default2 follows the same pattern. It is loaded onto bp1 with its own rotation, or
        // generated on bp2, and placed at X = -160, the mirror of Default1 across X.
        path = BlockadeGame.CurrentDirectory + "\\Entities\\Default2.brd";

        if (FileUtil.FileExists(path) == true)
        {
            en = new AlmeDor.Entity(bp1);
            FileUtil.LoadMap(path, en);

            en.Active = true;
            // Default2's rates differ from Default1's: yaw 0.0005, pitch -0.0012, roll 0.0003.
            en.Yaw_Motion = 0.0005f;
            en.Pitch_Motion = -0.0012f;
            en.Roll_Motion = 0.0003f;
            en.InertiaDampen = false;
        }
        else
        {
            // The bp2 fallback, twice as deep in z as bp1.
            en = new AlmeDor.Entity(bp2);
            en.Activate();

            for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
            {
                for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                {
                    for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                    {
                        // Same three-draw rule as Default1. A voxel ends as 38 with chance 1/300.
                        // Otherwise each of the twelve values 8–13 and 48–53 is equally likely, at
                        // (299/300)/12 ≈ 0.083 each.
                        int rnd = BlockadeGame.Random.Next(0, 6);
                        en.SolidType[i, j, k] = (byte)(8 + rnd);
                        rnd = BlockadeGame.Random.Next(0, 12);
                        if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                        rnd = BlockadeGame.Random.Next(0, 300);
                        if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                        en.SolidAuxiliary[i, j, k] = 0;
                        en.LiquidType_GasType[i, j, k] = 0;
                        en.LiquidValue[i, j, k] = 0;
                        en.LiquidDisplay[i, j, k] = 0;
                    }
                }
            }
            // Atlas after the fill, before meshing, as for Default1.
            TextureGenerator.BuildSolidAtlas(en);//map shared materials

            //mesh face culling
            for (int i = 0; i < en.Chunks_X; i++)
            {
                for (int j = 0; j < en.Chunks_Y; j++)
                {
                    for (int k = 0; k < en.Chunks_Z; k++)
                    {
                        // Meshes each chunk of the bp2 entity once.
                        en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                    }
                }
            }
        }
        // Z = 100 matches Default1. Y is left as the constructor or LoadMap set it.
        en.X = -160.0; en.Z = 100.0;
        AlmeDor.Entity.List.Add(en);

        // Default3 loads from file or falls back to a bp9 entity.
        path = BlockadeGame.CurrentDirectory + "\\Entities\\Default3.brd";

        if (FileUtil.FileExists(path) == true)
        {
            // From Default3 on, a loaded entity gets only Active = true: no rotation rates and no
            // InertiaDampen change.
            en = new AlmeDor.Entity(bp1);
            FileUtil.LoadMap(path, en);

            en.Active = true;
        }
        else
        {
            // The bp9 fallback, built on the largest blueprint of the four.
            en = new AlmeDor.Entity(bp9);
            en.Activate();

            for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
            {
                for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                {
                    for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                    {
                        // All draws come from the shared BlockadeGame.Random, so the generated
                        // layout depends on that generator's state and on how many draws ran
                        // before, including those of earlier entities.
                        int rnd = BlockadeGame.Random.Next(0, 6);
                        en.SolidType[i, j, k] = (byte)(8 + rnd);
                        rnd = BlockadeGame.Random.Next(0, 12);
                        if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                        rnd = BlockadeGame.Random.Next(0, 300);
                        if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                        en.SolidAuxiliary[i, j, k] = 0;
                        en.LiquidType_GasType[i, j, k] = 0;
                        en.LiquidValue[i, j, k] = 0;
                        en.LiquidDisplay[i, j, k] = 0;
                    }
                }
            }
            // Atlas after the fill, before meshing.
            TextureGenerator.BuildSolidAtlas(en);//map shared materials

            //mesh face culling
            for (int i = 0; i < en.Chunks_X; i++)
            {
                for (int j = 0; j < en.Chunks_Y; j++)
                {
                    for (int k = 0; k < en.Chunks_Z; k++)
                    {
                        // Meshes each chunk of the bp9 entity once.
                        en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                    }
                }
            }
        }
        // Z and Y are set. X keeps what the constructor or LoadMap left.
        en.Z = 96.0; en.Y = 96.0;
        AlmeDor.Entity.List.Add(en);

        // Default4 falls back to bp8, like Default1.
        path = BlockadeGame.CurrentDirectory + "\\Entities\\Default4.brd";

        if (FileUtil.FileExists(path) == true)
        {
            en = new AlmeDor.Entity(bp1);
            FileUtil.LoadMap(path, en);

            en.Active = true;
        }
        else
        {
            // The bp8 fallback.
            en = new AlmeDor.Entity(bp8);
            en.Activate();

            for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
            {
                for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                {
                    for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                    {
                        // k is the innermost loop, so draws are consumed in i, j, k order.
                        // Changing the nesting changes which voxel each draw lands on for a given
                        // generator state.
                        int rnd = BlockadeGame.Random.Next(0, 6);
                        en.SolidType[i, j, k] = (byte)(8 + rnd);
                        rnd = BlockadeGame.Random.Next(0, 12);
                        if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                        rnd = BlockadeGame.Random.Next(0, 300);
                        if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                        en.SolidAuxiliary[i, j, k] = 0;
                        en.LiquidType_GasType[i, j, k] = 0;
                        en.LiquidValue[i, j, k] = 0;
                        en.LiquidDisplay[i, j, k] = 0;
                    }
                }
            }
            // Atlas after the fill, before meshing.
            TextureGenerator.BuildSolidAtlas(en);//map shared materials

            //mesh face culling
            for (int i = 0; i < en.Chunks_X; i++)
            {
                for (int j = 0; j < en.Chunks_Y; j++)
                {
                    for (int k = 0; k < en.Chunks_Z; k++)
                    {
                        // Meshes each chunk of the bp8 entity once.
                        en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                    }
                }
            }
        }
        // Only Z is set here. X and Y keep what the constructor or LoadMap left.
        en.Z = 80.0;
        AlmeDor.Entity.List.Add(en);

        // Default5 falls back to bp2, like Default2.
        path = BlockadeGame.CurrentDirectory + "\\Entities\\Default5.brd";

        if (FileUtil.FileExists(path) == true)
        {
            en = new AlmeDor.Entity(bp1);
            FileUtil.LoadMap(path, en);

            en.Active = true;
        }
        else
        {
            // The bp2 fallback.
            en = new AlmeDor.Entity(bp2);
            en.Activate();

            for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
            {
                for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                {
                    for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                    {
                        int rnd = BlockadeGame.Random.Next(0, 6);
                        en.SolidType[i, j, k] = (byte)(8 + rnd);
                        rnd = BlockadeGame.Random.Next(0, 12);
                        if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                        rnd = BlockadeGame.Random.Next(0, 300);
                        if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                        en.SolidAuxiliary[i, j, k] = 0;
                        en.LiquidType_GasType[i, j, k] = 0;
                        en.LiquidValue[i, j, k] = 0;
                        en.LiquidDisplay[i, j, k] = 0;
                    }
                }
            }
            // Atlas after the fill, before meshing.
            TextureGenerator.BuildSolidAtlas(en);//map shared materials

            //mesh face culling
            for (int i = 0; i < en.Chunks_X; i++)
            {
                for (int j = 0; j < en.Chunks_Y; j++)
                {
                    for (int k = 0; k < en.Chunks_Z; k++)
                    {
                        // Meshes each chunk of the bp2 entity once.
                        en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                    }
                }
            }
        }
        // Placed at Z = -20 and Y = -40. X is left unset.
        en.Z = -20.0; en.Y = -40.0;
        AlmeDor.Entity.List.Add(en);

        // Default6 falls back to bp9, like Default3.
        path = BlockadeGame.CurrentDirectory + "\\Entities\\Default6.brd";

        if (FileUtil.FileExists(path) == true)
        {
            en = new AlmeDor.Entity(bp1);
            FileUtil.LoadMap(path, en);

            en.Active = true;
        }
        else
        {
            // The bp9 fallback.
            en = new AlmeDor.Entity(bp9);
            en.Activate();

            for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
            {
                for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                {
                    for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                    {
                        int rnd = BlockadeGame.Random.Next(0, 6);
                        en.SolidType[i, j, k] = (byte)(8 + rnd);
                        rnd = BlockadeGame.Random.Next(0, 12);
                        if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                        rnd = BlockadeGame.Random.Next(0, 300);
                        if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                        en.SolidAuxiliary[i, j, k] = 0;
                        en.LiquidType_GasType[i, j, k] = 0;
                        en.LiquidValue[i, j, k] = 0;
                        en.LiquidDisplay[i, j, k] = 0;
                    }
                }
            }
            // Atlas after the fill, before meshing.
            TextureGenerator.BuildSolidAtlas(en);//map shared materials

            //mesh face culling
            for (int i = 0; i < en.Chunks_X; i++)
            {
                for (int j = 0; j < en.Chunks_Y; j++)
                {
                    for (int k = 0; k < en.Chunks_Z; k++)
                    {
                        // Meshes each chunk of the bp9 entity once.
                        en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                    }
                }
            }
        }
        // Y = -40 is the same as Default5, and X is left unset.
        en.Z = 50.0; en.Y = -40.0;
        // The last of the six. Entity.List now holds six more entries than on entry.
        AlmeDor.Entity.List.Add(en);
        #endregion        
    }

    /// <summary>
    /// Rebuilds the six default entities after deactivating and dropping the current ones, spawned
    /// entities included. Every entity, loaded or generated, is built from LoadedBlueprints[0], so
    /// generated defaults come out bp1-sized instead of bp8, bp2 and bp9. That list must therefore
    /// hold at least one blueprint. The material tables and blueprints are left as they are.
    /// </summary>
    public static void ReloadEntities()
    {
        //Clear
        for (int i = 0; i < AlmeDor.Entity.List.Count; i++)
        {
            // Each entity is deactivated before the list is cleared.
            AlmeDor.Entity.List[i].Deactivate();
            AlmeDor.Entity.List[i] = null;
        }
        // The list stays empty until the first block below adds Default1 again.
        AlmeDor.Entity.List.Clear();

        //materialize
        AlmeDor.Entity en;
        {
            // Each entity is built in its own braced block, so path is a fresh local per block
            // while en is shared.
            string path = BlockadeGame.CurrentDirectory + "\\Entities\\Default1.brd";
            if (FileUtil.FileExists(path) == true)
            {
                // Reads LoadedBlueprints[0] because the bp1 local exists only inside
                // CreateDefaultEntities. This is bp1 only if that list was empty when
                // CreateDefaultEntities ran.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);
                FileUtil.LoadMap(path, en);

                // As in CreateDefaultEntities, Default1 and Default2 loaded from file get their
                // rotation rates and InertiaDampen off.
                en.Active = true;
                en.Yaw_Motion = 0.001f;
                en.Pitch_Motion = 0.0002f;
                en.Roll_Motion = -0.0003f;
                en.InertiaDampen = false;
            }
            else
            {
                // The fallback also uses LoadedBlueprints[0], where CreateDefaultEntities used bp8
                // for this entity.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);//It's a boulder
                en.Activate();

                for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
                {
                    for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                        {
                            // The same three-draw rule: 8–13, then 48–53 half the time, then 38
                            // one time in 300.
                            int rnd = BlockadeGame.Random.Next(0, 6);
                            en.SolidType[i, j, k] = (byte)(8 + rnd);
                            rnd = BlockadeGame.Random.Next(0, 12);
                            if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                            rnd = BlockadeGame.Random.Next(0, 300);
                            if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                            en.SolidAuxiliary[i, j, k] = 0;
                            en.LiquidType_GasType[i, j, k] = 0;
                            en.LiquidValue[i, j, k] = 0;
                            en.LiquidDisplay[i, j, k] = 0;
                        }
                    }
                }
                // Atlas after the fill, before meshing.
                TextureGenerator.BuildSolidAtlas(en);//map shared materials

                //mesh face culling
                for (int i = 0; i < en.Chunks_X; i++)
                {
                    for (int j = 0; j < en.Chunks_Y; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z; k++)
                        {
                            // Meshes every chunk of the regenerated entity.
                            en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                        }
                    }
                }
            }
            // The same placement as in CreateDefaultEntities, so a reload puts every default back
            // where it started.
            en.X = 160.0; en.Z = 100.0;
            AlmeDor.Entity.List.Add(en);
        }

        {
            string path = BlockadeGame.CurrentDirectory + "\\Entities\\Default2.brd";
            if (FileUtil.FileExists(path) == true)
            {
                // Loaded Default2, built on LoadedBlueprints[0].
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);
                FileUtil.LoadMap(path, en);

                en.Active = true;
                // Default2's rates match CreateDefaultEntities.
                en.Yaw_Motion = 0.0005f;
                en.Pitch_Motion = -0.0012f;
                en.Roll_Motion = 0.0003f;
                en.InertiaDampen = false;
            }
            else
            {
                // The Default2 fallback, on LoadedBlueprints[0] rather than bp2.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);//It's a boulder
                en.Activate();

                for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
                {
                    for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                        {
                            int rnd = BlockadeGame.Random.Next(0, 6);
                            en.SolidType[i, j, k] = (byte)(8 + rnd);
                            rnd = BlockadeGame.Random.Next(0, 12);
                            if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                            rnd = BlockadeGame.Random.Next(0, 300);
                            if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                            en.SolidAuxiliary[i, j, k] = 0;
                            en.LiquidType_GasType[i, j, k] = 0;
                            en.LiquidValue[i, j, k] = 0;
                            en.LiquidDisplay[i, j, k] = 0;
                        }
                    }
                }
                // Atlas after the fill, before meshing.
                TextureGenerator.BuildSolidAtlas(en);//map shared materials

                //mesh face culling
                for (int i = 0; i < en.Chunks_X; i++)
                {
                    for (int j = 0; j < en.Chunks_Y; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z; k++)
                        {
                            en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                        }
                    }
                }
            }
            // X = -160, Z = 100, as before.
            en.X = -160.0; en.Z = 100.0;
            AlmeDor.Entity.List.Add(en);
        }

        {
            string path = BlockadeGame.CurrentDirectory + "\\Entities\\Default3.brd";
            if (FileUtil.FileExists(path) == true)
            {
                // Loaded Default3 gets only Active = true.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);
                FileUtil.LoadMap(path, en);

                en.Active = true;
            }
            else
            {
                // The Default3 fallback, on LoadedBlueprints[0] rather than bp9.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);//It's a boulder
                en.Activate();

                for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
                {
                    for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                        {
                            int rnd = BlockadeGame.Random.Next(0, 6);
                            en.SolidType[i, j, k] = (byte)(8 + rnd);
                            rnd = BlockadeGame.Random.Next(0, 12);
                            if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                            rnd = BlockadeGame.Random.Next(0, 300);
                            if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                            en.SolidAuxiliary[i, j, k] = 0;
                            en.LiquidType_GasType[i, j, k] = 0;
                            en.LiquidValue[i, j, k] = 0;
                            en.LiquidDisplay[i, j, k] = 0;
                        }
                    }
                }
                // Atlas after the fill, before meshing.
                TextureGenerator.BuildSolidAtlas(en);//map shared materials

                //mesh face culling
                for (int i = 0; i < en.Chunks_X; i++)
                {
                    for (int j = 0; j < en.Chunks_Y; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z; k++)
                        {
                            en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                        }
                    }
                }
            }
            // Z = 96, Y = 96, as before.
            en.Z = 96.0; en.Y = 96.0;
            AlmeDor.Entity.List.Add(en);
        }

        {
            string path = BlockadeGame.CurrentDirectory + "\\Entities\\Default4.brd";
            if (FileUtil.FileExists(path) == true)
            {
                // Loaded Default4 gets only Active = true.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);
                FileUtil.LoadMap(path, en);

                en.Active = true;
            }
            else
            {
                // The Default4 fallback, on LoadedBlueprints[0] rather than bp8.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);//It's a boulder
                en.Activate();

                for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
                {
                    for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                        {
                            int rnd = BlockadeGame.Random.Next(0, 6);
                            en.SolidType[i, j, k] = (byte)(8 + rnd);
                            rnd = BlockadeGame.Random.Next(0, 12);
                            if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                            rnd = BlockadeGame.Random.Next(0, 300);
                            if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                            en.SolidAuxiliary[i, j, k] = 0;
                            en.LiquidType_GasType[i, j, k] = 0;
                            en.LiquidValue[i, j, k] = 0;
                            en.LiquidDisplay[i, j, k] = 0;
                        }
                    }
                }
                // Atlas after the fill, before meshing.
                TextureGenerator.BuildSolidAtlas(en);//map shared materials

                //mesh face culling
                for (int i = 0; i < en.Chunks_X; i++)
                {
                    for (int j = 0; j < en.Chunks_Y; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z; k++)
                        {
                            en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                        }
                    }
                }
            }
            // Only Z is set, as before.
            en.Z = 80.0;
            AlmeDor.Entity.List.Add(en);
        }

        {
            string path = BlockadeGame.CurrentDirectory + "\\Entities\\Default5.brd";
            if (FileUtil.FileExists(path) == true)
            {
                // Loaded Default5 gets only Active = true.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);
                FileUtil.LoadMap(path, en);

                en.Active = true;
            }
            else
            {
                // The Default5 fallback, on LoadedBlueprints[0] rather than bp2.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);//It's a boulder
                en.Activate();

                for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
                {
                    for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                        {
                            int rnd = BlockadeGame.Random.Next(0, 6);
                            en.SolidType[i, j, k] = (byte)(8 + rnd);
                            rnd = BlockadeGame.Random.Next(0, 12);
                            if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                            rnd = BlockadeGame.Random.Next(0, 300);
                            if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                            en.SolidAuxiliary[i, j, k] = 0;
                            en.LiquidType_GasType[i, j, k] = 0;
                            en.LiquidValue[i, j, k] = 0;
                            en.LiquidDisplay[i, j, k] = 0;
                        }
                    }
                }
                // Atlas after the fill, before meshing.
                TextureGenerator.BuildSolidAtlas(en);//map shared materials

                //mesh face culling
                for (int i = 0; i < en.Chunks_X; i++)
                {
                    for (int j = 0; j < en.Chunks_Y; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z; k++)
                        {
                            en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                        }
                    }
                }
            }
            // Z = -20, Y = -40, as before.
            en.Z = -20.0; en.Y = -40.0;
            AlmeDor.Entity.List.Add(en);
        }

        {
            string path = BlockadeGame.CurrentDirectory + "\\Entities\\Default6.brd";
            if (FileUtil.FileExists(path) == true)
            {
                // Loaded Default6 gets only Active = true.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);
                FileUtil.LoadMap(path, en);

                en.Active = true;
            }
            else
            {
                // The Default6 fallback, on LoadedBlueprints[0] rather than bp9.
                en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);//It's a boulder
                en.Activate();

                for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
                {
                    for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                        {
                            int rnd = BlockadeGame.Random.Next(0, 6);
                            en.SolidType[i, j, k] = (byte)(8 + rnd);
                            rnd = BlockadeGame.Random.Next(0, 12);
                            if (rnd < 6) { en.SolidType[i, j, k] = (byte)(48 + rnd); }
                            rnd = BlockadeGame.Random.Next(0, 300);
                            if (rnd == 1) { en.SolidType[i, j, k] = 38; }

                            en.SolidAuxiliary[i, j, k] = 0;
                            en.LiquidType_GasType[i, j, k] = 0;
                            en.LiquidValue[i, j, k] = 0;
                            en.LiquidDisplay[i, j, k] = 0;
                        }
                    }
                }
                // Atlas after the fill, before meshing.
                TextureGenerator.BuildSolidAtlas(en);//map shared materials

                //mesh face culling
                for (int i = 0; i < en.Chunks_X; i++)
                {
                    for (int j = 0; j < en.Chunks_Y; j++)
                    {
                        for (int k = 0; k < en.Chunks_Z; k++)
                        {
                            en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                        }
                    }
                }
            }
            // Z = 50, Y = -40, as before. The list now holds exactly these six.
            en.Z = 50.0; en.Y = -40.0;
            AlmeDor.Entity.List.Add(en);
        }
    }

    /// <summary>
    /// Adds a generated entity at the given point, built on LoadedBlueprints[0]. Its top y layer
    /// gets random solid types and every other voxel gets 0. Nothing is added once the list holds
    /// ten or more entities.
    /// </summary>
    public static void SpawnEntity(double x, double y, double z)
    {
        //generative entity at x, y, z    
        if (AlmeDor.Entity.List.Count > 9)
        {
            // Count > 9 means ten or more. At nine entities one more is still added, bringing the
            // list to ten, so after the six defaults four spawns fit.
            return;
        }

        // Uses LoadedBlueprints[0], so that list must hold at least one blueprint.
        AlmeDor.Entity en = new AlmeDor.Entity(Blueprints.LoadedBlueprints[0]);
        en.Activate();

        // The position is set before the fill, and all three axes come from the caller, unlike the
        // default entities.
        en.X = x; en.Y = y; en.Z = z;

        for (int i = 0; i < en.Chunks_X * en.ChunkSize; i++)
        {
            for (int j = 0; j < en.Chunks_Y * en.ChunkSize; j++)
            {
                for (int k = 0; k < en.Chunks_Z * en.ChunkSize; k++)
                {
                    // Only voxels with j equal to Voxels_Y - 1 get a solid type; that is the last
                    // layer the loop reaches when Voxels_Y equals Chunks_Y·ChunkSize. 2 + Next(0,
                    // 6) gives 2 to 7, the SolidData positions holding Solid(3) to Solid(8), which
                    // are the six STEEL HULL records in DataList order. Every other voxel gets 0.
                    if (j == en.Voxels_Y - 1)
                        en.SolidType[i, j, k] = (byte)(2 + BlockadeGame.Random.Next(0, 6));
                    else
                        en.SolidType[i, j, k] = 0;

                    // The remaining arrays are zeroed for every voxel, top layer included.
                    en.SolidAuxiliary[i, j, k] = 0;
                    en.LiquidType_GasType[i, j, k] = 0;
                    en.LiquidValue[i, j, k] = 0;
                    en.LiquidDisplay[i, j, k] = 0;
                }
            }
        }
        // Atlas after the fill, before meshing, as for the default entities.
        TextureGenerator.BuildSolidAtlas(en);//map shared materials

        //mesh face culling
        for (int i = 0; i < en.Chunks_X; i++)
        {
            for (int j = 0; j < en.Chunks_Y; j++)
            {
                for (int k = 0; k < en.Chunks_Z; k++)
                {
                    // Meshes every chunk, including chunks with no nonzero solid type.
                    en.Data.Chunk[i, j, k].BuildFullMesh_Entity();
                }
            }
        }

        // The entity joins the list only once its meshes are built, so Update never sees it half
        // made.
        AlmeDor.Entity.List.Add(en);

    }

    /// <summary>
    /// Deactivates the entity first, while it is still in Entity.List, then removes it from the
    /// list.
    /// </summary>
    public static void RemoveEntity(AlmeDor.Entity en)
    {
        en.Deactivate();
        AlmeDor.Entity.List.Remove(en);
        en = null;
    }

    public static void Update() //Primary entity loop
    {
        // The parsers' work and input run before any entity update, and UpdateScheduler runs after all of
        // them. Moving these calls changes which frame's state the entities see.
        ParserRegistry.Update();
        InputManager.Update();

        // The guard matters because the do-while runs its body once before testing, and List[0] on
        // an empty list would fail. With no entities the frame goes straight to
        // UpdateScheduler.UpdateAll, and LoopFlip is not inverted.
        if (AlmeDor.Entity.List.Count > 0)
        {
            // Inverted once per pass, before any entity updates. Within a pass every entity is
            // handed the same value, and across passes it alternates.
            LoopFlip = !LoopFlip;

            // Reset each pass and counted up from 0, so entities update in list order.
            UpdateIndex = 0;
            do
            {
                // Written onto every entity each pass, including entities added since the last
                // pass, before that entity's own Update runs.
                AlmeDor.Entity.List[UpdateIndex].Data.LoopFlip = LoopFlip;
                AlmeDor.Entity.List[UpdateIndex].Update();
                // The loop test rereads List.Count after each entity. An entity appended during
                // the pass, for example by SpawnEntity, is updated in that same pass.
                UpdateIndex += 1;
            } while (!(UpdateIndex >= AlmeDor.Entity.List.Count));
        }

        // Runs every frame, whether or not any entity exists.
        UpdateScheduler.UpdateAll();
    }
}
