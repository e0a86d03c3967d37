using System;

/// <summary>
/// A parser's share of the voxel work: Count is granted up to Total, Complete is what the
/// parser has done, and Active asks for the next grant from creation.
/// </summary>
public sealed class VoxelScanBuffer
{
    public int Count = 0;
    public int Complete = 0;
    public int Total = 0;

    public bool Active = true;

    public VoxelScanBuffer(int total)
    {
        this.Total = total;
    }
}
