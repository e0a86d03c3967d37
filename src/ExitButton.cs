/*
 * Draws a rectangular GUI button as a border of corner and edge pieces around a bold centred
 * label, and asks the game to exit when the pointer is over it and Action1 is pressed. The
 * constructor sets the bounds either from raw coordinates or relative to an atlas entry picked by
 * ElementId. Update hit-tests Pointer against those bounds each frame and stores the result in
 * isHovered, which Draw reads to pick the colour, so calling Update before Draw keeps the colour
 * in step with the pointer. Draw shares GeometryBuilder's effect parameters and its single
 * quadVertices array, overwriting all four vertices for every piece before drawing it.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using AlmeDor;
using AlmeDor.Cursors;

public sealed class ExitButton : GuiRenderer.GuiElement {
	/// <summary>
	/// Result of the last Update hit test; it is false until Update first runs, so Draw uses Tint
	/// rather than hoverColor before then.
	/// </summary>
	bool isHovered;
	/// <summary>
	/// Text drawn by Draw in a box inset 32 units from each side of the button, in the same colour
	/// as the border.
	/// </summary>
	public IDisplayText label;

	public Color normalColor;
	public Color hoverColor;

	/// <summary>
	/// Polled only by Update and only while the pointer is inside the bounds; Action1.Pressed there
	/// triggers the exit.
	/// </summary>
	public ControlInput Input;
	/// <summary>
	/// Its X and Y are compared against the bounds on every Update, so it must be assigned before
	/// the first Update.
	/// </summary>
	public Cursor Pointer;
	public float LabelScale = 24;
	public float Margin = 24;

	public float Offset = 0;
	public float Weight = 1;

	/// <summary>
	/// With ElementId set to None the arguments are the final bounds; otherwise x and y are offsets
	/// from the atlas entry and a width or height of 0 means take the entry's size. The tint
	/// becomes both the drawn colour and normalColor.
	/// </summary>
	public ExitButton(GuiRenderer.Element elementId, int x, int y, int width, int height, IDisplayText text, Color tint, ControlInput input, Cursor pointer) {
		ElementId = elementId;

		int r;
		if (ElementId != GuiRenderer.Element.None) {
			// The enum value doubles as the index into GuiRenderer.AtlasEntries. Example: x = 10
			// with an entry whose X() is 200 puts the button at X = 210.
			r = (int)ElementId;
			this.X = x + GuiRenderer.AtlasEntries[r].X();
			this.Y = y + GuiRenderer.AtlasEntries[r].Y();
			// Zero selects the atlas size; any other value, even one larger than the entry, is
			// used as given.
			this.Width = width == 0 ? GuiRenderer.AtlasEntries[r].W() : width;
			this.Height = height == 0 ? GuiRenderer.AtlasEntries[r].H() : height;
		} else {
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}

		this.Tint = tint;
		normalColor = tint;
		// Fixed at white here; Draw uses it in place of Tint whenever isHovered is true and
		// IsVisible is false.
		hoverColor = Color.White;

		label = text;
		this.Input = input;
		this.Pointer = pointer;
	}

	public override void Update() {
		// Half-open bounds test: with X = 100 and Width = 50, a pointer X from 100 up to just
		// under 150 counts as inside and 150 does not, so two buttons placed edge to edge never
		// both report hover.
		if (Pointer.X < X
			|| Pointer.X >= X + Width
			|| Pointer.Y < Y
			|| Pointer.Y >= Y + Height) {
			isHovered = false;
		} else {
			isHovered = true;
			// Exit is requested only when Action1.Pressed is true in the same Update that finds
			// the pointer inside; a press elsewhere is ignored.
			if (this.Input.Action1.Pressed) BlockadeGame.Instance.Exit();
		}
	}

	public override void Draw() {
		// Returning here skips every effect change and draw, so a zero-alpha tint hides the border
		// and the label alike.
		if (Tint.A == 0) return;	//for effect control

		// One texture serves all four corners; the pieces below mirror its coordinates instead of
		// using separate images.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);

		Color col;
		if (IsVisible == false) {
			if (isHovered == false)
				col = Tint;
			else
				col = hoverColor;
		}
		else {
			// When IsVisible is true it is cleared here, so the inverted colour lasts for this
			// single Draw and the next one falls back to Tint or hoverColor.
			IsVisible = false;
			// Each channel is flipped around full intensity, alpha included: a Tint of (200, 100,
			// 50, 255) becomes about (55, 155, 205, 0).
			col = new Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
		}
		GeometryBuilder.TintParameter.SetValue(col.ToVector4());
		// Pushes both the diffuse texture and the tint to the effect before the corner draws.
		GeometryBuilder.ActiveEffect.CommitChanges();

		float left = 0;
		float right = 0;
		float top = 0;
		float bottom = 0;

		// Corners keep the texture's pixel size but shrink to half the button when it is smaller,
		// so opposite corners meet without overlapping. Example: a 16-wide texture gives 16 for
		// Width 100 and 10 for Width 20.
		float cornerWidth = Math.Min(GameAssets.BorderCornerBOneTexture.Width, Width * 0.5f);
		float cornerHeight = Math.Min(GameAssets.BorderCornerBOneTexture.Height, Height * 0.5f);
		// Half a texel in texture space, added to every coordinate: for a 16-wide texture it is
		// 0.03125, so U runs from 0.03125 to 1.03125.
		float texelOffsetX = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
		float texelOffsetY = 0.5f / GameAssets.BorderCornerBOneTexture.Height;

		//left-up corner
		GeometryBuilder.ComputeClipRect(this.X, this.Y, cornerWidth, cornerHeight, ref left, ref top, ref right, ref bottom);
		// Vertex 0 is top-left, 1 top-right, 2 bottom-left and 3 bottom-right; every piece below
		// fills them in this layout.
		GeometryBuilder.quadVertices[0].Position.X = left;
		GeometryBuilder.quadVertices[1].Position.X = right;
		GeometryBuilder.quadVertices[2].Position.X = left;
		GeometryBuilder.quadVertices[3].Position.X = right;
		GeometryBuilder.quadVertices[0].Position.Y = top;
		GeometryBuilder.quadVertices[1].Position.Y = top;
		GeometryBuilder.quadVertices[2].Position.Y = bottom;
		GeometryBuilder.quadVertices[3].Position.Y = bottom;
		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + texelOffsetX;
		// U spans the whole texture across the corner whatever its size, so a corner clamped to
		// half the button shows the full image squeezed.
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + texelOffsetX;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + texelOffsetX;
		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + texelOffsetY;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + texelOffsetY;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + texelOffsetY;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + texelOffsetY;
		// Draws the four shared vertices as two triangles taken from quadIndices.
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
		// U is reversed here, mirroring the corner image horizontally for the right side.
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
		// V is reversed, mirroring the image vertically for the bottom row.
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
		// Both U and V are reversed, so this corner shows the top-left image turned through 180
		// degrees.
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

		// Only the texture changes for the edges; the tint set earlier stays as it was.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
		GeometryBuilder.ActiveEffect.CommitChanges();

		//up
		if (Width > GameAssets.BorderCornerBOneTexture.Width * 2) {
			// The strip fills the gap between the top corners and is drawn only when Width exceeds
			// two corner textures: with a 16-wide texture, Width 100 gives a strip 68 wide
			// starting 16 in, while Width 32 or less draws none because the corners already cover
			// it.
			GeometryBuilder.ComputeClipRect(this.X + cornerWidth, this.Y, Width - cornerWidth * 2, cornerHeight, ref left, ref top, ref right, ref bottom);
			GeometryBuilder.quadVertices[0].Position.X = left;
			GeometryBuilder.quadVertices[1].Position.X = right;
			GeometryBuilder.quadVertices[2].Position.X = left;
			GeometryBuilder.quadVertices[3].Position.X = right;
			GeometryBuilder.quadVertices[0].Position.Y = top;
			GeometryBuilder.quadVertices[1].Position.Y = top;
			GeometryBuilder.quadVertices[2].Position.Y = bottom;
			GeometryBuilder.quadVertices[3].Position.Y = bottom;
			// U covers 0 to 1 once across the strip's full length, so the border image is
			// stretched to fit it.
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
			// Same width test as the top strip; V is reversed below to mirror the image for the
			// bottom edge.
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
			// Side strips fill the gap between the top and bottom corners and appear only when
			// Height exceeds two corner textures.
			GeometryBuilder.ComputeClipRect(this.X, this.Y + cornerHeight, cornerWidth, Height - cornerHeight * 2, ref left, ref top, ref right, ref bottom);
			GeometryBuilder.quadVertices[0].Position.X = left;
			GeometryBuilder.quadVertices[1].Position.X = right;
			GeometryBuilder.quadVertices[2].Position.X = left;
			GeometryBuilder.quadVertices[3].Position.X = right;
			GeometryBuilder.quadVertices[0].Position.Y = top;
			GeometryBuilder.quadVertices[1].Position.Y = top;
			GeometryBuilder.quadVertices[2].Position.Y = bottom;
			GeometryBuilder.quadVertices[3].Position.Y = bottom;
			// U and V are swapped relative to the top strip: U falls from 1 to 0 going down and V
			// rises from 0 to 1 going right, so the horizontal border image is laid along the
			// vertical side.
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
			// V falls from 1 to 0 left to right here, mirroring the left strip across the button.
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

		// The label is drawn from the font texture; committing here stops the last edge texture
		// from being used for the glyphs.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
		GeometryBuilder.ActiveEffect.CommitChanges();

		// The text box starts 32 in from the top-left and is 64 smaller in each dimension, so
		// Width 200 and Height 100 give a 136 by 36 box; the label takes the border's colour,
		// inverted one included.
		GuiRenderer.DrawStringLayout(
				this.X + 32, this.Y + 32,
				Width - 64, Height - 64, label,
				LabelScale,
				GuiRenderer.HorizontalAlignment.Center,
				GuiRenderer.FontStyle.Bold,
				col);
	}
}
