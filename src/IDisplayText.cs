/// <summary>
/// Text Data Interface
/// </summary>
public interface IDisplayText
{
    byte GetValueAt(int i);
    int GetLength();
}
