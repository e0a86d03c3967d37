/// <summary>
/// Base Class of Overlays attached to an Interface Element
/// </summary>
public abstract class OverlayBase
{
    /// <summary>
    /// Shared by every overlay.
    /// </summary>
    public static bool IsPaused;
    public GuiRenderer.GuiElement Parent;
    public float Duration;
    public bool IsFinished;
    public bool IsBlocking;
    /// <summary>
    /// Each overlay defines how it rebuilds itself.
    /// </summary>
    public abstract void Refresh();
}
