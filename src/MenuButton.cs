/*
 * Draws a bordered menu button whose label swaps between two texts depending on whether the
 * pointer is over it; Update only tracks hover and triggers nothing itself. The constructor sets
 * the bounds from raw coordinates or from an atlas entry selected by ElementId. Update records the
 * hover state from Pointer, and Draw reads it twice: once for the border colour and once to choose
 * the label, its position and its alignment. The border is one corner texture mirrored into four
 * corners plus edge strips, each pushed through GeometryBuilder's shared vertex array.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using AlmeDor.Cursors;
using AlmeDor.UI;

/// <summary>
/// X, Y, Width, Height, Tint and IsVisible come from GuiElement and are read by both Update and
/// Draw.
/// </summary>
public sealed class MenuButton : GuiRenderer.GuiElement {
	/// <summary>
	/// Set by every Update; Draw uses it for both the colour and which label appears, so both
	/// follow the same frame's hit test.
	/// </summary>
	bool isHovered;
	/// <summary>
	/// Shown centred while the pointer is outside the bounds.
	/// </summary>
	public IDisplayText normalLabel;
	/// <summary>
	/// Replaces normalLabel while hovered, drawn left-aligned from the top padding instead of
	/// centred.
	/// </summary>
	public IDisplayText hoverLabel;
	public Color normalColor;
	public Color hoverColor;

	/// <summary>
	/// Scale handed to DrawStringLayout for whichever label is shown.
	/// </summary>
	public float LabelScale = 18;
	public float ExtraScale = 18;
	public float Opacity = 1;
	public float Rotation = 0;

	/// <summary>
	/// Inset on each side of the label box: 16 makes the box 32 narrower than the button.
	/// </summary>
	public float HorizontalPadding = 16;
	/// <summary>
	/// Top inset of the hover label and, doubled, the amount both label boxes lose in height.
	/// </summary>
	public float VerticalPadding = 8;

	/// <summary>
	/// Read on every Update, so it must be assigned before the first call.
	/// </summary>
	public Cursor Pointer;

	public Visor Shade;

	/// <summary>
	/// ElementId None means the arguments are absolute bounds; any other id makes x and y offsets
	/// from its atlas entry and a zero width or height take the entry's size.
	/// </summary>
	public MenuButton(GuiRenderer.Element elementId, int x, int y, int width, int height, IDisplayText normalText, IDisplayText hoverText, Color tint, Cursor pointer) {
		ElementId = elementId;

		int r;
		if (ElementId != GuiRenderer.Element.None) {
			// The enum value is the atlas index. Example: y = 5 with an entry whose Y() is 40
			// gives Y = 45.
			r = (int)ElementId;
			this.X = x + GuiRenderer.AtlasEntries[r].X();
			this.Y = y + GuiRenderer.AtlasEntries[r].Y();
			this.Width = width == 0 ? GuiRenderer.AtlasEntries[r].W() : width;
			this.Height = height == 0 ? GuiRenderer.AtlasEntries[r].H() : height;
		}
		else {
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}

		this.Tint = tint;
		normalColor = this.Tint;
		// Draw swaps this white in for Tint while hovered, unless the inverted colour is in
		// effect.
		hoverColor = Color.White;

		normalLabel = normalText;
		hoverLabel = hoverText;
		Pointer = pointer;
	}

	public override void Update() {
		// Half-open test: with Y = 100 and Height = 40, pointer Y from 100 up to just under 140 is
		// inside and 140 is not.
		if (Pointer.X < X
			|| Pointer.X >= X + Width
			|| Pointer.Y < Y
			|| Pointer.Y >= Y + Height) {
			isHovered = false;
		} else {
			isHovered = true;
		}
	}

	public override void Draw() {
		// A zero-alpha tint skips every effect change, border and label alike.
		if (Tint.A == 0) return;	//for effect control

		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);

		Color col;
		if (IsVisible == false) {
			if (isHovered == false)
				col = Tint;
			else
				col = hoverColor;
		} else {
			// Clearing IsVisible limits the inverted colour to this one Draw; later draws return
			// to Tint or hoverColor.
			IsVisible = false;
			// Every channel, alpha too, is flipped: a Tint of (255, 255, 255, 128) becomes about
			// (0, 0, 0, 127).
			col = new Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
		}
		GeometryBuilder.TintParameter.SetValue(col.ToVector4());
		// Commits the corner texture and the chosen tint together before any corner is drawn.
		GeometryBuilder.ActiveEffect.CommitChanges();

		float left = 0;
		float right = 0;
		float top = 0;
		float bottom = 0;

		// Corner size is the texture's size capped at half the button: a 12-tall texture on a
		// Height 18 button gives 9, so top and bottom corners just meet.
		float cornerWidth = Math.Min(GameAssets.BorderCornerBOneTexture.Width, Width * 0.5f);
		float cornerHeight = Math.Min(GameAssets.BorderCornerBOneTexture.Height, Height * 0.5f);
		// Half-texel shift added to every U and V; a 16-wide texture gives 0.03125.
		float texelOffsetX = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
		float texelOffsetY = 0.5f / GameAssets.BorderCornerBOneTexture.Height;

		//left-up corner
		GeometryBuilder.ComputeClipRect(this.X, this.Y, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);
		// Layout shared by every piece: vertex 0 top-left, 1 top-right, 2 bottom-left, 3
		// bottom-right.
		GeometryBuilder.quadVertices[0].Position.X = left;
		GeometryBuilder.quadVertices[1].Position.X = right;
		GeometryBuilder.quadVertices[2].Position.X = left;
		GeometryBuilder.quadVertices[3].Position.X = right;
		GeometryBuilder.quadVertices[0].Position.Y = top;
		GeometryBuilder.quadVertices[1].Position.Y = top;
		GeometryBuilder.quadVertices[2].Position.Y = bottom;
		GeometryBuilder.quadVertices[3].Position.Y = bottom;
		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
		// Two triangles over the four vertices, indexed through quadIndices.
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//right-up corner
		GeometryBuilder.ComputeClipRect(this.X + Width - cornerWidth, this.Y, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);
		GeometryBuilder.quadVertices[0].Position.X = left;
		GeometryBuilder.quadVertices[1].Position.X = right;
		GeometryBuilder.quadVertices[2].Position.X = left;
		GeometryBuilder.quadVertices[3].Position.X = right;
		GeometryBuilder.quadVertices[0].Position.Y = top;
		GeometryBuilder.quadVertices[1].Position.Y = top;
		GeometryBuilder.quadVertices[2].Position.Y = bottom;
		GeometryBuilder.quadVertices[3].Position.Y = bottom;
		// Reversed U mirrors the corner image for the right side.
		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//left-down corner
		GeometryBuilder.ComputeClipRect(this.X, this.Y + Height - cornerHeight, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);
		GeometryBuilder.quadVertices[0].Position.X = left;
		GeometryBuilder.quadVertices[1].Position.X = right;
		GeometryBuilder.quadVertices[2].Position.X = left;
		GeometryBuilder.quadVertices[3].Position.X = right;
		GeometryBuilder.quadVertices[0].Position.Y = top;
		GeometryBuilder.quadVertices[1].Position.Y = top;
		GeometryBuilder.quadVertices[2].Position.Y = bottom;
		GeometryBuilder.quadVertices[3].Position.Y = bottom;
		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
		// Reversed V mirrors the image for the bottom row.
		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + texelOffsetY;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + texelOffsetY;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + texelOffsetY;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + texelOffsetY;
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//right-down corner
		GeometryBuilder.ComputeClipRect(this.X + Width - cornerWidth, this.Y + Height - cornerHeight, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);
		GeometryBuilder.quadVertices[0].Position.X = left;
		GeometryBuilder.quadVertices[1].Position.X = right;
		GeometryBuilder.quadVertices[2].Position.X = left;
		GeometryBuilder.quadVertices[3].Position.X = right;
		GeometryBuilder.quadVertices[0].Position.Y = top;
		GeometryBuilder.quadVertices[1].Position.Y = top;
		GeometryBuilder.quadVertices[2].Position.Y = bottom;
		GeometryBuilder.quadVertices[3].Position.Y = bottom;
		// Reversing both axes turns the top-left image through 180 degrees.
		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + texelOffsetY;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + texelOffsetY;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + texelOffsetY;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + texelOffsetY;
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		// The edge strips use the repeating border texture with the tint committed earlier.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
		GeometryBuilder.ActiveEffect.CommitChanges();

		//up
		if (Width > GameAssets.BorderCornerBOneTexture.Width * 2) {
			// Drawn only when Width exceeds two corner textures; with a 16-wide texture and Width
			// 40 the strip starts 16 in and is 8 wide, and Width 32 draws nothing.
			GeometryBuilder.ComputeClipRect(this.X + cornerWidth, this.Y, Width - cornerWidth * 2, cornerHeight, ref left, ref top, ref right, ref bottom);
			GeometryBuilder.quadVertices[0].Position.X = left;
			GeometryBuilder.quadVertices[1].Position.X = right;
			GeometryBuilder.quadVertices[2].Position.X = left;
			GeometryBuilder.quadVertices[3].Position.X = right;
			GeometryBuilder.quadVertices[0].Position.Y = top;
			GeometryBuilder.quadVertices[1].Position.Y = top;
			GeometryBuilder.quadVertices[2].Position.Y = bottom;
			GeometryBuilder.quadVertices[3].Position.Y = bottom;
			// The strip maps U from 0 to 1 once along its length, stretching the image to fit.
			GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
			GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
			GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
			GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
			GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
			GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
			GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
			GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);
		}

		//down
		if (Width > GameAssets.BorderCornerBOneTexture.Width * 2) {
			// Bottom strip under the same width test, with V reversed below to mirror it.
			GeometryBuilder.ComputeClipRect(this.X + cornerWidth, this.Y + Height - cornerHeight, Width - cornerWidth * 2, cornerHeight, ref left, ref top, ref right, ref bottom);
			GeometryBuilder.quadVertices[0].Position.X = left;
			GeometryBuilder.quadVertices[1].Position.X = right;
			GeometryBuilder.quadVertices[2].Position.X = left;
			GeometryBuilder.quadVertices[3].Position.X = right;
			GeometryBuilder.quadVertices[0].Position.Y = top;
			GeometryBuilder.quadVertices[1].Position.Y = top;
			GeometryBuilder.quadVertices[2].Position.Y = bottom;
			GeometryBuilder.quadVertices[3].Position.Y = bottom;
			GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
			GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
			GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
			GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
			GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + texelOffsetY;
			GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + texelOffsetY;
			GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + texelOffsetY;
			GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + texelOffsetY;
			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);
		}

		//left
		if (Height > GameAssets.BorderCornerBOneTexture.Height * 2) {
			// Side strips sit between the top and bottom corners and need Height above two corner
			// textures.
			GeometryBuilder.ComputeClipRect(this.X, this.Y + cornerHeight, cornerWidth, Height - cornerHeight * 2, ref left, ref top, ref right, ref bottom);
			GeometryBuilder.quadVertices[0].Position.X = left;
			GeometryBuilder.quadVertices[1].Position.X = right;
			GeometryBuilder.quadVertices[2].Position.X = left;
			GeometryBuilder.quadVertices[3].Position.X = right;
			GeometryBuilder.quadVertices[0].Position.Y = top;
			GeometryBuilder.quadVertices[1].Position.Y = top;
			GeometryBuilder.quadVertices[2].Position.Y = bottom;
			GeometryBuilder.quadVertices[3].Position.Y = bottom;
			// Swapping U and V relative to the top strip lays the horizontal border image down the
			// side: U falls with height and V rises with width.
			GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + texelOffsetX;
			GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
			GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
			GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + texelOffsetX;
			GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
			GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + texelOffsetY;
			GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + texelOffsetY;
			GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);
		}

		//right
		if (Height > GameAssets.BorderCornerBOneTexture.Height * 2) {
			GeometryBuilder.ComputeClipRect(this.X + Width - cornerWidth, this.Y + cornerHeight, cornerWidth, Height - cornerHeight * 2, ref left, ref top, ref right, ref bottom);
			GeometryBuilder.quadVertices[0].Position.X = left;
			GeometryBuilder.quadVertices[1].Position.X = right;
			GeometryBuilder.quadVertices[2].Position.X = left;
			GeometryBuilder.quadVertices[3].Position.X = right;
			GeometryBuilder.quadVertices[0].Position.Y = top;
			GeometryBuilder.quadVertices[1].Position.Y = top;
			GeometryBuilder.quadVertices[2].Position.Y = bottom;
			GeometryBuilder.quadVertices[3].Position.Y = bottom;
			// V runs from 1 to 0 left to right, mirroring the left strip.
			GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + texelOffsetX;
			GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
			GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
			GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + texelOffsetX;
			GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + texelOffsetY;
			GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
			GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
			GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + texelOffsetY;
			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);
		}

		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);

		// Unhovered, the label is centred horizontally and its box starts 8 above the vertical
		// middle: Y = 100 and Height = 40 put its top at 112 in a box 24 tall.
		if (isHovered == false) {
			GuiRenderer.DrawStringLayout(
					this.X + HorizontalPadding, this.Y + Height / 2f - 8,
					Width - HorizontalPadding * 2, Height - VerticalPadding * 2, normalLabel,
					LabelScale,
					GuiRenderer.HorizontalAlignment.Center,
					GuiRenderer.FontStyle.Bold,
					col);
		} else {
			// Hovered, the other label starts at the top padding and is left-aligned: the same
			// button puts its top at 108.
			GuiRenderer.DrawStringLayout(
					this.X + HorizontalPadding, this.Y + VerticalPadding,
					Width - HorizontalPadding * 2, Height - VerticalPadding * 2, hoverLabel,
					LabelScale,
					GuiRenderer.HorizontalAlignment.Left,
					GuiRenderer.FontStyle.Bold,
					col);
		}
	}
}
