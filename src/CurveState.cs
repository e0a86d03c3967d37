/*
 * Holds start, current and end points plus a Time value starting at zero; the position constructor
 * puts all three points there.
 */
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

    public CurveState(Vector2 position)
    {
    	Start = position;
        Current = position;
        End = position;
        Time        = 0;
    }
}
