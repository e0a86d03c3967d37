/*
 * Draws a bordered menu panel and turns the cursor and the first action button into screen
 * changes. Update clears and then recomputes two fields: a hover flag and the index of the row
 * under the cursor. When Action1 is pressed over a row, it adds a ReplaceVisorAction to
 * Components. Draw reads those same two fields to choose the border tint and the text colours. It
 * draws four corner quads and up to four edge strips through the shared GeometryBuilder vertex
 * buffer, then writes either the three item labels or the single MENU caption.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System;

using AlmeDor;
using AlmeDor.Cursors;
using AlmeDor.UI;

/// <summary>
/// A GUI element placed from an atlas entry or from explicit numbers, with three fixed rows that
/// each swap in a different screen for the visor's player.
/// </summary>
public sealed class MainMenu : GuiRenderer.GuiElement
{
	/// <summary>
	/// True when the cursor is inside the horizontal margins and the full panel height; Draw uses
	/// it to choose between the item list and the MENU caption.
	/// </summary>
	bool menuButtonHighlighted;
	/// <summary>
	/// Row under the cursor, 0 to 2, or -1 when none; Draw compares it with each item index to pick
	/// HighlightColor.
	/// </summary>
	int buttonSelected;
	
public	Color BackgroundColor;

/// <summary>
/// Text colour of the row under the cursor while the panel is hovered; white unless changed after
/// construction.
/// </summary>
public	Color HighlightColor;

public	ControlInput Input;

public	Cursor Cursor;

/// <summary>
/// Its Player is handed both to each newly built screen and to the ReplaceVisorAction that swaps it
/// in.
/// </summary>
public	Visor Visor;

	/// <summary>
	/// Caption drawn in place of the item list whenever the panel is not hovered.
	/// </summary>
	IDisplayText menuText = new EncodedText("MENU");

/// <summary>
/// Row labels in display order, each drawn 40 pixels below the previous one; Update maps only
/// indices 0 to 2 to actions, so any further item would be drawn but never selected.
/// </summary>
public	List<IDisplayText> items = new List<IDisplayText>();

public	float FontSize = 24f;

public	float LineHeight = 24f;

public	float ItemSpacing = 0f;

public	float ItemPadding = 8f;

/// <summary>
/// Horizontal inset used both by the hover test in Update and by the text boxes in Draw.
/// </summary>
public	float MarginX = 12f;

/// <summary>
/// Vertical offset of the first row; Update's row bands and Draw's text rows both start at Y +
/// MarginY.
/// </summary>
public	float MarginY = 12f;

	/// <summary>
	/// With an element other than None, the position is the atlas entry's position shifted by left
	/// and top, and a zero width or height falls back to the entry's size. With None, the four
	/// numbers are used as given. Example: an entry at X 100 with left 8 gives X 108.
	/// </summary>
	public MainMenu(GuiRenderer.Element element, int left, int top, int width, int height, Visor vis, ControlInput controlInput, Cursor cursor)
	{
		ElementId = element;
		int index;
		if (ElementId != GuiRenderer.Element.None)
		{
			index = (int)ElementId;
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
		
		
		// The accent colour tints the border and the unhovered text; an alpha of 0 makes Draw
		// return before drawing anything.
		Tint = GeometryBuilder.AccentColor;
		BackgroundColor = Tint;
		HighlightColor = Color.White;
		// The order here fixes what each row does: row 0 opens the HUD screen, row 1 the menu
		// screen and row 2 the registration screen, matching the branches in Update.
		items.Add(new EncodedText("SHIPYARD"));
		items.Add(new EncodedText("OPTIONS"));
		items.Add(new EncodedText("ACTIVATE"));
		Input = controlInput;
		Cursor = cursor;
		Visor = vis;

	}


	public override void Update()
	{
		// Both fields are reset before any test, so a cursor that has left the panel keeps no
		// hover or selection from the previous call.
		menuButtonHighlighted = false;
		buttonSelected = -1;
		// Returning here means a cursor outside the margins selects nothing, even when its Y lies
		// inside the panel.
		if (!(Cursor.X >= X + MarginX &&
			Cursor.X < X + Width - MarginX))
		{
			return;
		}

		// Hover uses the full height, with no MarginY, while the rows below use narrower bands.
		if (Cursor.Y >= Y &&
			Cursor.Y < Y + Height)
		{
			menuButtonHighlighted = true;
		}

		// Each row band is 16 pixels tall and the bands start 40 apart, matching the 40 * i text
		// spacing in Draw. With Y 100 and MarginY 12, the bands are 112 to 127, 152 to 167 and 192
		// to 207; a cursor between bands selects nothing.
		if (Cursor.Y >= Y + MarginY &&
			Cursor.Y < Y + MarginY + 16)
		{
			buttonSelected = 0;

			// The screen change is queued in Components rather than made here, carrying the player
			// and a newly built screen.
			if (Input.Action1.Pressed)
			{
				Components.Add(new ReplaceVisorAction(Visor.Player, new GameHudScreen(Visor.Player)));
			}
		}

		// Second band, 40 pixels below the first.
		if (Cursor.Y >= Y + MarginY + 40 &&
			Cursor.Y < Y + MarginY + 56)
		{
			buttonSelected = 1;

			if (Input.Action1.Pressed)
			{
				Components.Add(new ReplaceVisorAction(Visor.Player, new MenuScreen(Visor.Player)));
			}
		}

		// Third band, 80 pixels below the first.
		if (Cursor.Y >= Y + MarginY + 80 &&
			Cursor.Y < Y + MarginY + 96)
		{
			buttonSelected = 2;

			if (Input.Action1.Pressed)
			{
				Components.Add(new ReplaceVisorAction(Visor.Player, new RegistrationScreen(Visor.Player)));
			}
		}
	}

	public override void Draw()
	{
		if (Tint.A == 0) //Never draw if the tint is transparent.
		{
			return;
		}

		// The corner texture is bound first; its pixel size also caps the corner quads below.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);

		// When IsVisible is set, the border is drawn with the inverted tint and the flag is
		// cleared. Otherwise hover draws the border white and no hover draws it with Tint.
		if (!IsVisible)
		{
			if (!menuButtonHighlighted)
			{
				GeometryBuilder.TintParameter.SetValue(Tint.ToVector4());
			}
			else
			{
				GeometryBuilder.TintParameter.SetValue(Vector4.One);
			}
		}
		else
		{
			IsVisible = false;
			GeometryBuilder.TintParameter.SetValue(Vector4.One - Tint.ToVector4());
		}
		// Applies the texture and tint set above to the active effect before the first draw call.
		GeometryBuilder.ActiveEffect.CommitChanges();

		float x0 = 0, x1 = 0, y0 = 0, y1 = 0;

		// Corner size is the texture size, capped at half the panel so that opposite corners never
		// overlap. Example: a 16-pixel texture on a 20-pixel-wide panel gives an edgeThickness of
		// 10.
		float edgeThickness = Math.Min(GameAssets.BorderCornerBOneTexture.Width, Width * 0.5f);
		float edgeHeight = Math.Min(GameAssets.BorderCornerBOneTexture.Height, Height * 0.5f);

		// Half a texel in texture space, added to every coordinate below; for a 16-pixel texture
		// this is 0.5 / 16 = 0.03125.
		float halfTexel_x = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
		float halfTexel_y = 0.5f / GameAssets.BorderCornerBOneTexture.Height;
		//top left	
		GeometryBuilder.ComputeClipRect(X, Y,
			edgeThickness, edgeHeight,
			ref x0, ref y0, ref x1, ref y1);

		// Vertices 0 to 3 are the top-left, top-right, bottom-left and bottom-right of the
		// rectangle that ComputeClipRect wrote into x0, y0, x1, y1. This corner maps the texture
		// unflipped.
		GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0; GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0; GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1; GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1; GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1.00f + halfTexel_y;

		// Draws the 4 vertices as 2 triangles through quadIndices. The vertex array is shared and
		// is rewritten for the next quad, so each draw has to follow its own fill.
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//top right

		GeometryBuilder.ComputeClipRect(X + Width - edgeThickness, Y,
			edgeThickness, edgeHeight,
			ref x0, ref y0, ref x1, ref y1);

		// Same texture with u running from 1 to 0, which mirrors the corner left to right.
		GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0; GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0; GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1; GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1; GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1.00f + halfTexel_y;


		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//bottom left	
		GeometryBuilder.ComputeClipRect(X, Y + Height - edgeHeight,
			edgeThickness, edgeHeight,
			ref x0, ref y0, ref x1, ref y1);

		// Here v runs from 1 to 0, which mirrors the corner top to bottom.
		GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0; GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0; GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1; GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1; GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0.00f + halfTexel_y;


		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//bottom right
		GeometryBuilder.ComputeClipRect(X + Width - edgeThickness, Y + Height - edgeHeight,
			edgeThickness, edgeHeight,
			ref x0, ref y0, ref x1, ref y1);

		// Both u and v are reversed, so this corner is the top-left one turned half a turn.
		GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0; GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0; GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1; GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1; GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0.00f + halfTexel_y;


		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);


		// The edge strips use a separate texture; their coordinates span 0 to 1 once across each
		// strip.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
		GeometryBuilder.ActiveEffect.CommitChanges();
		// Strips are drawn only when the panel is wider than two full corner textures. At exactly
		// that width, the corners already meet and nothing is left between them.
		if (Width > GameAssets.BorderCornerBOneTexture.Width * 2)
		{
			//top	
			GeometryBuilder.ComputeClipRect(X + edgeThickness, Y,
				Width - edgeThickness * 2, edgeHeight,
				ref x0, ref y0, ref x1, ref y1);

			GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0; GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0; GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1; GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1; GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1.00f + halfTexel_y;

			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);

			//bottom	
			GeometryBuilder.ComputeClipRect(X + edgeThickness, Y + Height - edgeHeight,
				Width - edgeThickness * 2, edgeHeight,
				ref x0, ref y0, ref x1, ref y1);

			// Same mapping as the top strip with v reversed, so the pattern is mirrored top to
			// bottom.
			GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0; GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0; GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1; GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1; GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0.00f + halfTexel_y;


			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);
		}

		// Same rule on the vertical axis, using the texture height.
		if (Height > GameAssets.BorderCornerBOneTexture.Height * 2)
		{
			//left
			GeometryBuilder.ComputeClipRect(X, Y + edgeHeight,
				edgeThickness, Height - edgeHeight * 2,
				ref x0, ref y0, ref x1, ref y1);

			// The texture axes are swapped against the screen: u falls from 1 to 0 down the strip
			// and v rises from 0 to 1 across it, turning the pattern a quarter turn.
			GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0; GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0; GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1; GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1; GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1.00f + halfTexel_y;


			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);

			//right
			GeometryBuilder.ComputeClipRect(X + Width - edgeThickness, Y + edgeHeight,
				edgeThickness, Height - edgeHeight * 2,
				ref x0, ref y0, ref x1, ref y1);

			// Like the left strip but with v falling from 1 to 0 across it, which mirrors the
			// pattern left to right.
			GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0; GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0; GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1; GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1; GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0.00f + halfTexel_y;


			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);

		}
		// The font texture replaces the border texture for the text calls below.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
		Color textColor;
		if (menuButtonHighlighted)
		{
			// While the panel is hovered, every item is drawn one 40-pixel row apart. Each sits in
			// a box that starts at its row and reaches down by the panel height less both margins.
			for (int i = 0; i < items.Count; i++)
			{
				// If IsVisible is still set here, the item gets the inverted tint and the flag is
				// cleared, so at most one item per call takes that branch.
				if (!IsVisible)
				{
					if (buttonSelected == i)
					{
						textColor = HighlightColor;
					}
					else
					{
						textColor = Tint;
					}
				}
				else
				{
					IsVisible = false;
					// Each byte channel is taken as 0 to 1 and inverted, alpha included.
					textColor = new Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
				}
				// Each label is centred and bold inside the horizontal margins, at FontSize.
				GuiRenderer.DrawStringLayout(

					X + MarginX, Y + MarginY + 40 * i,
					Width - MarginX * 2,
					Height - MarginY * 2,

					items[i], FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, textColor);
			}
		}
		else
		{
			if (!IsVisible)
			{
				if (menuButtonHighlighted)
				{
					textColor = HighlightColor;
				}
				else
				{
					textColor = Tint;
				}
			}
			else
			{
				IsVisible = false;
				textColor = new Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
			}


			// The caption sits a fixed 50 pixels below the top rather than at MarginY.
			GuiRenderer.DrawStringLayout(

				X + MarginX, Y + 50,
				Width - MarginX * 2, 
				Height - MarginY * 2,

				menuText, FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, textColor);
		}
	}
}
