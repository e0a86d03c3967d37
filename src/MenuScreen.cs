using System.Collections.Generic;
using AlmeDor;
using AlmeDor.Cursors;
using AlmeDor.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Creates options menu composition.
/// </summary>
public sealed class MenuScreen : Visor
{
    #region Constructor
    /// <summary>
    /// Assigns a player associated with the visor.
    /// </summary>
    /// <param name="player">Represents a player.</param>
    public MenuScreen(Player player)
    {
        InputManager.CaptureMouse = false;
        BlockadeGame.Instance.IsMouseVisible = false;

        this.Player = player;
        this.Cursor = new MouseCursor();

        this.PrimaryBlending = BlendStandard.Alpha;
        this.SecondaryBlending = BlendSpecial.Screen;

        this.Items = new System.Collections.Generic.List<GuiRenderer.GuiElement>();

        // Background
        this.Items.Add(new TexturedPanel(
            GuiRenderer.Element.ControlDeck,
            0, 0,
            1280, 720,
            GameAssets.TranslucentNavyFillTexture));

        // Button: Apply
        this.Items.Add(new ApplyButton(GuiRenderer.Element.ControlDeck, 1000, 720, 180, 90, Color.Red, Player.Controls_Human, Cursor, this));
        // Items[1] is the apply button; it slides up from y 720 to y 630 over 30 steps.
        this.Items[this.Items.Count - 1].Components.Add(new LinearMoveAction(this.Items[1], this.Items[1].X, this.Items[1].Y, 1000, 630, 30));
        // The new move action is marked blocking as soon as it is added, which sets it apart from the
        // home screen, where the move actions are added without this flag.
        this.Items[this.Items.Count - 1].Components[0].IsBlocking = true;

        this.Items.Add(new ButtonPanel(GuiRenderer.Element.ControlDeck, 100, 720, 180, 90, GeometryBuilder.AccentColor, Player.Controls_Human, Cursor, this));
        // Items[2] is the second button; it rises to y 630 on the left, at x 100, mirroring the
        // apply button.
        this.Items[this.Items.Count - 1].Components.Add(new LinearMoveAction(this.Items[2], this.Items[2].X, this.Items[2].Y, 100, 630, 30));
        this.Items[this.Items.Count - 1].Components[0].IsBlocking = true;

        // Options
        this.Items.Add(new OptionsMenu(
            GuiRenderer.Element.ControlDeck,
            200, 200,
            600, 600,
            520, 200,
            600, 600,
            Cursor, Player));

        #region Version
        if (KeyCipher.isKeyValid)
        {
            this.Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 48, 24, 1280, 1280, 24, new EncodedText("RELEASE " + BlockadeGame.VersionMajor + " WEEK " + BlockadeGame.VersionMinor)));
        }
        else
        {
            this.Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 48, 24, 1280, 1280, 24, new EncodedText("RELEASE " + BlockadeGame.VersionMajor + " WEEK " + BlockadeGame.VersionMinor + " LITE")));
        }
        #endregion
    }
    #endregion
    #region Methods
    /// <summary>
    /// Updates the options menu's state.
    /// </summary>
    public override void Update()
    {
        TabIndex_Locked = false;

        // Removing an item shifts the later ones down, so the index steps back one to reach the
        // item that now fills the freed slot.
        for (int i = 0; i < this.Items.Count; i++)
        {
            this.Items[i].Update();
            this.Items[i].UpdateComponents();
            if (this.Items[i].IsHighlighted)
            {
                this.Items.RemoveAt(i);
                i--;
            }
        }

        this.Cursor.Update();

        // Pressing escape key.
        if (this.Player.Controls.Exit.Pressed)
        {
            // The replacement is queued on Items[0], so this needs the background to stay at index
            // 0 for as long as the screen is shown.
            this.Items[0].Components.Add(new ReplaceVisorAction(this.Player, new GameHudScreen(this.Player)));
        }
    }

    /// <summary>
    /// Draws the options menu, text and cursor on the selected screen.
    /// </summary>
    public override void Draw()
    {
        BlockadeGame.Instance.GraphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
        BlockadeGame.Instance.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
        BlockadeGame.Instance.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;

        for (int i = 0; i < this.Items.Count; i++)
            this.Items[i].Draw();

        // Draw cursor.
        this.Cursor.Draw();
    }
    #endregion
}
