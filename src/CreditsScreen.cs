/*
 * Builds a credits screen with a full-screen background, a logo and three centered credit lines,
 * and gives the logo and each line a fade-in, hold and fade-out. Update advances every item and
 * its queued actions each frame and drops items whose IsHighlighted is set. The last credit line
 * also carries an action that replaces this screen with a new HomeScreen.
 */
using AlmeDor;
using AlmeDor.Cursors;
using AlmeDor.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Creates credits composition.
/// </summary>
public sealed class CreditsScreen : Visor
{
    #region Constructor
    public CreditsScreen(Player player)
    {
        this.Player = player;
        this.Cursor = new MouseCursor();

        PrimaryBlending = BlendStandard.Alpha;
        SecondaryBlending = BlendSpecial.Screen;

        this.Items = new System.Collections.Generic.List<GuiRenderer.GuiElement>();

        // Background
        this.Items.Add(new TexturedPanel(
            GuiRenderer.Element.ControlDeck,
            0, 0,
            1280, 720,
            GameAssets.TranslucentNavyFillTexture));

        // the logo image
        this.Items.Add(new TexturedPanel(GuiRenderer.Element.ControlDeck, 380, 66, 520, 520, GameAssets.TelmetoTexture));
        // AddFadeSequence works on the most recently added item, so this call fades the logo and
        // the background gets no fade.
        AddFadeSequence();

        #region Direction
        this.Items.Add(new LabelElement(
            GuiRenderer.Element.ControlDeck,
            0, 618,
            1280, 200,
            16,
            GuiRenderer.HorizontalAlignment.Center,
            GuiRenderer.FontStyle.Bold,
            new EncodedText("DIRECTION . . . ALEX MORGAN")));
        AddFadeSequence();
        #endregion

        #region Programming
        this.Items.Add(new LabelElement(
            GuiRenderer.Element.ControlDeck,
            0, 643,
            1280, 200,
            16,
            GuiRenderer.HorizontalAlignment.Center,
            GuiRenderer.FontStyle.Bold,
            new EncodedText("PROGRAMMING . . . SAM MORGAN")));
        AddFadeSequence();
        #endregion

        #region Texturing
        this.Items.Add(new LabelElement(
            GuiRenderer.Element.ControlDeck,
            0, 668,
            1280, 200,
            16,
            GuiRenderer.HorizontalAlignment.Center,
            GuiRenderer.FontStyle.Bold,
            new EncodedText("TEXTURING . . . JO MORGAN")));
        AddFadeSequence();
        #endregion

        // This action is added after the last label's fade components, and the HomeScreen it
        // switches to is built here, at construction, tinted with the accent color.
        this.Items[this.Items.Count - 1].Components.Add(new ReplaceVisorAction(this.Player, new HomeScreen(this.Player, GeometryBuilder.AccentColor)));
    }
    #endregion

    #region Methods
    /// <summary>
    /// Fades the last added item in, holds it and fades it out again.
    /// </summary>
    private void AddFadeSequence()
    {
        // Queues on the last item a fade from alpha 0 to 255 with duration 60, a wait of 90 and a
        // fade back to 0 with duration 60. Both fades are marked blocking by setting the flag on
        // whichever component was just added. Calling this before an Add would attach the sequence
        // to the previous item.
        int last = this.Items.Count - 1;
        this.Items[last].Components.Add(new AlphaFadeAction(this.Items[last], 0, 255, 60));
        this.Items[last].Components[this.Items[last].Components.Count - 1].IsBlocking = true;
        this.Items[last].Components.Add(new TimedWaitAction(90));
        this.Items[last].Components.Add(new AlphaFadeAction(this.Items[last], 255, 0, 60));
        this.Items[last].Components[this.Items[last].Components.Count - 1].IsBlocking = true;
    }

    public override void Update()
    {
        for (int i = 0; i < this.Items.Count; i++)
        {
            this.Items[i].Update();
            this.Items[i].UpdateComponents();
            if (this.Items[i].IsHighlighted)
            {
                // Removing at i shifts the next item into slot i, so i steps back to visit it.
                // Removing index 2 of 5 moves the old index 3 to 2, and the loop checks 2 again.
                this.Items.RemoveAt(i);
                i--;
            }
        }

        this.Cursor.Update();

        if (Disposing)
            Dispose();
    }

    public override void Draw()
    {
        // Standard alpha blending gives output = source × alpha + destination × (1 − alpha), and
        // the cursor is drawn after the items.
        BlockadeGame.Instance.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
        BlockadeGame.Instance.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;

        for (int i = 0; i < this.Items.Count; i++) this.Items[i].Draw();

        this.Cursor.Draw();
    }
    #endregion
}
