using System;

/// <summary>
/// Actor with a Range Buffer
/// </summary>
public abstract class RangeAgent : ActorBase
{
    public SixDofVector Buffer;
    /// <summary>
    /// Player uses this value as the extra margin added to an entity's radius when boarding and
    /// leaving.
    /// </summary>
    public abstract double GetRangeBuffer();
}
