/*
 * Builds the in-game heads-up display as a list of GUI elements, each carrying a queue of timed
 * actions, plus a pointer cursor bound to the player. The constructor creates the elements, and
 * every one after the menu starts with zero alpha, with actions attached that fade it in. Update
 * runs each element and its actions, drops any element whose IsHighlighted flag has turned true,
 * and reacts to the exit control. Draw renders the list in insertion order with alpha blending and
 * draws the cursor last. An element's place in Items therefore decides its draw order, and index 0
 * also receives the exit action.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlmeDor
{
	public sealed class GameHudScreen : AlmeDor.UI.Visor
	{
		public GameHudScreen(AlmeDor.Player player)
		{
			player.IsReady = false;
			InputManager.CaptureMouse = true;
			GeometryBuilder.UseSoftShadows = false;
			this.Player = player;
			this.Cursor = new PointerCursor(this.Player);
			this.PrimaryBlending = AlmeDor.UI.BlendStandard.Alpha;
			this.SecondaryBlending = AlmeDor.UI.BlendSpecial.Screen;
			this.Items = new List<GuiRenderer.GuiElement>();
			// The menu must stay first, because Update queues the exit action on Items[0].
			this.Items.Add(new EntityMenu(GuiRenderer.Element.ControlDeck, 7, 280, 240, 160, player.Controls, this.Cursor, this.Player));
			this.Items.Add(new ReleaseNotice(GuiRenderer.Element.ControlDeck, 324, 72));
			// Each Items.Count - 1 expression refers to the element added on the line just before
			// it.
			this.Items[this.Items.Count - 1].Tint.A = 0;
			// The notice's actions, by index, are 0 fade in, 1 wait 300, 2 move, 3 fade out and 4
			// flag set.
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
			this.Items[this.Items.Count - 1].Components.Add(new TimedWaitAction(300f));
			// The move target keeps X and subtracts 120 from the current Y, so the notice slides
			// straight up.
			this.Items[this.Items.Count - 1].Components.Add(new LinearMoveAction(this.Items[this.Items.Count - 1], this.Items[this.Items.Count - 1].X, this.Items[this.Items.Count - 1].Y, this.Items[this.Items.Count - 1].X, this.Items[this.Items.Count - 1].Y - 120f, 40f));
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 255, 0, 30f));
			// Index 3 is the fade-out, so inserting an action ahead of it would mark the wrong
			// action as blocking.
			this.Items[this.Items.Count - 1].Components[3].IsBlocking = true;
			this.Items[this.Items.Count - 1].Components.Add(new FlagSetAction(this.Items[this.Items.Count - 1]));
			this.Items.Add(new TexturedPanel(GuiRenderer.Element.ControlDeck, 10, 4, 1260, 2, GameAssets.WhiteFillTexture));
			this.Items[this.Items.Count - 1].Tint = GeometryBuilder.AccentColor;
			this.Items[this.Items.Count - 1].Tint.A = 0;
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
			this.Items.Add(new TexturedPanel(GuiRenderer.Element.ControlDeck, 10, 762, 1260, 2, GameAssets.WhiteFillTexture));
			this.Items[this.Items.Count - 1].Tint = GeometryBuilder.AccentColor;
			this.Items[this.Items.Count - 1].Tint.A = 0;
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
			// The panel's Y is 720 minus the texture height, so its bottom edge lands on y 720. A
			// 100-pixel-tall texture starts at y 620.
			this.Items.Add(new TexturedPanel(GuiRenderer.Element.ControlDeck, 10, 720 - GameAssets.ControlDeckTexture.Height, 1260, GameAssets.ControlDeckTexture.Height, GameAssets.ControlDeckTexture));
			this.Items[this.Items.Count - 1].Tint = Color.TransparentWhite;
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
			this.Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 12, 16, 9999, 9999, 18f, new EncodedText("RELEASE " + BlockadeGame.VersionMajor + " WEEK " + BlockadeGame.VersionMinor)));
			this.Items[this.Items.Count - 1].Tint = GeometryBuilder.AccentColor;
			this.Items[this.Items.Count - 1].Tint.A = 0;
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
			// The LITE label is added only when isKeyValid is false, so the indices of the
			// elements added after it shift by one.
			if (!KeyCipher.isKeyValid)
			{
				this.Items.Add(new LabelElement(GuiRenderer.Element.ControlDeck, 230, 16, 9999, 9999, 18f, new EncodedText("LITE")));
				this.Items[this.Items.Count - 1].Tint = Color.White;
				this.Items[this.Items.Count - 1].Tint.A = 0;
				this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
			}
			this.Items.Add(new ScorePanel(GuiRenderer.Element.ControlDeck, 1080, 16, this.Player));
			this.Items[this.Items.Count - 1].Tint = GeometryBuilder.AccentColor;
			this.Items[this.Items.Count - 1].Tint.A = 0;
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
			this.Items.Add(new PilotPrompt(GuiRenderer.Element.ControlDeck, 640, 520, this.Player));
			this.Items[this.Items.Count - 1].Tint = GeometryBuilder.AccentColor;
			this.Items[this.Items.Count - 1].Tint.A = 0;
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
			this.Items.Add(new InertiaDampenerWarning(GuiRenderer.Element.ControlDeck, 640, 20, this.Player));
			this.Items[this.Items.Count - 1].Tint = Color.Red;
			this.Items[this.Items.Count - 1].Tint.A = 0;
			// The warning waits 420 before it fades in, while the other elements start their fade
			// at once.
			this.Items[this.Items.Count - 1].Components.Add(new TimedWaitAction(420f));
			this.Items[this.Items.Count - 1].Components.Add(new AlphaFadeAction(this.Items[this.Items.Count - 1], 0, 255, 30f));
		}

		public override void Update()
		{
			this.TabIndex_Locked = false;
			// Set every frame, as the menu screens set it back: this screen is built when its
			// change is queued, and a menu screen may still update in between.
			this.Player.IsReady = false;
			// Removing at i and then stepping i back keeps the next element from being skipped.
			// With three items, removing index 1 moves the old index 2 into slot 1, and the loop
			// visits that slot next.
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
			// Every frame in which Exit reads as pressed adds another replace action to the first
			// element.
			if (this.Player.Controls.Exit.Pressed)
			{
				this.Items[0].Components.Add(new ReplaceVisorAction(this.Player, new HomeScreen(this.Player, GeometryBuilder.AccentColor)));
			}
			this.Cursor.Update();
		}

		public override void Draw()
		{
			// Source alpha over inverse source alpha is set before any element draws, so the alpha
			// values the fades produce show as transparency.
			BlockadeGame.Instance.GraphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
			BlockadeGame.Instance.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
			BlockadeGame.Instance.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.Items[i].Draw();
			}
			// The cursor is drawn after the loop so it sits above every element.
			this.Cursor.Draw();
		}
	}
}
