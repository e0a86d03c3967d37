using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using AlmeDor;
using AlmeDor.Cursors;

/// <summary>
/// Framed panel of the shipyard HUD that shows "ENTITY" until the cursor is over it, then lists the
/// craft operations: open a .brd into the craft the player is aboard, save that craft, or spawn a
/// craft beside the player, when Action1 is pressed over one.
/// </summary>
public sealed class EntityMenu : GuiRenderer.GuiElement
{
	bool menuButtonHighlighted;
	int buttonSelected;

public	Color HighlightColor;

public	ControlInput Input;

public	Cursor Cursor;

public	Player Player;

	IDisplayText menuText = new EncodedText("ENTITY");

public	List<IDisplayText> items = new List<IDisplayText>();

public	float FontSize = 24f;

public	float MarginX = 12f;

public	float MarginY = 12f;

	/// <summary>
	/// A spawned craft is placed this far from the player along X, beyond the boarding distance of
	/// the one-chunk blueprint it is built on.
	/// </summary>
public	double SpawnDistance = 40.0;

	public EntityMenu(GuiRenderer.Element element, int left, int top, int width, int height, ControlInput controlInput, Cursor cursor, Player player)
	{
		ElementId = element;
		if (ElementId != GuiRenderer.Element.None)
		{
			int index = (int)ElementId;
			X = GuiRenderer.AtlasEntries[index].X() + left;
			Y = GuiRenderer.AtlasEntries[index].Y() + top;
			Width = width == 0? GuiRenderer.AtlasEntries[index].W(): width;
			Height = height == 0? GuiRenderer.AtlasEntries[index].H(): height;
		}
		else
		{
			X = left;
			Y = top;
			Width = width;
			Height = height;
		}

		Tint = GeometryBuilder.AccentColor;
		HighlightColor = Color.White;
		items.Add(new EncodedText("OPEN"));
		items.Add(new EncodedText("SAVE"));
		items.Add(new EncodedText("SPAWN"));
		Input = controlInput;
		Cursor = cursor;
		Player = player;
	}

	/// <summary>
	/// Hover and selection are worked out afresh every frame, with the same 16-unit bands 40 apart
	/// as the main menu. Opening and saving need a craft the player is aboard.
	/// </summary>
	public override void Update()
	{
		menuButtonHighlighted = false;
		buttonSelected = -1;
		if (!(Cursor.X >= X + MarginX &&
			Cursor.X < X + Width - MarginX))
		{
			return;
		}

		if (Cursor.Y >= Y &&
			Cursor.Y < Y + Height)
		{
			menuButtonHighlighted = true;
		}

		for (int i = 0; i < items.Count; i++)
		{
			if (Cursor.Y >= Y + MarginY + 40 * i &&
				Cursor.Y < Y + MarginY + 40 * i + 16)
			{
				buttonSelected = i;
			}
		}

		if (!Input.Action1.Pressed)
		{
			return;
		}

		if (buttonSelected == 2)
		{
			WorldSetup.SpawnEntity(Player.X + SpawnDistance, Player.Y, Player.Z);
		}
		else if (buttonSelected != -1 && Player.InsideEntity != null)
		{
			// The program's keyboard filter would take the keys typed into the file dialog, so it
			// is off while the dialog is open.
			InputManager.Bindings.SetActive(false);
			if (buttonSelected == 0)
			{
				FileUtil.OpenMapDialog(Player.InsideEntity);
			}
			else
			{
				FileUtil.SaveMapDialog(Player.InsideEntity);
			}
			InputManager.Bindings.SetActive(true);
		}
	}

	/// <summary>
	/// Draws the frame, then the rows while hovered or the "ENTITY" title otherwise.
	/// </summary>
	public override void Draw()
	{
		if (Tint.A == 0)
		{
			return;
		}

		GuiRenderer.DrawNineSlice(X, Y, Width, Height, GameAssets.BorderRepeatBTexture, GameAssets.BorderCornerBOneTexture, GameAssets.BorderCornerBOneTexture.Width, menuButtonHighlighted ? Color.White : Tint);

		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
		if (menuButtonHighlighted)
		{
			for (int i = 0; i < items.Count; i++)
			{
				GuiRenderer.DrawStringLayout(X + MarginX, Y + MarginY + 40 * i, Width, Height - MarginY * 2, items[i], FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, buttonSelected == i ? HighlightColor : Tint);
			}
		}
		else
		{
			GuiRenderer.DrawStringLayout(X + MarginX, Y + MarginY, Width - MarginX * 2, Height - MarginY * 2, menuText, FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, Tint);
		}
	}
}
