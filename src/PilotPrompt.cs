/*
 * Shows a one-line prompt for starting or stopping piloting, drawn only while the player's model
 * reports that it can pilot. The constructor and each Update copy CanPilot and Piloting from the
 * player's model, which is cast to Controllers.Navigation.Human, so a non-null model of another
 * type throws InvalidCastException. Draw picks the start or stop text from IsPiloting.
 */
using Microsoft.Xna.Framework.Graphics;

using AlmeDor;

public sealed class PilotPrompt : GuiRenderer.GuiElement
{
	public bool CanPilot;

	public bool IsPiloting;

	public EncodedText PilotText;
	public EncodedText StopPilotText;

	private Player player;

	public float FontSize = 18;
	public float Spacing = 18;
	public float Offset = 0;
	public float Scale = 1;

	public PilotPrompt(GuiRenderer.Element parent, int x, int y, Player player)
	{
		PilotText = new EncodedText("PRESS 'F' TO PILOT ENTITY");
		StopPilotText = new EncodedText("PRESS 'F' TO STOP PILOTING");
		ElementId = parent;
		if (ElementId != GuiRenderer.Element.None)
		{
			// With a parent, the atlas entry's position is not applied: the prompt spans a fixed
			// 1280 from X = 0, the x argument is not used, and Height rounds to Spacing, 18.
			X = 0;
			Y = y;
			Width = 1280;
			float mWidth = (GameAssets.MonospacedFontTexture.Height / 16f);
			Height = (int)System.Math.Round(mWidth * (1 / mWidth * Spacing));
		}
		else
		{
			X = x;
			Y = y;
		}
		Tint = Color.White;
		this.player = player;
		if (this.player.Model != null)
		{
            CanPilot = ((Controllers.Navigation.Human)this.player.Model).CanPilot;
            IsPiloting = ((Controllers.Navigation.Human)this.player.Model).Piloting;
		}
	}

	public override void Update()
	{
		// State is read from the model only while the player is inside an entity; outside one
		// there is nothing to pilot.
		if (player.InsideEntity == null)
		{
			// IsPiloting keeps its last value here; hiding the prompt relies on CanPilot alone.
			CanPilot = false;
			return;
		}
		if (player.Model != null)
		{
			CanPilot = ((Controllers.Navigation.Human)player.Model).CanPilot;
			IsPiloting = ((Controllers.Navigation.Human)player.Model).Piloting;
		}
	}

	public override void Draw()
	{
		if (Tint.A == 0)
			return;
		if (!CanPilot) return;
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
		Microsoft.Xna.Framework.Graphics.Color newCol;
		if (!IsVisible)
		{
			newCol = Tint;
		}
		else
		{
			IsVisible = false;
			// The inverted color flashes for one frame and then IsVisible is cleared. Each
			// channel is inverted in the 0 to 1 range.
			newCol = new Microsoft.Xna.Framework.Graphics.Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
		}
		// The text box is always 20 high, whatever Height holds.
		if (!IsPiloting)
			GuiRenderer.DrawStringLayout(X, Y, Width, 20, PilotText, FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Centered, newCol);
		else
			GuiRenderer.DrawStringLayout(X, Y, Width, 20, StopPilotText, FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Centered, newCol);
	}

}
