/*
 * Draws one texture stretched over the element's rectangle as a single quad, tinted with Tint or,
 * for one frame after IsVisible is set, its complement. Position and size come from the arguments
 * or are taken relative to an atlas entry, where a zero width or height falls back to the entry's
 * size. Update does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public sealed class TexturedPanel : GuiRenderer.GuiElement
{
	Texture2D image;

	public TexturedPanel(GuiRenderer.Element element, int x, int y, int width, int height, Texture2D texture)
	{
		ElementId = element;
		if (ElementId != GuiRenderer.Element.None)
		{
			int index = (int)ElementId;
			// Example: an entry at (10, 20) sized 64 by 32, with x = 5, y = 0, width = 0 and
			// height = 0, gives a panel at (15, 20) that is 64 by 32.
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
		image = texture;
	}

	public override void Update()
	{
	}

	public override void Draw()
	{
		if (Tint.A == 0)
			return;
		GeometryBuilder.DiffuseMapParameter.SetValue(image);
		if (!IsVisible)
		{
			GeometryBuilder.TintParameter.SetValue(Tint.ToVector4());
		}
		else
		{
			// With the default white Tint the flash tint is all zeros, alpha included.
			IsVisible = false;
			// The inverted tint is done in vector space (0..1), a true complement. It is a
			// one-frame flash that clears IsVisible.
			GeometryBuilder.TintParameter.SetValue(Vector4.One - Tint.ToVector4());
		}
		// CommitChanges pushes the new texture and tint to the active effect before the quad is
		// drawn.
		GeometryBuilder.ActiveEffect.CommitChanges();

		float x1 = 0;
		float x2 = 0;
		float y1 = 0;
		float y2 = 0;
		// The half-texel offset uses the size of img, the texture drawn.
		float hUV = 0.5f / image.Width;
		float vUV = 0.5f / image.Height;
		GeometryBuilder.ComputeClipRect(X, Y, Width, Height, ref x1, ref y1, ref x2, ref y2);
		GeometryBuilder.quadVertices[0].Position.X = x1;
		GeometryBuilder.quadVertices[1].Position.X = x2;
		GeometryBuilder.quadVertices[2].Position.X = x1;
		GeometryBuilder.quadVertices[3].Position.X = x2;

		GeometryBuilder.quadVertices[0].Position.Y = y1;
		GeometryBuilder.quadVertices[1].Position.Y = y1;
		GeometryBuilder.quadVertices[2].Position.Y = y2;
		GeometryBuilder.quadVertices[3].Position.Y = y2;

		// The UV range spans the whole texture, 0 to 1 plus the half-texel shift; a 256-wide image
		// shifts by about 0.00195.
		GeometryBuilder.quadVertices[0].TextureCoordinate.X = 0 + hUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.X = 1 + hUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.X = 0 + hUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.X = 1 + hUV;

		GeometryBuilder.quadVertices[0].TextureCoordinate.Y = 0 + vUV;
		GeometryBuilder.quadVertices[1].TextureCoordinate.Y = 0 + vUV;
		GeometryBuilder.quadVertices[2].TextureCoordinate.Y = 1 + vUV;
		GeometryBuilder.quadVertices[3].TextureCoordinate.Y = 1 + vUV;
		BlockadeGame.Instance.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, GeometryBuilder.quadVertices, 0, 4, GeometryBuilder.quadIndices, 0, 2);
	}
}
