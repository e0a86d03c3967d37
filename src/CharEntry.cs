/// <summary>
/// A typed character and the modifier keys held when it came
/// </summary>
public struct CharEntry
{
    public char Symbol;
    public KeyModifiers Modifiers;
}
