/*
 * Builds the home screen from a background, an exit button, info and news panels, a logo, the main
 * menu and a version label, most of which slide or fade in through actions queued at construction.
 * Update drives every item and its actions each frame and removes items whose IsHighlighted is
 * set. When the exit control is pressed, Update queues a switch to a new GameHudScreen. Draw
 * renders the items in list order and then the cursor.
 */
using AlmeDor;
using AlmeDor.Cursors;
using AlmeDor.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Creates home screen composition.
/// </summary>
public sealed class HomeScreen : Visor
{
    #region Constructor
    /// <summary>
    /// Assigns a player associated with the visor.
    /// </summary>
    /// <param name="player">Represents a player.</param>
    /// <param name="mainTint">Tint of the info and news panels.</param>
    public HomeScreen(Player player, Color mainTint)
    {
        string infoText = "This is a (VERY) prototype game, with major updates made on a regular basis.\n\nRelease 1 is a year-long development focusing on the starships and their operations. Interstellar travel and landing on planets will be brought in with subsequent releases.\n\nThe game is available for pre-purchase at www.starfleet-prototype.example";
        string newsText = "July 4th, 2011\n\nIn Week 12, we've added off-line activation capability, with silver blocks being accessible for those who've purchased the game and activated it.";

        // Mouse capture and the system pointer are turned off, and the screen's own MouseCursor is
        // drawn instead.
        InputManager.CaptureMouse = false;

        BlockadeGame.Instance.IsMouseVisible = false;

        this.Player = player;
        this.MainTint = mainTint;

        Cursor = new MouseCursor();

        this.PrimaryBlending = BlendStandard.Alpha;
        this.SecondaryBlending = BlendSpecial.Screen;

        this.Items = new System.Collections.Generic.List<GuiRenderer.GuiElement>();

        // Background
        this.Items.Add(new TexturedPanel(
            GuiRenderer.Element.ControlDeck,
            0,
            0,
            1280,
            720,
            GameAssets.TranslucentNavyFillTexture));

        // Button: Exit
        this.Items.Add(new ExitButton(
            GuiRenderer.Element.ControlDeck,
            430,
            852,
            420,
            90,
            new NineSliceFrame(4, 23, 8, 19),
            Color.Red,
            Player.Controls_Human,
            Cursor));

        // The move actions target items by fixed index (1 here, then 2, 3, 4 and 5 below). Each
        // index matches the element just added only while the Adds stay in this order, so
        // inserting an element earlier retargets them. The exit button starts at y 852, below the
        // 720-pixel screen, and moves to (430, 620) with duration 30.
        this.Items[this.Items.Count - 1].Components.Add(new LinearMoveAction(this.Items[1], this.Items[1].X, this.Items[1].Y, 430, 620, 30));

        // Panel: Info
        this.Items.Add(new MenuButton(
            GuiRenderer.Element.ControlDeck,
            -400,
            720,
            400,
            260,
            new EncodedText("INFO"),
            new EncodedText(infoText),
            mainTint,
            Cursor));

        // The info panel starts at (-400, 720), off the bottom-left, and follows a Bezier path
        // using the points (-240, 460) and (20, 440).
        this.Items[this.Items.Count - 1].Components.Add(new BezierMoveAction(this.Items[2], this.Items[2].X, this.Items[2].Y, -240, 460, 20, 440, 30));

        // Panel: News
        this.Items.Add(new MenuButton(
            GuiRenderer.Element.ControlDeck,
            1280,
            720,
            400,
            260,
            new EncodedText("NEWS"),
            new EncodedText(newsText),
            mainTint,
            Cursor));

        // The news panel mirrors the info panel from the right. For a 400-wide panel, x 860 leaves
        // 1280 − 860 − 400 = 20 pixels at the right, as x 20 does at the left.
        this.Items[this.Items.Count - 1].Components.Add(new BezierMoveAction(this.Items[3], this.Items[3].X, this.Items[3].Y, 1020, 460, 860, 440, 30));

        // Logo
        this.Items.Add(new TexturedPanel(
            GuiRenderer.Element.ControlDeck,
            640 - GameAssets.LogoTexture.Width / 2,
            50,
            GameAssets.LogoTexture.Width,
            GameAssets.LogoTexture.Height,
            GameAssets.LogoTexture));
        // The transparent tint makes the logo start invisible before its fade from 0 to 255.
        // Centering uses 640 − width / 2, so a 600-wide logo sits at x 340.
        this.Items[this.Items.Count - 1].Tint = Color.TransparentWhite;
        this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[4], 0, 255, 30));

        // Main menu
        this.Items.Add(new MainMenu(
            GuiRenderer.Element.ControlDeck,
            430,
            720,
            420,
            130,
            this,
            Player.Controls_Human,
            Cursor));

        // The main menu rises from y 720 to 488 with duration 30.
        this.Items[this.Items.Count - 1].Components.Add(new LinearMoveAction(this.Items[5], this.Items[5].X, this.Items[5].Y, 430, 488, 30));

        #region Version
        // For versions 1 and 12 the label reads RELEASE 1 WEEK 12, with LITE appended when the key
        // is not valid.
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
    /// Updates the home screen's state.
    /// </summary>
    public override void Update()
    {
        // Each frame unlocks the tab index and marks the player ready while this screen is active.
        TabIndex_Locked = false;
        this.Player.IsReady = true;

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
            // The replacement is queued on the first item, the background, and a new GameHudScreen
            // is constructed on each frame that reports Pressed.
            this.Items[0].Components.Add(new ReplaceVisorAction(this.Player, new GameHudScreen(this.Player)));
        }
    }

    /// <summary>
    /// Draws the home screen, text and cursor on the selected screen.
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

        // Source and destination blend are set again after the items and cursor, so whatever draws
        // next starts from alpha blending regardless of the state the item draws left.
        BlockadeGame.Instance.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
        BlockadeGame.Instance.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
    }
    #endregion
}
