/*
 * Reads a tagged binary map stream into an Entity, and converts 32-bit ints and floats to and from
 * four little-endian bytes. ParseMapData reads the bytes as a sequence of one-byte tags, each
 * followed by its payload: tag 1 holds a four-byte version, 2 a chunk size, 3 the chunk counts
 * that size the voxel arrays, 4 the solid, liquid and gas palettes, and 5 the voxel records.
 * Progress and outcome are kept in static fields, so a caller runs ResetState before a new load,
 * then ParseMapData, and checks the failure flags afterwards. After the tag loop, each thruster
 * found among the voxels gets its six side flags from its neighbours, and the entity's
 * Activate_Read is called.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using AlmeDor;

public static class MapDataParser
{
    public static string VersionString;
    /// <summary>
    /// Scratch bytes shared by the version check in ParseMapData and by WriteInt and WriteFloat, so
    /// their values carry no meaning between calls.
    /// </summary>
    private static byte buffer0, buffer1, buffer2, buffer3;
    /// <summary>
    /// Position of the next voxel record to read, kept across calls so that a resumed tag 5
    /// continues where the previous call stopped.
    /// </summary>
    private static int voxelX, voxelY, voxelZ;
    public static int BytesConsumed;
    public static int ResumeOffset;
    /// <summary>
    /// Failure flags, each set by ParseMapData just before it leaves the tag loop; they stay set
    /// until ResetState clears them.
    /// </summary>
    public static bool InvalidHeader = false;
    public static bool VersionTooNew = false;
    public static bool NeedsMoreData = false;
    public static bool MissingVoxelHeader = false;
    /// <summary>
    /// Set once tag 3 has allocated the voxel arrays; tag 5 will not read voxels without it.
    /// </summary>
    private static bool hasVoxelHeader = false;
    /// <summary>
    /// True from the first tag 5 onward, so a resumed call does not reset voxelX, voxelY and voxelZ
    /// to zero.
    /// </summary>
    private static bool readingVoxels = false;
    private static byte chunksX = 0;
    private static byte chunksY = 0;
    private static byte chunksZ = 0;
    /// <summary>
    /// True while the next non-zero byte is read as a tag; false while the bytes belong to
    /// currentTag's payload.
    /// </summary>
    private static bool awaitingTag = true;
    private static byte currentTag = 0;
    /// <summary>
    /// Reset static variables, used to reinitialize loading sequence.
    /// </summary>
    public static void ResetState(int mode)
    {
        // Returns progress and flags to the state of a fresh load; the voxel counters are not
        // cleared here, but readingVoxels being false makes the next tag 5 zero them.
        BytesConsumed = 0;
        ResumeOffset = 0;
        awaitingTag = true;
        currentTag = 0;
        InvalidHeader = false;
        VersionTooNew = false;
        NeedsMoreData = false;
        MissingVoxelHeader = false;
        hasVoxelHeader = false;
        readingVoxels = false;
        chunksX = 0;
        chunksY = 0;
        chunksZ = 0;
    }
    /// <summary>
    /// Parses tagged map data into the target entity, starting at ResumeOffset.
    /// Sets the failure flags when the data is invalid, too new or incomplete.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="target"></param>
    public static void ParseMapData(byte[] data, Entity target)
    {
        int i, j, k;
        bool abort = false;
        AlmeDor.Thruster thruster;
        Solid.Type neighbourKind;
        if (target.Data == null)
            target.Data = new EntityData();
        // A call that resumes after NeedsMoreData keeps the palettes and thrusters read so far.
        if (ResumeOffset == 0)
        {
            target.Data.Thrusters.Clear();
            target.Data.SolidData = new Solid[256];
            target.Data.LiquidData = new Liquid[16];
            target.Data.GasData = new Gas[16];
        }
        // The index i points at the next unread byte; payload cases advance i to the last byte of
        // their payload and let the loop's own i++ step past it.
        for (i = ResumeOffset; i < data.Length; i++)
        {
            if (awaitingTag)
            {
                // Zero bytes between fields are skipped without changing state.
                if (data[i] == 0)
                    continue;
                // Any tag above 5 stops parsing with InvalidHeader; tags 1 to 5 select how the
                // following bytes are read.
                if (data[i] > 5)
                {
                    InvalidHeader = true;
                    break;
                }
                else
                    currentTag = data[i];
                awaitingTag = false;
                continue;
            }
            switch (currentTag)
            {
                case 1:
                    // Needs bytes i to i+3; if the array ends sooner, none of the version is read
                    // and the call ends with NeedsMoreData.
                    if (i + 3 >= data.Length)
                    {
                        NeedsMoreData = true;
                        BytesConsumed += i;
                        abort = true;
                        break; //File Terminated Abnomally
                    }
                    buffer0 = data[i++];
                    buffer1 = data[i++];
                    buffer2 = data[i++];
                    buffer3 = data[i];
                    if (buffer0 > BlockadeGame.VersionMajor)
                    {
                        VersionTooNew = true;
                        VersionString = buffer0 + "." + buffer1 + "." + buffer2 + "." + buffer3;
                        abort = true;
                        break;
                    }
                    else if (buffer0 == BlockadeGame.VersionMajor)
                    {
                        if (buffer1 > BlockadeGame.VersionMinor)
                        {
                            VersionTooNew = true;
                            VersionString = buffer0 + "." + buffer1 + "." + buffer2 + "." + buffer3;
                            abort = true;
                            break;
                        }
                        else if (buffer1 == BlockadeGame.VersionMinor)
                        {
                            if (buffer2 > BlockadeGame.VersionBuild)
                            {
                                VersionTooNew = true;
                                VersionString = buffer0 + "." + buffer1 + "." + buffer2 + "." + buffer3;
                                abort = true;
                                break;
                            }
                            else if (buffer2 == BlockadeGame.VersionBuild)
                            {
                                if (buffer3 > BlockadeGame.VersionRevision)
                                {
                                    VersionTooNew = true;
                                    VersionString = buffer0 + "." + buffer1 + "." + buffer2 + "." + buffer3;
                                    abort = true;
                                    break;
                                }
                            }
                        }
                    }
                    awaitingTag = true;
                    break;
                case 2:
                    // One byte; tag 3 multiplies by it, so it only affects the voxel sizes when it
                    // comes before tag 3.
                    target.ChunkSize = data[i];
                    awaitingTag = true;
                    break;
                case 3:
                    if (i + 2 >= data.Length)
                    {
                        NeedsMoreData = true;
                        BytesConsumed += i;
                        abort = true;
                        break;
                    }
                    // Chunk counts per axis; each voxel dimension is the count times ChunkSize, so
                    // 4 chunks of size 16 give 64 voxels on that axis.
                    chunksX = data[i++];
                    chunksY = data[i++];
                    chunksZ = data[i];
                    target.Chunks_X = chunksX;
                    target.Voxels_X = target.Chunks_X * target.ChunkSize;
                    target.Chunks_Y = chunksY;
                    target.Voxels_Y = target.Chunks_Y * target.ChunkSize;
                    target.Chunks_Z = chunksZ;
                    target.Voxels_Z = target.Chunks_Z * target.ChunkSize;
                    // Four parallel byte arrays with one byte per voxel each; they are replaced on
                    // every tag 3, so any earlier voxel contents are dropped.
                    target.SolidType = new byte[target.Voxels_X, target.Voxels_Y, target.Voxels_Z];
                    target.SolidAuxiliary = new byte[target.Voxels_X, target.Voxels_Y, target.Voxels_Z];
                    target.LiquidType_GasType = new byte[target.Voxels_X, target.Voxels_Y, target.Voxels_Z];
                    target.LiquidValue = new byte[target.Voxels_X, target.Voxels_Y, target.Voxels_Z];
                    hasVoxelHeader = true;
                    awaitingTag = true;
                    break;
                case 4:
                    // The palette block has a fixed size of 288 IDs at four bytes each, 1152 bytes
                    // from i to i+1151, and is read only when all of it is present.
                    if (i + 4 * (256 + 16 + 16) - 1 >= data.Length)
                    {
                        NeedsMoreData = true;
                        BytesConsumed += i;
                        abort = true;
                        break; //File Terminated Abnomally
                    }
                    //solid
                    for (j = 0; j < 256; j++)
                    {
                        // Each ID is packed little-endian from four consecutive bytes; C#
                        // evaluates the arguments left to right, so the data[i++] reads happen in
                        // order.
                        target.Data.SolidData[j].ID = PackInt(data[i++], data[i++], data[i++], data[i++]);
                    }
                    //liquid
                    for (j = 0; j < 16; j++)
                    {
                        target.Data.LiquidData[j].ID = PackInt(data[i++], data[i++], data[i++], data[i++]);
                    }
                    //gas
                    for (j = 0; j < 16; j++)
                    {
                        // The last gas ID reads its final byte without advancing, leaving i on the
                        // last palette byte for the loop's increment.
                        if (j != 15)
                            target.Data.GasData[j].ID = PackInt(data[i++], data[i++], data[i++], data[i++]);
                        else
                            target.Data.GasData[j].ID = PackInt(data[i++], data[i++], data[i++], data[i]);
                    }
                    awaitingTag = true;
                    break;
                case 5:
                    // Voxel records need the arrays from tag 3; without them the parse stops with
                    // MissingVoxelHeader.
                    if (!hasVoxelHeader)
                    {
                        MissingVoxelHeader = true;
                        abort = true;
                        break;
                    }
                    if (!readingVoxels)
                    {
                        voxelX = 0;
                        voxelY = 0;
                        voxelZ = 0;
                    }
                    readingVoxels = true;
                    // j is the byte count of the voxels not yet read, at four bytes each, counted
                    // from the current position in z-fastest order. Example: a 2 by 2 by 2 grid at
                    // the start gives 4 * (8 - 0) = 32; resuming at voxelX 1, voxelY 0, voxelZ 1
                    // gives an offset of 1 + 0 + 1*2*2 = 5, so j = 12.
                    j = 4 * (target.Voxels_X * target.Voxels_Y * target.Voxels_Z - (voxelZ + voxelY * target.Voxels_Z + voxelX * target.Voxels_Z * target.Voxels_Y));
                    // Reading stops at the end of the voxel block or the end of data, whichever
                    // comes first.
                    int j_end = Math.Min(i + j, data.Length);
                    // Each pass reads one four-byte record: the three k++ inside and the loop's
                    // k++ advance k by four. A record is read only when all four of its bytes lie
                    // before j_end, so a partial record at the end of data is left for a later
                    // call.
                    for (k = i; k + 3 < j_end; k++)
                    {
                        target.SolidType[voxelX, voxelY, voxelZ] = data[k++];
                        // A voxel whose solid kind is Thruster adds a thruster at its position
                        // with Y stored negated; the neighbour pass below negates it back to index
                        // SolidType.
                        if ((Solid.Type)target.GetSolidData(target.SolidType[voxelX, voxelY, voxelZ]).Kind == Solid.Type.Thruster)
                        {
                            target.Data.Thrusters.Add(new AlmeDor.Thruster(voxelX, -voxelY, voxelZ));
                        }
                        target.SolidAuxiliary[voxelX, voxelY, voxelZ] = data[k++];
                        target.LiquidType_GasType[voxelX, voxelY, voxelZ] = data[k++];
                        target.LiquidValue[voxelX, voxelY, voxelZ] = data[k];
                        // Z advances fastest, then Y, then X; with Voxels_Z 2 and Voxels_Y 2,
                        // position (0,1,1) is followed by (1,0,0).
                        voxelZ++;
                        if (voxelZ >= target.Voxels_Z)
                        {
                            voxelZ -= target.Voxels_Z;
                            voxelY++;
                        }
                        if (voxelY >= target.Voxels_Y)
                        {
                            voxelY -= target.Voxels_Y;
                            voxelX++;
                        }
                    }
                    // Voxels cut off by the end of the data are read on a resumed call, from the
                    // first voxel not yet read.
                    if (i + j > data.Length)
                    {
                        NeedsMoreData = true;
                        BytesConsumed += k;
                        abort = true;
                        break;
                    }
                    // Leaves i on the last byte read, so the outer i++ lands on the byte after the
                    // voxel block, where the next tag is expected.
                    i = k - 1;
                    awaitingTag = true;
                    break;
                default:
                    break;
            }
            // Any case that set abort ends the tag loop; the thruster pass below still runs on
            // whatever was read.
            if (abort)
                break;
        }
        // Each of a thruster's six sides is active when the neighbouring voxel's solid kind is
        // Destructable or Mineral, or when the thruster lies on that face of the grid and has no
        // neighbour. The neighbour's kind is found by mapping its palette slot through SolidData
        // to an ID, then through Solid.DataList.
        for (i = 0; i < target.Data.Thrusters.Count; i++)
        {
            thruster = target.Data.Thrusters[i];
            //Left
            if ((int)thruster.Position.X > 0)
            {
                // Left is the neighbour at X - 1; the row index uses -Position.Y to undo the
                // negation made when the thruster was added.
                neighbourKind = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)thruster.Position.X - 1, -(int)thruster.Position.Y, (int)thruster.Position.Z]
                    ].ID].Kind;
                if (neighbourKind == Solid.Type.Destructable || neighbourKind == Solid.Type.Mineral)
                    thruster.Left_Active = true;
                else
                    thruster.Left_Active = false;
            }
            else
            {
                thruster.Left_Active = true;
            }
            //Right
            if ((int)thruster.Position.X < target.Voxels_X - 1)
            {
                neighbourKind = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)thruster.Position.X + 1, -(int)thruster.Position.Y, (int)thruster.Position.Z]
                    ].ID].Kind;
                if (neighbourKind == Solid.Type.Destructable || neighbourKind == Solid.Type.Mineral)
                    thruster.Right_Active = true;
                else
                    thruster.Right_Active = false;
            }
            else
            {
                thruster.Right_Active = true;
            }
            //Forward
            if ((int)thruster.Position.Z > 0)
            {
                neighbourKind = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)thruster.Position.X, -(int)thruster.Position.Y, (int)thruster.Position.Z - 1]
                    ].ID].Kind;
                if (neighbourKind == Solid.Type.Destructable || neighbourKind == Solid.Type.Mineral)
                    thruster.Forward_Active = true;
                else
                    thruster.Forward_Active = false;
            }
            else
            {
                thruster.Forward_Active = true;
            }
            //Backward
            if ((int)thruster.Position.Z < target.Voxels_Z - 1)
            {
                neighbourKind = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)thruster.Position.X, -(int)thruster.Position.Y, (int)thruster.Position.Z + 1]
                    ].ID].Kind;
                if (neighbourKind == Solid.Type.Destructable || neighbourKind == Solid.Type.Mineral)
                    thruster.Backward_Active = true;
                else
                    thruster.Backward_Active = false;
            }
            else
            {
                thruster.Backward_Active = true;
            }
            //Up
            if ((int)-thruster.Position.Y > 0)
            {
                // Up is the neighbour one row lower in the un-negated Y that the voxel arrays use,
                // and Down is one row higher.
                neighbourKind = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)thruster.Position.X, -(int)thruster.Position.Y - 1, (int)thruster.Position.Z]
                    ].ID].Kind;
                if (neighbourKind == Solid.Type.Destructable || neighbourKind == Solid.Type.Mineral)
                    thruster.Up_Active = true;
                else
                    thruster.Up_Active = false;
            }
            else
            {
                thruster.Up_Active = true;
            }
            //Down
            if ((int)-thruster.Position.Y < target.Voxels_Y - 1)
            {
                neighbourKind = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)thruster.Position.X, -(int)thruster.Position.Y + 1, (int)thruster.Position.Z]
                    ].ID].Kind;
                if (neighbourKind == Solid.Type.Destructable || neighbourKind == Solid.Type.Mineral)
                    thruster.Down_Active = true;
                else
                    thruster.Down_Active = false;
            }
            else
            {
                thruster.Down_Active = true;
            }
        }
        // Called after every parse, including one that stopped on a flag.
        target.Activate_Read();
    }
    /// <summary>
    /// Converts 4 8-bit integers into a 32-bit integer.
    /// </summary>
    /// <param name="byte0"></param>
    /// <param name="byte1"></param>
    /// <param name="byte2"></param>
    /// <param name="byte3"></param>
    /// <returns></returns>
    public static int PackInt(byte byte0, byte byte1, byte byte2, byte byte3)
    {
        // Little-endian, with byte0 as the lowest byte. Example: (1, 2, 0, 0) gives 1 + 2*256 =
        // 513; a byte3 of 128 or more makes the result negative.
        return byte0 | byte1 << 8 | byte2 << 16 | byte3 << 24;
    }
    /// <summary>
    /// Converts a 32-bit integer to 4, 8-bit integers
    /// </summary>
    /// <param name="input"></param>
    /// <param name="byte0"></param>
    /// <param name="byte1"></param>
    /// <param name="byte2"></param>
    /// <param name="byte3"></param>
    /// <returns></returns>
    public static void UnpackInt(int input, ref byte byte0, ref byte byte1, ref byte byte2, ref byte byte3)
    {
        // Inverse of PackInt; each cast keeps only the low eight bits of the shifted value, so 513
        // gives 1, 2, 0, 0.
        byte0 = (byte)(input);
        byte1 = (byte)(input >> 8);
        byte2 = (byte)(input >> 16);
        byte3 = (byte)(input >> 24);
    }
    /// <summary>
    /// Performs the same function as PackInt for float conversions
    /// *** WARNING: assume, due to reliance on floating record format, may be OS/CPU and c# version dependant ***
    /// </summary>
    /// <param name="byte0"></param>
    /// <param name="byte1"></param>
    /// <param name="byte2"></param>
    /// <param name="byte3"></param>
    /// <returns></returns>
    public static float BytesToFloat(byte byte0, byte byte1, byte byte2, byte byte3)
    {
        // Builds the same little-endian pattern as PackInt, unsigned, then reads those 32 bits as
        // a float; GetBytes and ToSingle both use the machine's byte order, so only the bit
        // pattern matters.
        uint convert = (uint)byte0 | (uint)byte1 << 8 | (uint)byte2 << 16 | (uint)byte3 << 24;
        return BitConverter.ToSingle(BitConverter.GetBytes(convert), 0);
    }
    public static void FloatToBytes(float input, ref byte byte0, ref byte byte1, ref byte byte2, ref byte byte3)
    {
        // Reverse of BytesToFloat: the float's 32 bits are read as a uint and split low byte
        // first, so passing the four bytes back to BytesToFloat gives the same float.
        uint convert = BitConverter.ToUInt32(BitConverter.GetBytes(input), 0);
        byte0 = (byte)(convert);
        byte1 = (byte)(convert >> 8);
        byte2 = (byte)(convert >> 16);
        byte3 = (byte)(convert >> 24);
    }
    /// <summary>
    /// Take a float and separate out the float into file-friendly bytes.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="input"></param>
    public static void WriteFloat(FileStream stream, ref float input)
    {
        // Writes four bytes low first, the order BytesToFloat reads them back in; the ref
        // parameter is only read.
        MapDataParser.FloatToBytes(input, ref buffer0, ref buffer1, ref buffer2, ref buffer3);
        stream.WriteByte(buffer0);
        stream.WriteByte(buffer1);
        stream.WriteByte(buffer2);
        stream.WriteByte(buffer3);
    }
    /// <summary>
    /// Take a integer and separate out the integer into file-friendly bytes.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="input"></param>
    public static void WriteInt(FileStream stream, ref int input)
    {
        // Same byte order as WriteFloat, matching the PackInt calls that read palette IDs.
        MapDataParser.UnpackInt(input, ref buffer0, ref buffer1, ref buffer2, ref buffer3);
        stream.WriteByte(buffer0);
        stream.WriteByte(buffer1);
        stream.WriteByte(buffer2);
        stream.WriteByte(buffer3);
    }
}
