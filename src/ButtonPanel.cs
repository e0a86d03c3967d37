/*
 * Draws a clickable framed box with a centred text label: four corner quads from one texture,
 * border strips from a repeating texture between them, then the label. Update tests the Cursor
 * against the element's rectangle, stores the result in Highlighted, and on an Action1 press while
 * hovered adds a ReplaceVisorAction that swaps in a new HomeScreen for the visor's player. Draw
 * reads the Highlighted value left by the last Update, together with the shared IsVisible flag, to
 * pick one colour that every quad and the label use. All quads reuse the shared GeometryBuilder
 * vertex array and effect, so each texture or tint change is committed before the next draw call.
 */
using Microsoft.Xna.Framework.Graphics;

using AlmeDor;
using AlmeDor.Cursors;
using AlmeDor.UI;

public sealed class ButtonPanel : GuiRenderer.GuiElement
{
	public Microsoft.Xna.Framework.Graphics.Color normalColor;
	/// <summary>
	/// Colour Draw uses while the cursor is over the box and no inverted flash is pending; the
	/// constructor sets it to white.
	/// </summary>
	public Microsoft.Xna.Framework.Graphics.Color hoverColor;
	/// <summary>
	/// Result of the last Update's hit test; it stays false until Update has run at least once, so
	/// the first Draw never shows the hover colour.
	/// </summary>
	private bool Highlighted;

	/// <summary>
	/// Text drawn inside the box; the constructor sets a fixed caption, and assigning another
	/// IDisplayText changes what Draw shows.
	/// </summary>
	public IDisplayText Label;

	/// <summary>
	/// Input and Cursor are read on every Update; Cursor coordinates are compared directly with X
	/// and Y, so both must be in the same space.
	/// </summary>
	public ControlInput Input;
	public Cursor Cursor;

	/// <summary>
	/// Passed as the label's size to DrawStringLayout.
	/// </summary>
	public float FontSize = 24;
	public float Spacing = 24;
	public float Offset = 0;
	public float Scale = 1;

	/// <summary>
	/// Supplies the Player handed to both the replace action and the new HomeScreen when the button
	/// is pressed.
	/// </summary>
	private Visor Visor;

	/// <summary>
	/// When element names a parent atlas entry, x and y are offsets from that entry and a width or height
	/// of 0 takes the entry's own size; otherwise every value is absolute.
	/// </summary>
	public ButtonPanel(GuiRenderer.Element element, int x, int y, int width, int height, Color color, ControlInput input, Cursor cursor, Visor visor)
	{
		ElementId = element;
		if (ElementId != GuiRenderer.Element.None) {
			// The atlas index is the enum value itself, so each element's number must match its
			// slot in AtlasEntries.
			int index = (int)ElementId;
			// With an atlas entry at (100, 40) and x = 8, y = 4, the box starts at (108, 44).
			X = GuiRenderer.AtlasEntries[index].X() + x;
			Y = GuiRenderer.AtlasEntries[index].Y() + y;
			Width = (width == 0 ? GuiRenderer.AtlasEntries[index].W() : width);
			Height = (height == 0 ? GuiRenderer.AtlasEntries[index].H() : height);
		} else {
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
		// Draw reads Tint, not normalColor, for the idle colour, so changing Tint later changes
		// what is drawn.
		Tint = color;
		normalColor = color;
		hoverColor = Microsoft.Xna.Framework.Graphics.Color.White;
		Label = new EncodedText("BACK");
		Input = input;
		Cursor = cursor;
		Visor = visor;
	}


	public override void Update()
	{
		// Half-open test: a cursor at X + Width or Y + Height is outside. With X = 100 and Width =
		// 200, cursor x from 100 up to 299 counts as hovering.
		if (!(Cursor.X >= X && Cursor.X < X + Width && Cursor.Y >= Y && Cursor.Y < Y + Height))
		{
			Highlighted = false;
			return;
		}
		Highlighted = true;
		// Only a press while hovered fires; the action is added to Components rather than run
		// here, and a new HomeScreen is built on each such press.
		if(Input.Action1.Pressed)
			Components.Add(new ReplaceVisorAction(Visor.Player, new HomeScreen(Visor.Player, GeometryBuilder.AccentColor)));
	}

	public override void Draw()
	{
		// A fully transparent Tint skips all drawing, the label included, even while hovered.
		if (Tint.A == 0)
			return;
		//draw background
		float x1 = 0, x2 = 0, y1 = 0, y2 = 0;

		// The corner texture is bound first; its size also limits the corner size and sets the
		// half-texel offsets below.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);
		Microsoft.Xna.Framework.Graphics.Color newCol;
		// A pending inverted flash takes priority over hover, so the hover colour is used only
		// when IsVisible is false.
		if (!IsVisible)
		{
			if (Highlighted)
				newCol = hoverColor;
			else
				newCol = Tint;
		}
		else
		{
			// Clearing the flag makes the flash last a single Draw until IsVisible is set true
			// again. An opaque Tint of (255, 128, 0, 255) becomes about (0, 127, 255, 0), so its
			// alpha drops to zero.
			IsVisible = false;
			// Each byte channel is taken as 0 to 1 and inverted, alpha included.
			newCol = new Microsoft.Xna.Framework.Graphics.Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
		}
		// One tint covers all eight border quads; the label receives newCol through its own
		// argument instead.
		GeometryBuilder.TintParameter.SetValue(newCol.ToVector4());
		GeometryBuilder.ActiveEffect.CommitChanges();
		// Each corner is the texture's size but never more than half the box, so opposite corners
		// meet rather than overlap. With a 16-pixel texture, a 100-wide box gets 16-pixel corners
		// and a 20-wide box gets 10.
		float sX = System.Math.Min(GameAssets.BorderCornerBOneTexture.Width, Width * 0.5f);
		float sY = System.Math.Min(GameAssets.BorderCornerBOneTexture.Height, Height * 0.5f);
		// Half a texel in UV units, added to every coordinate below; a 16-pixel texture gives
		// 0.03125. Both ends of each range shift by the same amount, so the sample window moves
		// rather than shrinks.
		float hUV = 0.5f / GameAssets.BorderCornerBOneTexture.Width;
		float vUV = 0.5f / GameAssets.BorderCornerBOneTexture.Height;
		// First corner quad, at (X, Y). Throughout, vertex 0 takes (x1, y1), 1 takes (x2, y1), 2
		// takes (x1, y2) and 3 takes (x2, y2), and the four are drawn as two triangles through
		// quadIndices after ComputeClipRect fills x1, y1, x2, y2 for the given rectangle.
		GeometryBuilder.ComputeClipRect(X, Y, sX, sY, ref x1, ref y1, ref x2, ref y2);
		GeometryBuilder.quadVertices[0].Position.X = x1;
		GeometryBuilder.quadVertices[1].Position.X = x2;
		GeometryBuilder.quadVertices[2].Position.X = x1;
		GeometryBuilder.quadVertices[3].Position.X = x2;

		GeometryBuilder.quadVertices[0].Position.Y = y1;
		GeometryBuilder.quadVertices[1].Position.Y = y1;
		GeometryBuilder.quadVertices[2].Position.Y = y2;
		GeometryBuilder.quadVertices[3].Position.Y = y2;

		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + hUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + hUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + hUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + hUV;

		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + vUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + vUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + vUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + vUV;
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

		// Corner at the right end of the top: U runs 1 to 0, mirroring the same texture
		// horizontally so one image serves both sides.
		GeometryBuilder.ComputeClipRect(X + Width - sX, Y, sX, sY, ref x1, ref y1, ref x2, ref y2);
		GeometryBuilder.quadVertices[0].Position.X = x1;
		GeometryBuilder.quadVertices[1].Position.X = x2;
		GeometryBuilder.quadVertices[2].Position.X = x1;
		GeometryBuilder.quadVertices[3].Position.X = x2;

		GeometryBuilder.quadVertices[0].Position.Y = y1;
		GeometryBuilder.quadVertices[1].Position.Y = y1;
		GeometryBuilder.quadVertices[2].Position.Y = y2;
		GeometryBuilder.quadVertices[3].Position.Y = y2;

		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + hUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + hUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + hUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + hUV;

		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + vUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + vUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + vUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + vUV;
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

		// Corner at the left end of the bottom: V runs 1 to 0, a vertical mirror of the first
		// corner.
		GeometryBuilder.ComputeClipRect(X, Y + Height - sY, sX, sY, ref x1, ref y1, ref x2, ref y2);
		GeometryBuilder.quadVertices[0].Position.X = x1;
		GeometryBuilder.quadVertices[1].Position.X = x2;
		GeometryBuilder.quadVertices[2].Position.X = x1;
		GeometryBuilder.quadVertices[3].Position.X = x2;

		GeometryBuilder.quadVertices[0].Position.Y = y1;
		GeometryBuilder.quadVertices[1].Position.Y = y1;
		GeometryBuilder.quadVertices[2].Position.Y = y2;
		GeometryBuilder.quadVertices[3].Position.Y = y2;

		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + hUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + hUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + hUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + hUV;

		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + vUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + vUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + vUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + vUV;
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

		// Last corner: both U and V are reversed, mirroring the texture on both axes.
		GeometryBuilder.ComputeClipRect(X + Width - sX, Y + Height - sY, sX, sY, ref x1, ref y1, ref x2, ref y2);
		GeometryBuilder.quadVertices[0].Position.X = x1;
		GeometryBuilder.quadVertices[1].Position.X = x2;
		GeometryBuilder.quadVertices[2].Position.X = x1;
		GeometryBuilder.quadVertices[3].Position.X = x2;

		GeometryBuilder.quadVertices[0].Position.Y = y1;
		GeometryBuilder.quadVertices[1].Position.Y = y1;
		GeometryBuilder.quadVertices[2].Position.Y = y2;
		GeometryBuilder.quadVertices[3].Position.Y = y2;

		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + hUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0 + hUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1 + hUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + hUV;

		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + vUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + vUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + vUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + vUV;
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

		// Edge strips switch to the repeating texture, which is committed before any strip is
		// drawn; hUV and vUV still hold the values computed from the corner texture's size.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
		GeometryBuilder.ActiveEffect.CommitChanges();
		// The test uses the texture width, not sX: when Width is at most twice that width, sX is
		// Width / 2 and the strip would be zero wide, so it is skipped. With a 16-pixel corner and
		// Width 100, the top strip starts at X + 16 and is 68 wide.
		if (Width > GameAssets.BorderCornerBOneTexture.Width * 2)
		{
			GeometryBuilder.ComputeClipRect(X + sX, Y, Width - sX * 2, sY, ref x1, ref y1, ref x2, ref y2);
			GeometryBuilder.quadVertices[0].Position.X = x1;
			GeometryBuilder.quadVertices[1].Position.X = x2;
			GeometryBuilder.quadVertices[2].Position.X = x1;
			GeometryBuilder.quadVertices[3].Position.X = x2;

			GeometryBuilder.quadVertices[0].Position.Y = y1;
			GeometryBuilder.quadVertices[1].Position.Y = y1;
			GeometryBuilder.quadVertices[2].Position.Y = y2;
			GeometryBuilder.quadVertices[3].Position.Y = y2;

			GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + hUV;
			GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + hUV;
			GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + hUV;
			GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + hUV;

			GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + vUV;
			GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + vUV;
			GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + vUV;
			GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + vUV;
			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

			// The bottom strip reverses V, so the border image faces the opposite way from the top
			// strip.
			GeometryBuilder.ComputeClipRect(X + sX, Y + Height - sY, Width - sX * 2, sY, ref x1, ref y1, ref x2, ref y2);
			GeometryBuilder.quadVertices[0].Position.X = x1;
			GeometryBuilder.quadVertices[1].Position.X = x2;
			GeometryBuilder.quadVertices[2].Position.X = x1;
			GeometryBuilder.quadVertices[3].Position.X = x2;

			GeometryBuilder.quadVertices[0].Position.Y = y1;
			GeometryBuilder.quadVertices[1].Position.Y = y1;
			GeometryBuilder.quadVertices[2].Position.Y = y2;
			GeometryBuilder.quadVertices[3].Position.Y = y2;

			GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + hUV;
			GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + hUV;
			GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + hUV;
			GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + hUV;

			GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + vUV;
			GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + vUV;
			GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + vUV;
			GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + vUV;
			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
		}
		// Same rule vertically: the side strips fill Height - 2 * sY between the top and bottom
		// corners, and are skipped when that would be zero.
		if (Height > GameAssets.BorderCornerBOneTexture.Height * 2)
		{
			GeometryBuilder.ComputeClipRect(X, Y + sY, sX, Height - sY * 2, ref x1, ref y1, ref x2, ref y2);
			GeometryBuilder.quadVertices[0].Position.X = x1;
			GeometryBuilder.quadVertices[1].Position.X = x2;
			GeometryBuilder.quadVertices[2].Position.X = x1;
			GeometryBuilder.quadVertices[3].Position.X = x2;

			GeometryBuilder.quadVertices[0].Position.Y = y1;
			GeometryBuilder.quadVertices[1].Position.Y = y1;
			GeometryBuilder.quadVertices[2].Position.Y = y2;
			GeometryBuilder.quadVertices[3].Position.Y = y2;

			// U runs 1 to 0 down the strip and V 0 to 1 across it, so the strip texture lies
			// turned a quarter turn along the side.
			GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + hUV;
			GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + hUV;
			GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + hUV;
			GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + hUV;

			GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + vUV;
			GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1 + vUV;
			GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0 + vUV;
			GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + vUV;
			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);

			GeometryBuilder.ComputeClipRect(X + Width - sX, Y + sY, sX, Height - sY * 2, ref x1, ref y1, ref x2, ref y2);
			GeometryBuilder.quadVertices[0].Position.X = x1;
			GeometryBuilder.quadVertices[1].Position.X = x2;
			GeometryBuilder.quadVertices[2].Position.X = x1;
			GeometryBuilder.quadVertices[3].Position.X = x2;

			GeometryBuilder.quadVertices[0].Position.Y = y1;
			GeometryBuilder.quadVertices[1].Position.Y = y1;
			GeometryBuilder.quadVertices[2].Position.Y = y2;
			GeometryBuilder.quadVertices[3].Position.Y = y2;

			GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1 + hUV;
			GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + hUV;
			GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + hUV;
			GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0 + hUV;

			// The right side reverses V relative to the left, mirroring it across the box.
			GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1 + vUV;
			GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + vUV;
			GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + vUV;
			GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0 + vUV;
			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
		}
		// The font texture is bound last. The label is laid out in the box shrunk by 32 on every
		// side, so a 200 by 80 box gives a 136 by 16 area, and a box under 64 wide or high gives
		// the layout a zero or negative size.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
		GeometryBuilder.ActiveEffect.CommitChanges();
		GuiRenderer.DrawStringLayout(X + 32, Y + 32, Width - 64, Height - 64, Label, FontSize, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Centered, newCol);
	}
}
