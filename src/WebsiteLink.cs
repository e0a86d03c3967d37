/*
 * Draws a bordered button with a LEARN MORE caption. When Action1 is pressed while the cursor is
 * over the button, it hands a fixed string to Process.Start. Update sets a single hover flag from
 * a full-rectangle hit test. Draw reads that flag to choose one colour, which it uses for both the
 * border and the caption. The border is built as four corner quads and up to four edge strips,
 * written into the shared GeometryBuilder vertex buffer and drawn one right after another.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeDor;
using AlmeDor.UI;
using System.Diagnostics;
using Cursor = AlmeDor.Cursors.Cursor;

/// <summary>
/// A GUI element placed from an atlas entry or from explicit numbers, whose only action is starting
/// an external process.
/// </summary>
public sealed class WebsiteLink : GuiRenderer.GuiElement
{
	/// <summary>
	/// Set by Update from the cursor position; in Draw it selects TintColor over Tint.
	/// </summary>
	bool highlighted;

	/// <summary>
	/// Text drawn centred in the button; being public, it can be replaced after construction.
	/// </summary>
	public IDisplayText caption;

	public Color BackgroundColor;

	/// <summary>
	/// Border and caption colour while hovered; white unless changed.
	/// </summary>
	public Color TintColor;

	public ControlInput Input;

	public Cursor Cursor;

	Visor visor;

	/// <summary>
	/// Draw passes this to DrawStringLayout in the argument where MainMenu passes its font size;
	/// the default is 24.
	/// </summary>
	public float HorizontalPadding = 24f;

	public float VerticalPadding = 24f;

	public float Spacing = 0f;

	public float Scale = 1f;

	/// <summary>
	/// With an element other than None, left and top offset the atlas entry's position and a zero
	/// width or height takes the entry's size; with None, the numbers are used directly. The colour
	/// becomes both Tint and BackgroundColor.
	/// </summary>
	public WebsiteLink(GuiRenderer.Element element, int left, int top, int width, int height, Color color, ControlInput controlInput, Cursor cursor, Visor visor)
	{
		ElementId = element;
		int index;
		if (ElementId != GuiRenderer.Element.None)
		{
			index = (int)ElementId;
			X = GuiRenderer.AtlasEntries[index].X() + left;
			Y = GuiRenderer.AtlasEntries[index].Y() + top;
			Width = width == 0 ? GuiRenderer.AtlasEntries[index].W(): width;
			Height = height == 0 ? GuiRenderer.AtlasEntries[index].H(): height;
		}
		else
		{
			X = left;
			Y = top;
			Width = width;
			Height = height;
		}
		// A colour with alpha 0 hides the button entirely, because Draw returns at once.
		Tint = color;
		BackgroundColor = color;

		TintColor = Color.White;
		caption = new EncodedText("LEARN MORE");
		Input = controlInput;
		Cursor = cursor;
		this.visor = visor;
	}

	/// <summary>
	/// Hover needs the cursor inside the whole rectangle, with no margins. The left and top edges
	/// count as inside and the right and bottom edges do not. Example: X 10 and Width 100 accept
	/// cursor X from 10 up to, but not including, 110.
	/// </summary>
	public override void Update()
	{
		if (!(Cursor.X >= X &&
			Cursor.X < X + Width &&
			Cursor.Y >= Y &&
			Cursor.Y < Y + Height))
		{
			// Cleared before returning, so Draw stops highlighting as soon as the cursor leaves.
			highlighted = false;
			return;
		}
		highlighted = true;

		// Pressing Action1 while hovered starts a process directly inside Update; nothing is
		// queued.
		if (Input.Action1.Pressed)
		{
			Process.Start("www.product-site.example");
		}
	}

	public override void Draw()
	{
		if (Tint.A == 0) //Never draw if the tint is transparent.
		{
			return;
		}

		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderCornerBOneTexture);

		// One colour is chosen here and reused for both the border tint and the caption.
		Color color;
		if (!IsVisible)
		{
			if (!highlighted)
			{
				color = Tint;
			}
			else
			{
				color = TintColor;
			}
		}
		else
		{
			// IsVisible gives an inverted color for a single draw and is then cleared. Each
			// channel is inverted in the 0 to 1 range.
			IsVisible = false;
			color = new Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
		}
		// The colour goes to the shader as a 0 to 1 vector, and CommitChanges applies it together
		// with the corner texture before the first draw.
		GeometryBuilder.TintParameter.SetValue(color.ToVector4());
		GeometryBuilder.ActiveEffect.CommitChanges();

		float x0 = 0, x1 = 0, y0 = 0, y1 = 0;

		// Capping at half the button keeps opposite corners from overlapping. Example: a 16 by 16
		// texture on a 100 by 20 button gives an edgeThickness of 16 and an edgeHeight of 10.
		float edgeThickness = Math.Min(GameAssets.BorderCornerBOneTexture.Width, Width * 0.5f);
		float edgeHeight = Math.Min(GameAssets.BorderCornerBOneTexture.Height, Height * 0.5f);

		// Half-texel offsets, added to every texture coordinate below.
		float halfTexel_x = 0.5f/GameAssets.BorderCornerBOneTexture.Width;
		float halfTexel_y = 0.5f/GameAssets.BorderCornerBOneTexture.Height;
		//top left	
		GeometryBuilder.ComputeClipRect(X, Y,
			edgeThickness, edgeHeight,
			ref x0, ref y0, ref x1, ref y1);

		// The vertex order is top-left, top-right, bottom-left and bottom-right of the rectangle
		// that ComputeClipRect wrote into x0, y0, x1, y1; this corner uses the texture as it is.
		GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0;	 GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0.00f  + halfTexel_y;
		GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0;	 GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0.00f  + halfTexel_y;
		GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1;	 GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1.00f  + halfTexel_y;
		GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1;	 GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1.00f  + halfTexel_y;

		// Draws the four vertices as two triangles from quadIndices. The same vertex array is
		// rewritten for the next quad, so each fill and its draw must stay paired.
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//top right
		
		GeometryBuilder.ComputeClipRect(X + Width - edgeThickness, Y,
			edgeThickness, edgeHeight,
			ref x0, ref y0, ref x1, ref y1);
		
		// With u reversed, the corner is mirrored left to right.
		GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0;	 GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0;	 GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1;	 GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1;	 GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1.00f + halfTexel_y;


		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//bottom left	
		GeometryBuilder.ComputeClipRect(X, Y + Height - edgeHeight,
			edgeThickness, edgeHeight,
			ref x0, ref y0, ref x1, ref y1);
		
		// With v reversed, the corner is mirrored top to bottom.
		GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0;	 GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0;	 GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1;	 GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1;	 GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0.00f + halfTexel_y;

		
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);

		//bottom right
		GeometryBuilder.ComputeClipRect(X + Width - edgeThickness, Y + Height - edgeHeight,
			edgeThickness, edgeHeight,
			ref x0, ref y0, ref x1, ref y1);
		
		// With both reversed, this is the top-left corner turned half a turn.
		GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0;	 GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0;	 GeometryBuilder.quadVertices[1].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1.00f + halfTexel_y;
		GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1;	 GeometryBuilder.quadVertices[2].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0.00f + halfTexel_y;
		GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1;	 GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0.00f + halfTexel_y;


		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
			PrimitiveType.TriangleList,
			GeometryBuilder.quadVertices, 0, 4,
			GeometryBuilder.quadIndices, 0, 2);


		// The strip texture is bound and committed before the strips; its coordinates span 0 to 1
		// once along each strip.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BorderRepeatBTexture);
		GeometryBuilder.ActiveEffect.CommitChanges();
		// In the 100 by 20 example, the top and bottom strips are 100 - 2 * 16 = 68 wide. A width
		// no greater than twice the texture width draws no strips.
		if (Width > GameAssets.BorderCornerBOneTexture.Width * 2)
		{
			//top	
			GeometryBuilder.ComputeClipRect(X + edgeThickness, Y,
				Width - edgeThickness * 2, edgeHeight,
				ref x0, ref y0, ref x1, ref y1);

			GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0;	 GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0;	 GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1;	 GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1;	 GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1.00f + halfTexel_y;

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
			GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0;	 GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0;	 GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1;	 GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1;	 GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0.00f + halfTexel_y;


			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);
		}

		// In the same example the height of 20 is not above 32, so no side strips are drawn and
		// the two 10-pixel corners meet in the middle.
		if (Height > GameAssets.BorderCornerBOneTexture.Height * 2)
		{
			//left
			GeometryBuilder.ComputeClipRect(X, Y + edgeHeight,
				edgeThickness, Height - edgeHeight * 2,
				ref x0, ref y0, ref x1, ref y1);
			
			// The texture axes are swapped against the screen: u falls from 1 to 0 down the strip
			// and v rises from 0 to 1 across it, turning the pattern a quarter turn.
			GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0;	 GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0;	 GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1;	 GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1;	 GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1.00f + halfTexel_y;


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
			GeometryBuilder.quadVertices[0].Position.X = x0; GeometryBuilder.quadVertices[0].Position.Y = y0;	 GeometryBuilder.quadVertices[0].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[1].Position.X = x1; GeometryBuilder.quadVertices[1].Position.Y = y0;	 GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1.00f + halfTexel_x;	 GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0.00f + halfTexel_y;
			GeometryBuilder.quadVertices[2].Position.X = x0; GeometryBuilder.quadVertices[2].Position.Y = y1;	 GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1.00f + halfTexel_y;
			GeometryBuilder.quadVertices[3].Position.X = x1; GeometryBuilder.quadVertices[3].Position.Y = y1;	 GeometryBuilder.quadVertices[3].TextureCoordinate.X = 0.00f + halfTexel_x;	 GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 0.00f + halfTexel_y;


			BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives(
				PrimitiveType.TriangleList,
				GeometryBuilder.quadVertices, 0, 4,
				GeometryBuilder.quadIndices, 0, 2);

		}
		// The font texture is bound and committed before the caption is drawn.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
		GeometryBuilder.ActiveEffect.CommitChanges();

		// The caption box is inset a fixed 32 pixels on every side, regardless of the padding
		// fields; a button 64 pixels wide leaves it a width of 0.
		GuiRenderer.DrawStringLayout(
			X + 32, Y + 32,
			Width - 64,
			Height - 64,
			caption, HorizontalPadding, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Bold, color);
	}
}
