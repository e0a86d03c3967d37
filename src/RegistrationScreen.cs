/*
 * Builds and runs a registration form over a 1280 by 720 translucent panel. The form has three
 * buttons that start below the panel and carry move actions, four labels, four text fields each
 * paired with a paste button at the same height, a version label and a badge. When KeyCipher
 * reports a valid key, the fields start filled from its stored parts; otherwise they start empty.
 * Update runs every item and its components and removes any item whose IsHighlighted is set.
 * Pressing Exit queues a switch to GameHudScreen. Draw sets alpha blending, then draws the items
 * in list order and the cursor last.
 */
using System.Collections.Generic;
using AlmeDor;
using AlmeDor.UI;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public sealed class RegistrationScreen : Visor
{
    public TextField FirstNameField;
    public TextField LastNameField;
    public TextField EmailField;
    public TextField KeyField;
    public RegistrationScreen(Player player)
    {
        // The system pointer is hidden and mouse capture is off because this screen draws its own
        // MouseCursor, created below and passed to every interactive item.
        InputManager.CaptureMouse = false;
        BlockadeGame.Instance.IsMouseVisible = false;
        Player = player;
        Cursor = new MouseCursor();
        PrimaryBlending = BlendStandard.Alpha;
        SecondaryBlending = BlendSpecial.Screen;
        Items = new List<GuiRenderer.GuiElement>();
        Items.Add(new TexturedPanel(GuiRenderer.Element.ControlDeck, 0, 0, 1280, 720, GameAssets.TranslucentNavyFillTexture));
        // The move action looks up Items[1], which is this same button because it is the second
        // item added. The fixed indexes 1, 2 and 3 on these lines depend on this insertion order.
        // Each button starts at y 852, below the 720-high panel, and its action targets y 620.
        Items.Add(new ButtonPanel(GuiRenderer.Element.ControlDeck, -100, 852, 300, 90, GeometryBuilder.AccentColor, Player.Controls_Human, Cursor, this));
        (Items[Items.Count - 1] as ButtonPanel).Components.Add(new LinearMoveAction((Items[1] as ButtonPanel), (Items[1] as ButtonPanel).X, (Items[1] as ButtonPanel).Y, 100f, 620f, 30f));
        Items.Add(new ActivationScreen(GuiRenderer.Element.ControlDeck, 490, 852, 300, 90, Color.LimeGreen, Player.Controls_Human, Cursor, this));
        (Items[Items.Count - 1] as ActivationScreen).Components.Add(new LinearMoveAction((Items[2] as ActivationScreen), (Items[2] as ActivationScreen).X, (Items[2] as ActivationScreen).Y, 490f, 620f, 30f));
        Items.Add(new WebsiteLink(GuiRenderer.Element.ControlDeck, 880, 852, 300, 90, GeometryBuilder.AccentColor, Player.Controls_Human, Cursor, this));
        (Items[Items.Count - 1] as WebsiteLink).Components.Add(new LinearMoveAction((Items[3] as WebsiteLink), (Items[3] as WebsiteLink).X, (Items[3] as WebsiteLink).Y, 880f, 620f, 30f));
        Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 130, 216, 420, 90, 24f, new EncodedText("FIRST NAME:")));
        Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 130, 276, 420, 90, 24f, new EncodedText("LAST NAME:")));
        Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 130, 336, 420, 90, 24f, new EncodedText("E-MAIL:")));
        Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 130, 396, 420, 90, 24f, new EncodedText("KEY:")));
        // With a valid key, the four fields are filled from KeyCipher's stored parts, so a
        // registered user sees the saved details; otherwise they start blank.
        if (KeyCipher.isKeyValid)
        {
            FirstNameField = new TextField(GuiRenderer.Element.ControlDeck, 330, 202, 620, 56, KeyCipher.firstKeyPart, Cursor, this, Player);
            LastNameField = new TextField(GuiRenderer.Element.ControlDeck, 330, 262, 620, 56, KeyCipher.secondKeyPart, Cursor, this, Player);
            EmailField = new TextField(GuiRenderer.Element.ControlDeck, 330, 322, 620, 56, KeyCipher.thirdKeyPart, Cursor, this, Player);
            // Drops the last two characters of the derived key, so a 28-character key shows its
            // first 26, the field's MaxLength. A key shorter than two characters would make
            // Substring throw.
            KeyField = new TextField(GuiRenderer.Element.ControlDeck, 330, 382, 620, 56, KeyCipher.derivedKey.Substring(0, KeyCipher.derivedKey.Length - 2), Cursor, this, Player);
        }
        else
        {
            FirstNameField = new TextField(GuiRenderer.Element.ControlDeck, 330, 202, 620, 56, "", Cursor, this, Player);
            LastNameField = new TextField(GuiRenderer.Element.ControlDeck, 330, 262, 620, 56, "", Cursor, this, Player);
            EmailField = new TextField(GuiRenderer.Element.ControlDeck, 330, 322, 620, 56, "", Cursor, this, Player);
            KeyField = new TextField(GuiRenderer.Element.ControlDeck, 330, 382, 620, 56, "", Cursor, this, Player);
        }
        FirstNameField.MaxLength = 26;
        LastNameField.MaxLength = 26;
        EmailField.MaxLength = 26;
        KeyField.MaxLength = 26;
        // Each paste button receives the field at its own y position, so the rows line up: 202
        // with first name, down to 382 with the key. These buttons use Player.Controls, while the
        // three buttons above use Player.Controls_Human.
        Items.Add(new PasteButton(GuiRenderer.Element.ControlDeck, 980, 202, 220, 56, GeometryBuilder.AccentColor, Player.Controls, Cursor, this, FirstNameField));
        Items.Add(new PasteButton(GuiRenderer.Element.ControlDeck, 980, 262, 220, 56, GeometryBuilder.AccentColor, Player.Controls, Cursor, this, LastNameField));
        Items.Add(new PasteButton(GuiRenderer.Element.ControlDeck, 980, 322, 220, 56, GeometryBuilder.AccentColor, Player.Controls, Cursor, this, EmailField));
        Items.Add(new PasteButton(GuiRenderer.Element.ControlDeck, 980, 382, 220, 56, GeometryBuilder.AccentColor, Player.Controls, Cursor, this, KeyField));
        // The fields are added after their paste buttons, so in both Update and Draw they come
        // later in each frame.
        Items.Add(FirstNameField);
        Items.Add(LastNameField);
        Items.Add(EmailField);
        Items.Add(KeyField);
        Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 48, 24, 1280, 1280, 24f, new EncodedText("RELEASE " + BlockadeGame.VersionMajor + " WEEK " + BlockadeGame.VersionMinor)));
        Items.Add(new LiteBadge(GuiRenderer.Element.ControlDeck, 344, 24));
    }
    public override void Update()
    {
        // The tab lock is cleared and the player is marked ready on every frame, before any item
        // updates.
        TabIndex_Locked = false;
        Player.IsReady = true;
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].Update();
            Items[i].UpdateComponents();
            if (Items[i].IsHighlighted)
            {
                // Removing the item shifts the next one into slot i, so i is stepped back to keep
                // that item from being skipped this frame.
                Items.RemoveAt(i);
                i--;
            }
        }
        Cursor.Update();
        if (Player.Controls.Exit.Pressed)
        {
            // The switch is handed to the first item's component list instead of happening here.
            // Each frame that Exit reads as pressed adds another such action.
            Items[0].Components.Add(new ReplaceVisorAction(Player, new GameHudScreen(Player)));
        }
    }
    public override void Draw()
    {
        // Standard alpha blending: the result is source times its alpha, plus destination times
        // one minus that alpha.
        BlockadeGame.Instance.GraphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
        BlockadeGame.Instance.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
        BlockadeGame.Instance.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].Draw();
        }
        Cursor.Draw();
        // Source and destination blend are set again after the items and cursor draw, so whatever
        // draws next sees alpha blending even if an item changed these settings.
        BlockadeGame.Instance.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
        BlockadeGame.Instance.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
    }
}
