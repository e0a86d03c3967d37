/*
 * Defines two text overlays drawn through GuiRenderer and a family of OverlayBase actions.
 * ReleaseNotice and LiteBadge take their position from a GuiRenderer.AtlasEntries slot plus an
 * offset, and draw EncodedText labels with the monospaced font; their Draw reads IsVisible once
 * and clears it. Each action is advanced by repeated Refresh calls, changes its Parent, visor or
 * Player, and sets IsFinished when done. The timed actions add Step = 1 / Duration to Progress on
 * each call and snap to the exact end value on the last one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public sealed class ReleaseNotice : GuiRenderer.GuiElement
{
    public IDisplayText TitleLabel;
    public IDisplayText SubtitleLabel;
    public IDisplayText BodyLabel;
    public float TextScale = 22f;
    public float SecondaryTextScale = 22f;
    public float DrawRotation = 0f;
    public float DrawScale = 1f;
    /// <summary>
    /// With an element other than None, the position is that atlas entry's X() and Y() for the
    /// enum's integer value plus the shift, so shiftX = 10 on an entry at X() = 300 gives X = 310;
    /// with None the shifts are absolute coordinates.
    /// </summary>
    public ReleaseNotice(GuiRenderer.Element element, int shiftX, int shiftY)
    {
        ElementId = element;
        if (ElementId != GuiRenderer.Element.None)
        {
            int index = (int)ElementId;
            X = GuiRenderer.AtlasEntries[index].X() + shiftX;
            Y = GuiRenderer.AtlasEntries[index].Y() + shiftY;
        }
        else
        {
            X = shiftX;
            Y = shiftY;
        }
        Tint = GeometryBuilder.AccentColor;
        TitleLabel = new EncodedText("NOTICE");
        SubtitleLabel = new EncodedText("IN THIS RELEASE...");
        BodyLabel = new EncodedText("1. Loading time improved after first load.\n2. Off-line activation added.\n3. Silver and Silver Nuggets added (Full Version)");
    }
    public override void Update(){}
    public override void Draw()
    {
        // A fully transparent Tint skips everything, including the font texture binding and the
        // IsVisible reset below.
        if (Tint.A == 0)
            return;
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
        Color @color;
        // IsVisible acts as a one-draw switch: when set, this draw uses black with alpha 1 -
        // Tint.A / 255 and clears the flag, so the next draw returns to white at Tint's alpha;
        // with Tint.A = 255 the switched colour has alpha 0.
        if (!IsVisible)
            @color = new Color(255, 255, 255, Tint.A);
        else
        {
            IsVisible = false;
            @color = new Color(0f, 0f, 0f, 1f - Tint.A / 255f);
        }
        GuiRenderer.DrawString(X, Y + 56, 9999, 9999, TitleLabel, TextScale, @color);
        GuiRenderer.DrawString(X + 160, Y, 9999, 9999, SubtitleLabel, TextScale, @color);
        // The body always uses Tint, so the IsVisible switch changes only the title and subtitle.
        GuiRenderer.DrawString(X + 154, Y + 40, 9999, 9999, BodyLabel, TextScale, Tint);
    }
}
public sealed class LiteBadge : GuiRenderer.GuiElement
{
    public IDisplayText LiteLabel;
    private GuiRenderer.HorizontalAlignment alignment;
    private GuiRenderer.FontStyle fontStyle;
    public float TextScale = 24f;
    public float SecondaryTextScale = 24f;
    public float DrawRotation = 0f;
    public float DrawScale = 1f;
    /// <summary>
    /// Placement works as in ReleaseNotice; Width and Height are set to 9999 only when an atlas
    /// element is given, and both are passed to DrawStringLayout in Draw.
    /// </summary>
    public LiteBadge(GuiRenderer.Element element, int shiftX, int shiftY)
    {
        ElementId = element;
        if (ElementId != GuiRenderer.Element.None)
        {
            int index = (int)ElementId;
            X = GuiRenderer.AtlasEntries[index].X() + shiftX;
            Y = GuiRenderer.AtlasEntries[index].Y() + shiftY;
            Width = 9999;
            Height = 9999;
        }
        else
        {
            X = shiftX;
            Y = shiftY;
        }
        Tint = Color.White;
        LiteLabel = new EncodedText("LITE");
        alignment = GuiRenderer.HorizontalAlignment.Left;
        fontStyle = GuiRenderer.FontStyle.Regular;
    }
    public override void Update()
    {
    }
    public override void Draw()
    {
        // Nothing is drawn while Tint is fully transparent or once KeyCipher.isKeyValid is true.
        if (Tint.A == 0 || KeyCipher.isKeyValid == true)
            return;
        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
        Color @color;
        if (!IsVisible)
            @color = Tint;
        else
        {
            IsVisible = false;
            // The switched colour is the per-channel complement of Tint as floats, so an opaque
            // white Tint gives (0, 0, 0, 0), fully transparent black.
            @color = new Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
        }
        GuiRenderer.DrawStringLayout(X, Y, Width, Height, LiteLabel, TextScale, alignment, fontStyle, @color);
    }
}
/// <summary>
/// Finishes once Elapsed, counting Refresh calls, reaches Duration: 3 and 2.5 both finish on the
/// third call, 0 on the first. It is the only action here that sets IsBlocking.
/// </summary>
public sealed class TimedWaitAction : OverlayBase
{
    public float Elapsed = 0f;
    public TimedWaitAction(float duration)
    {
        Duration = duration;
        IsBlocking = true;
    }
    public override void Refresh()
    {
        Elapsed++;
        if (Elapsed >= Duration)
            IsFinished = true;
        return;
    }
}
public sealed class CloseVisorAction : OverlayBase
{
    public AlmeDor.UI.Visor TargetVisor;
    public CloseVisorAction(AlmeDor.UI.Visor target)
    {
        TargetVisor = target;
    }
    public override void Refresh()
    {
        TargetVisor.Close = true;
        IsFinished = true;
        return;
    }
}

public sealed class FlagSetAction : OverlayBase
{
    public FlagSetAction(GuiRenderer.GuiElement target)
    {
        Parent = target;
    }
    public override void Refresh()
    {
        Parent.IsHighlighted = true;
        IsFinished = true;
        return;
    }
}

public sealed class ReplaceVisorAction : OverlayBase
{
    public AlmeDor.Player Player;
    public AlmeDor.UI.Visor NewVisor;
    public ReplaceVisorAction(AlmeDor.Player player, AlmeDor.UI.Visor target)
    {
        Player = player;
        NewVisor = target;
    }
    public override void Refresh()
    {
        // The current visor is flagged Disposing before the swap, because afterwards Player.Visor
        // already refers to NewVisor.
        Player.Visor.Disposing = true;
        Player.Visor = NewVisor;
        IsFinished = true;
        return;
    }
}
public sealed class AlphaFadeAction : OverlayBase
{
    public byte StartAlpha, EndAlpha;
    public float Progress = 0, Step = 0;
    /// <summary>
    /// Step is the share of the fade done per Refresh: a timespan of 4 gives 0.25, so StartAlpha 0
    /// to EndAlpha 255 yields A = 63, 127, 191, then exactly 255 on the fourth call.
    /// </summary>
    public AlphaFadeAction(GuiRenderer.GuiElement target, byte startAlpha, byte endAlpha, float timespan)
    {
        Parent = target;
        StartAlpha = startAlpha;
        EndAlpha = endAlpha;
        Duration = timespan;
        Step = 1 / Duration;
    }

    public override void Refresh()
    {
        Progress += Step;
        Parent.Tint.A = (byte)(StartAlpha * (1 - Progress) + EndAlpha * Progress);
        // Summed float steps can overshoot or fall short of 1, so the last call overwrites the
        // interpolated value with EndAlpha; a timespan of 0 makes Step infinite and the first call
        // lands here.
        if (Progress >= 1)
        {
            Parent.Tint.A = EndAlpha;
            IsFinished = true;
        }
        else
            return;
    }
}
public sealed class BezierMoveAction : OverlayBase
{
    public float StartX, StartY;
    public float ControlX, ControlY;
    public float EndX, EndY;
    public float Progress = 0, Step = 0;
    public BezierMoveAction(GuiRenderer.GuiElement target, float startX, float startY, float controlX, float controlY, float endX, float endY, float timespan)
    {
        Parent = target;
        StartX = startX;
        StartY = startY;
        EndX = endX;
        EndY = endY;
        ControlX = controlX;
        ControlY = controlY;
        Duration = timespan;
        Step = 1 / Duration;
    }

    public override void Refresh()
    {
        Progress += Step;
        // This is a quadratic Bézier: with StartX 0, ControlX 100 and EndX 0, Progress 0.5 gives
        // 0.25*0 + 0.5*100 + 0.25*0 = 50, so the path bends toward the control point without
        // passing through it.
        Parent.X = (1 - Progress) * (1 - Progress) * StartX + 2 * Progress * (1 - Progress) * ControlX + Progress * Progress * EndX;
        Parent.Y = (1 - Progress) * (1 - Progress) * StartY + 2 * Progress * (1 - Progress) * ControlY + Progress * Progress * EndY;
        // Snaps to the end point so rounding in Progress cannot leave the element off target.
        if (Progress >= 1)
        {
            Parent.X = EndX;
            Parent.Y = EndY;
            IsFinished = true;
        }
        else
            return;
    }
}
public sealed class LinearMoveAction : OverlayBase
{
    public float StartX, StartY;
    public float EndX, EndY;
    public float Progress = 0, Step = 0;
    public LinearMoveAction(GuiRenderer.GuiElement target, float startX, float startY, float endX, float endY, float timespan)
    {
        Parent = target;
        StartX = startX;
        StartY = startY;
        EndX = endX;
        EndY = endY;
        Duration = timespan;
        Step = 1 / Duration;
    }

    public override void Refresh()
    {
        Progress += Step;
        // Straight-line interpolation: StartX 0 to EndX 200 over a timespan of 4 sets X to 50,
        // 100, 150, then 200.
        Parent.X = StartX * (1 - Progress) + EndX * Progress;
        Parent.Y = StartY * (1 - Progress) + EndY * Progress;
        if (Progress >= 1)
        {
            Parent.X = EndX;
            Parent.Y = EndY;
            IsFinished = true;
        }
        else
            return;
    }
}
