/*
 * Draws a block of text with the monospaced font texture, placed either at absolute coordinates or
 * offset from an atlas entry, with a chosen alignment and style. The constructors differ in how
 * the box is sized and whether scale, alignment and style are given. Update does nothing, and Draw
 * passes Spacing as the text size together with either Tint or a one-frame inverted copy of it.
 */
using Microsoft.Xna.Framework.Graphics;

public sealed class LabelElement : GuiRenderer.GuiElement
{
	public IDisplayText Content;

	public float Spacing = 16;
	public float LineSpacing = 16;
	public float Rotation = 0;
	public float Opacity = 1;

	/// <summary>
	/// Fixed at construction; only the last constructor takes values other than Left and Default.
	/// </summary>
	private GuiRenderer.HorizontalAlignment alignment;
	private GuiRenderer.FontStyle style;

	public LabelElement(GuiRenderer.Element element, int x, int y, IDisplayText text)
	{
		ElementId = element;
		if (ElementId != GuiRenderer.Element.None)
		{
			int index = (int)ElementId;
			X = GuiRenderer.AtlasEntries[index].X() + x;
			Y = GuiRenderer.AtlasEntries[index].Y() + y;
			// Field initialisers have already set Spacing to 16, so this width is Spacing per
			// character plus 24. cellWidth * (1 / cellWidth * Spacing) equals Spacing up to float
			// error, which Round removes: a five-character text gives 16 * 5 + 24 = 104 wide and
			// 16 high.
			float cellWidth = GameAssets.MonospacedFontTexture.Width / 16f;
			float cellHeight = GameAssets.MonospacedFontTexture.Height / 16f;
			Width = (int)System.Math.Round(cellWidth * (1 / cellWidth * Spacing)) * text.GetLength() + 24;
			Height = (int)System.Math.Round(cellHeight * (1 / cellHeight * LineSpacing));
		}
		else
		{
			// With no atlas entry, Width and Height are not assigned here and keep whatever the
			// base element holds.
			X = x;
			Y = y;
		}
		Tint = Microsoft.Xna.Framework.Graphics.Color.White;
		Content = text;
		alignment = GuiRenderer.HorizontalAlignment.Left;
		style = GuiRenderer.FontStyle.Default;
	}

	public LabelElement(GuiRenderer.Element element, int x, int y, int width, int height, IDisplayText text)
	{
		ElementId = element;
		if (ElementId != GuiRenderer.Element.None)
		{
			int index = (int)ElementId;
			X = GuiRenderer.AtlasEntries[index].X() + x;
			Y = GuiRenderer.AtlasEntries[index].Y() + y;
			// A width or height of 0 takes the atlas entry's own size, so a label can fill its
			// entry.
			Width = (width == 0 ? GuiRenderer.AtlasEntries[index].W() : width);
			Height = (height == 0 ? GuiRenderer.AtlasEntries[index].H() : height);
		}
		else
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
		Tint = Microsoft.Xna.Framework.Graphics.Color.White;
		Content = text;
		alignment = GuiRenderer.HorizontalAlignment.Left;
		style = GuiRenderer.FontStyle.Default;
	}

	/// <summary>
	/// scale sets both character spacing and line spacing. Only Spacing reaches the draw call as
	/// the font size.
	/// </summary>
	public LabelElement(GuiRenderer.Element element, int x, int y, int width, int height, float scale, IDisplayText text)
	{
		ElementId = element;
		if (ElementId != GuiRenderer.Element.None)
		{
			int index = (int)ElementId;
			X = GuiRenderer.AtlasEntries[index].X() + x;
			Y = GuiRenderer.AtlasEntries[index].Y() + y;
			Width = (width == 0 ? GuiRenderer.AtlasEntries[index].W() : width);
			Height = (height == 0 ? GuiRenderer.AtlasEntries[index].H() : height);
		}
		else
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
		Tint = Microsoft.Xna.Framework.Graphics.Color.White;
		Content = text;
		Spacing = scale;
		LineSpacing = scale;
		alignment = GuiRenderer.HorizontalAlignment.Left;
		style = GuiRenderer.FontStyle.Default;
	}

	public LabelElement(GuiRenderer.Element element, int x, int y, int width, int height, float scale, GuiRenderer.HorizontalAlignment h, GuiRenderer.FontStyle v, IDisplayText text)
	{
		ElementId = element;
		if (ElementId != GuiRenderer.Element.None)
		{
			int index = (int)ElementId;
			X = GuiRenderer.AtlasEntries[index].X() + x;
			Y = GuiRenderer.AtlasEntries[index].Y() + y;
			Width = (width == 0 ? GuiRenderer.AtlasEntries[index].W() : width);
			Height = (height == 0 ? GuiRenderer.AtlasEntries[index].H() : height);
		}
		else
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
		Tint = Microsoft.Xna.Framework.Graphics.Color.White;
		Content = text;
		Spacing = scale;
		LineSpacing = scale;
		alignment = h;
		style = v;
	}


	public override void Update()
	{

	}

	public override void Draw()
	{
		// A zero-alpha Tint hides the label entirely.
		if (Tint.A == 0)
			return;
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
		Microsoft.Xna.Framework.Graphics.Color newCol;
		if (!IsVisible)
		{
			newCol = Tint;
		}
		else
		{
			IsVisible = false;
			// The inverted color is used for one frame only; each channel is inverted in the 0 to
			// 1 range.
			newCol = new Microsoft.Xna.Framework.Graphics.Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
		}
		// The text is laid out inside the full Width and Height, with Spacing as the size
		// argument.
		GuiRenderer.DrawStringLayout(X, Y, Width, Height, Content, Spacing, alignment, style, newCol);
	}
}
