using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

public sealed class CurveState
{
    public Vector2 Start,
                   Current,
                   End;
    public float Time;

    public CurveState()
    {
        Start = new Vector2();
        Current = new Vector2();
    	End = new Vector2();
        Time        = 0;
    }

    /// <summary>
    /// All three points start at the given position, so the curve begins as a single point with
    /// Time zero.
    /// </summary>
    public CurveState(Vector2 m_Vector2_5)
    {
    	Start = m_Vector2_5;
        Current = m_Vector2_5;
        End = m_Vector2_5;
        Time        = 0;
    }
}
