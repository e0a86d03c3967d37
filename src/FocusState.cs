using System;

/// <summary>
/// Focus position by row, column and index, enabled from creation.
/// </summary>
public sealed class FocusState
{
    public int Row = 0;
    public int Column = 0;
    public int Index = 0;

    public bool IsEnabled = true;

    public FocusState(int index)
    {
        this.Index = index;
    }
}
