using System.Collections.Generic;

/// <summary>
/// A .brd file written byte by byte as FileUtil.SaveMap lays it out: tag 1 and the version, tag 2
/// and the chunk size, tag 3 and the chunk counts, tag 4 and the palette of 256 solid, 16 liquid
/// and 16 gas ids, tag 5 and four bytes per voxel, z fastest.
/// </summary>
public static class BrdFile
{
    /// <summary>
    /// One chunk of 16 voxels a side, empty but for voxel (1, 2, 3), which takes palette slot 1,
    /// the first steel hull.
    /// </summary>
    public static byte[] Default2()
    {
        List<byte> file = new List<byte> { 1, 1, 0, 0, 0, 2, 16, 3, 1, 1, 1, 4 };
        for (int slot = 0; slot < 256 + 16 + 16; slot++)
            file.AddRange(new byte[] { (byte)(slot == 1 ? 3 : 1), 0, 0, 0 });
        file.Add(5);
        for (int x = 0; x < 16; x++)
            for (int y = 0; y < 16; y++)
                for (int z = 0; z < 16; z++)
                    file.AddRange(new byte[] { (byte)(x == 1 && y == 2 && z == 3 ? 1 : 0), 0, 0, 0 });
        return file.ToArray();
    }
}
