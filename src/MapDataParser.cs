using System;
using System.Linq;
using System.Text;
using System.IO;
using AlmeDor;

public static class MapDataParser
{
    public static string VersionString;
    private static byte i_ins_0, i_ins_1, i_ins_2, i_ins_3;
    private static int i_ins_4, i_ins_5, i_ins_6;
    public static int BytesConsumed;
    public static int ResumeOffset;
    public static bool InvalidHeader = false;
    public static bool VersionTooNew = false;
    public static bool NeedsMoreData = false;
    public static bool MissingVoxelHeader = false;
    private static bool hasVoxelHeader = false;
    private static bool readingVoxels = false;
    private static byte chunksX = 0;
    private static byte chunksY = 0;
    private static byte chunksZ = 0;
    private static bool awaitingTag = true;
    private static byte currentTag = 0;
    /// <summary>
    /// Reset static variables, used to reinitialize loading sequence.
    /// </summary>
    public static void ResetState(int mode)
    {
        BytesConsumed = 0;
        ResumeOffset = 0;
        awaitingTag = true;
        currentTag = 0;
        InvalidHeader = false;
        VersionTooNew = false;
        NeedsMoreData = false;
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
    /// <param name="read_data"></param>
    /// <param name="target"></param>
    public static void ParseMapData(byte[] read_data, Entity target)
    {
        int i, j, k;
        bool abort = false;
        AlmeDor.Thruster current_thrust;
        Solid.Type neighbour_id;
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
        for (i = ResumeOffset; i < read_data.Length; i++)
        {
            if (awaitingTag)
            {
                if (read_data[i] == 0)
                    continue;
                if (read_data[i] > 5)
                {
                    InvalidHeader = true;
                    break;
                }
                else
                    currentTag = read_data[i];
                awaitingTag = false;
                continue;
            }
            switch (currentTag)
            {
                case 1:
                    if (i + 3 >= read_data.Length)
                    {
                        NeedsMoreData = true;
                        BytesConsumed += i;
                        abort = true;
                        break; //File Terminated Abnomally
                    }
                    i_ins_0 = read_data[i++];
                    i_ins_1 = read_data[i++];
                    i_ins_2 = read_data[i++];
                    i_ins_3 = read_data[i];
                    if (i_ins_0 > BlockadeGame.VersionMajor)
                    {
                        VersionTooNew = true;
                        VersionString = i_ins_0 + "." + i_ins_1 + "." + i_ins_2 + "." + i_ins_3;
                        abort = true;
                        break;
                    }
                    else if (i_ins_0 == BlockadeGame.VersionMajor)
                    {
                        if (i_ins_1 > BlockadeGame.VersionMinor)
                        {
                            VersionTooNew = true;
                            VersionString = i_ins_0 + "." + i_ins_1 + "." + i_ins_2 + "." + i_ins_3;
                            abort = true;
                            break;
                        }
                        else if (i_ins_1 == BlockadeGame.VersionMinor)
                        {
                            if (i_ins_2 > BlockadeGame.VersionBuild)
                            {
                                VersionTooNew = true;
                                VersionString = i_ins_0 + "." + i_ins_1 + "." + i_ins_2 + "." + i_ins_3;
                                abort = true;
                                break;
                            }
                            else if (i_ins_2 == BlockadeGame.VersionBuild)
                            {
                                if (i_ins_3 > BlockadeGame.VersionRevision)
                                {
                                    VersionTooNew = true;
                                    VersionString = i_ins_0 + "." + i_ins_1 + "." + i_ins_2 + "." + i_ins_3;
                                    abort = true;
                                    break;
                                }
                            }
                        }
                    }
                    awaitingTag = true;
                    break;
                case 2:
                    target.ChunkSize = read_data[i];
                    awaitingTag = true;
                    break;
                case 3:
                    if (i + 2 >= read_data.Length)
                    {
                        NeedsMoreData = true;
                        BytesConsumed += i;
                        abort = true;
                        break;
                    }
                    chunksX = read_data[i++];
                    chunksY = read_data[i++];
                    chunksZ = read_data[i];
                    target.Chunks_X = chunksX;
                    target.Voxels_X = target.Chunks_X * target.ChunkSize;
                    target.Chunks_Y = chunksY;
                    target.Voxels_Y = target.Chunks_Y * target.ChunkSize;
                    target.Chunks_Z = chunksZ;
                    target.Voxels_Z = target.Chunks_Z * target.ChunkSize;
                    target.SolidType = new byte[target.Voxels_X, target.Voxels_Y, target.Voxels_Z];
                    target.SolidAuxilary = new byte[target.Voxels_X, target.Voxels_Y, target.Voxels_Z];
                    target.LiquidType_GasType = new byte[target.Voxels_X, target.Voxels_Y, target.Voxels_Z];
                    target.LiquidValue = new byte[target.Voxels_X, target.Voxels_Y, target.Voxels_Z];
                    hasVoxelHeader = true;
                    awaitingTag = true;
                    break;
                case 4:
                    if (i + 4 * (256 + 16 + 16) - 1 >= read_data.Length)
                    {
                        NeedsMoreData = true;
                        BytesConsumed += i;
                        abort = true;
                        break; //File Terminated Abnomally
                    }
                    //solid
                    for (j = 0; j < 256; j++)
                    {
                        target.Data.SolidData[j].ID = PackInt(read_data[i++], read_data[i++], read_data[i++], read_data[i++]);
                    }
                    //liquid
                    for (j = 0; j < 16; j++)
                    {
                        target.Data.LiquidData[j].ID = PackInt(read_data[i++], read_data[i++], read_data[i++], read_data[i++]);
                    }
                    //gas
                    for (j = 0; j < 16; j++)
                    {
                        if (j != 15)
                            target.Data.GasData[j].ID = PackInt(read_data[i++], read_data[i++], read_data[i++], read_data[i++]);
                        else
                            target.Data.GasData[j].ID = PackInt(read_data[i++], read_data[i++], read_data[i++], read_data[i]);
                    }
                    awaitingTag = true;
                    break;
                case 5:
                    if (!hasVoxelHeader)
                    {
                        MissingVoxelHeader = true;
                        abort = true;
                        break;
                    }
                    if (!readingVoxels)
                    {
                        i_ins_4 = 0;
                        i_ins_5 = 0;
                        i_ins_6 = 0;
                    }
                    readingVoxels = true;
                    j = 4 * (target.Voxels_X * target.Voxels_Y * target.Voxels_Z - (i_ins_6 + i_ins_5 * target.Voxels_Z + i_ins_4 * target.Voxels_Z * target.Voxels_Y));
                    int j_end = Math.Min(i + j, read_data.Length);
                    for (k = i; k + 3 < j_end; k++)
                    {
                        target.SolidType[i_ins_4, i_ins_5, i_ins_6] = read_data[k++];
                        if ((Solid.Type)target.GetSolidData(target.SolidType[i_ins_4, i_ins_5, i_ins_6]).Kind == Solid.Type.Thruster)
                        {
                            target.Data.Thrusters.Add(new AlmeDor.Thruster(i_ins_4, -i_ins_5, i_ins_6));
                        }
                        target.SolidAuxilary[i_ins_4, i_ins_5, i_ins_6] = read_data[k++];
                        target.LiquidType_GasType[i_ins_4, i_ins_5, i_ins_6] = read_data[k++];
                        target.LiquidValue[i_ins_4, i_ins_5, i_ins_6] = read_data[k];
                        i_ins_6++;
                        if (i_ins_6 >= target.Voxels_Z)
                        {
                            i_ins_6 -= target.Voxels_Z;
                            i_ins_5++;
                        }
                        if (i_ins_5 >= target.Voxels_Y)
                        {
                            i_ins_5 -= target.Voxels_Y;
                            i_ins_4++;
                        }
                    }
                    // Voxels cut off by the end of the data are read on a resumed call, from the
                    // first voxel not yet read.
                    if (i + j > read_data.Length)
                    {
                        NeedsMoreData = true;
                        BytesConsumed += k;
                        abort = true;
                        break;
                    }
                    i = k - 1;
                    awaitingTag = true;
                    break;
                default:
                    break;
            }
            if (abort)
                break;
        }
        for (i = 0; i < target.Data.Thrusters.Count; i++)
        {
            current_thrust = target.Data.Thrusters[i];
            //Left
            if ((int)current_thrust.Position.X > 0)
            {
                neighbour_id = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)current_thrust.Position.X - 1, -(int)current_thrust.Position.Y, (int)current_thrust.Position.Z]
                    ].ID].Kind;
                if (neighbour_id == Solid.Type.Destructable || neighbour_id == Solid.Type.Mineral)
                    current_thrust.Left_Active = true;
                else
                    current_thrust.Left_Active = false;
            }
            else
            {
                current_thrust.Left_Active = true;
            }
            //Right
            if ((int)current_thrust.Position.X < target.Voxels_X - 1)
            {
                neighbour_id = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)current_thrust.Position.X + 1, -(int)current_thrust.Position.Y, (int)current_thrust.Position.Z]
                    ].ID].Kind;
                if (neighbour_id == Solid.Type.Destructable || neighbour_id == Solid.Type.Mineral)
                    current_thrust.Right_Active = true;
                else
                    current_thrust.Right_Active = false;
            }
            else
            {
                current_thrust.Right_Active = true;
            }
            //Forward
            if ((int)current_thrust.Position.Z > 0)
            {
                neighbour_id = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)current_thrust.Position.X, -(int)current_thrust.Position.Y, (int)current_thrust.Position.Z - 1]
                    ].ID].Kind;
                if (neighbour_id == Solid.Type.Destructable || neighbour_id == Solid.Type.Mineral)
                    current_thrust.Forward_Active = true;
                else
                    current_thrust.Forward_Active = false;
            }
            else
            {
                current_thrust.Forward_Active = true;
            }
            //Backward
            if ((int)current_thrust.Position.Z < target.Voxels_Z - 1)
            {
                neighbour_id = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)current_thrust.Position.X, -(int)current_thrust.Position.Y, (int)current_thrust.Position.Z + 1]
                    ].ID].Kind;
                if (neighbour_id == Solid.Type.Destructable || neighbour_id == Solid.Type.Mineral)
                    current_thrust.Backward_Active = true;
                else
                    current_thrust.Backward_Active = false;
            }
            else
            {
                current_thrust.Backward_Active = true;
            }
            //Up
            if ((int)-current_thrust.Position.Y > 0)
            {
                neighbour_id = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)current_thrust.Position.X, -(int)current_thrust.Position.Y - 1, (int)current_thrust.Position.Z]
                    ].ID].Kind;
                if (neighbour_id == Solid.Type.Destructable || neighbour_id == Solid.Type.Mineral)
                    current_thrust.Up_Active = true;
                else
                    current_thrust.Up_Active = false;
            }
            else
            {
                current_thrust.Up_Active = true;
            }
            //Down
            if ((int)-current_thrust.Position.Y < target.Voxels_Y - 1)
            {
                neighbour_id = (Solid.Type)Solid.DataList[target.Data.SolidData[target.SolidType[(int)current_thrust.Position.X, -(int)current_thrust.Position.Y + 1, (int)current_thrust.Position.Z]
                    ].ID].Kind;
                if (neighbour_id == Solid.Type.Destructable || neighbour_id == Solid.Type.Mineral)
                    current_thrust.Down_Active = true;
                else
                    current_thrust.Down_Active = false;
            }
            else
            {
                current_thrust.Down_Active = true;
            }
        }
        target.Activate_Read();
    }
    /// <summary>
    /// Converts 4, 8bit integers in a 32-bit integer.
    /// </summary>
    /// <param name="val_0"></param>
    /// <param name="val_1"></param>
    /// <param name="val_2"></param>
    /// <param name="val_3"></param>
    /// <returns></returns>
    public static int PackInt(byte val_0, byte val_1, byte val_2, byte val_3)
    {
        int @return = (int)(val_0) | (int)(val_1) << 8 | (int)(val_2) << 16 | (int)(val_3) << 24;
        return @return;
    }
    /// <summary>
    /// Converts a 32-but integer to 4, 8-bit integers
    /// </summary>
    /// <param name="input"></param>
    /// <param name="val_0"></param>
    /// <param name="val_1"></param>
    /// <param name="val_2"></param>
    /// <param name="val_3"></param>
    /// <returns></returns>
    public static void UnpackInt(int input, ref byte val_0, ref byte val_1, ref byte val_2, ref byte val_3)
    {
        val_0 = (byte)(input);
        val_1 = (byte)(input >> 8);
        val_2 = (byte)(input >> 16);
        val_3 = (byte)(input >> 24);
        return;
    }
    /// <summary>
    /// Performs the same function as PackInt for float conversions
    /// *** WARNING: assume, due to reliance on floating record format, may be OS/CPU and c# version dependant ***
    /// </summary>
    /// <param name="val_0"></param>
    /// <param name="val_1"></param>
    /// <param name="val_2"></param>
    /// <param name="val_3"></param>
    /// <returns></returns>
    public static float BytesToFloat(byte val_0, byte val_1, byte val_2, byte val_3)
    {
        uint @convert = (uint)val_0 | (uint)val_1 << 8 | (uint)val_2 << 16 | (uint)val_3 << 24;
        float @return = BitConverter.ToSingle(BitConverter.GetBytes(@convert), 0);
        return @return;
    }
    public static void FloatToBytes(float input, ref byte val_0, ref byte val_1, ref byte val_2, ref byte val_3)
    {
        uint convert = BitConverter.ToUInt32(BitConverter.GetBytes(input), 0);
        val_0 = (byte)(convert);
        val_1 = (byte)(convert >> 8);
        val_2 = (byte)(convert >> 16);
        val_3 = (byte)(convert >> 24);
    }
    /// <summary>
    /// Take a float and separate out the float into file-firendly bytes.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="input"></param>
    public static void WriteFloat(FileStream stream, ref float input)
    {
        MapDataParser.FloatToBytes(input, ref i_ins_0, ref i_ins_1, ref i_ins_2, ref i_ins_3);
        stream.WriteByte(i_ins_0);
        stream.WriteByte(i_ins_1);
        stream.WriteByte(i_ins_2);
        stream.WriteByte(i_ins_3);
        return;
    }
    /// <summary>
    /// Take a integer and separate out the integer into file-firendly bytes.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="input"></param>
    public static void WriteInt(FileStream stream, ref int input)
    {
        MapDataParser.UnpackInt(input, ref i_ins_0, ref i_ins_1, ref i_ins_2, ref i_ins_3);
        stream.WriteByte(i_ins_0);
        stream.WriteByte(i_ins_1);
        stream.WriteByte(i_ins_2);
        stream.WriteByte(i_ins_3);
        return;
    }
}
