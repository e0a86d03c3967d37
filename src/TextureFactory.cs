using System.Drawing;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Builds and recolours textures; every texture it makes is created on the device passed to the
/// most recent constructor, so no static method works before one instance exists.
/// </summary>
public sealed class TextureFactory
{
	//Graphics device every new texture is created on
	static GraphicsDevice device;
	
	//Recolors the non-black pixels of a texture in place
	public TextureCallback Tint;
	
	//Clears the alpha channel of a texture in place
	public TextureCallback ClearAlpha;

	
	/// <summary>
	/// The device is kept in a static field, so a second factory replaces it for every factory and
	/// every static helper.
	/// </summary>
	public TextureFactory(GraphicsDevice graphicsDevice)
	{
		//Push it the graphics device
		device = graphicsDevice;
		
		//Make the callbacks
		Tint = new TextureCallback(this.RecolorBlack);
		ClearAlpha = new TextureCallback(ClearAlphaChannel);
	}
	
	//These whole texture processes can be slow for larger
	//textures and high qualities
	//
	//be careful not to reload too many textures at once, or
	//you will notice a performance slow down.
	
	//Basic brightening, scales every color channel by the given factor
	public static Microsoft.Xna.Framework.Graphics.Texture2D
							ScaleBrightness(
							Microsoft.Xna.Framework.Graphics.Texture2D source,
							float factor)
	{
		Microsoft.Xna.Framework.Graphics.Texture2D result;
		
		//Make the texture
		result = new Microsoft.Xna.Framework.Graphics.Texture2D(device,
													source.Width,
													source.Height);
		Microsoft.Xna.Framework.Graphics.Color[] colors = new Microsoft.Xna.Framework.Graphics.Color[source.Width * source.Height];
		
		//Get data
		source.GetData(colors);
		
		
		for (int i = 0; i < colors.Length; i++)
		{
			// Each channel is multiplied by factor and held at 255, e.g. 200 * 1.5 gives 255.
			colors[i].R = (byte)System.Math.Min(255F, colors[i].R * factor);
			colors[i].G = (byte)System.Math.Min(255F, colors[i].G * factor);
			colors[i].B = (byte)System.Math.Min(255F, colors[i].B * factor);
		}//next
		
		result.SetData(colors);
		colors = null;
		return result;
		
	}//fend
	
	//Basic darken, pushes it into "black"
	public static Microsoft.Xna.Framework.Graphics.Texture2D
							SubtractBrightness(
							Microsoft.Xna.Framework.Graphics.Texture2D source,
							byte amount)
	{
		Microsoft.Xna.Framework.Graphics.Texture2D result;
		
		//Make the texture
		result = new Microsoft.Xna.Framework.Graphics.Texture2D(device,
													source.Width,
													source.Height);
		Microsoft.Xna.Framework.Graphics.Color[] colors = new Microsoft.Xna.Framework.Graphics.Color[source.Width * source.Height];
		
		//Get data
		source.GetData(colors);
		
		
		for (int i = 0; i < colors.Length; i++)
		{
			//Darken filter
			colors[i].R = (byte)(System.Math.Max(0, colors[i].R - amount));
			colors[i].G = (byte)(System.Math.Max(0, colors[i].G - amount));
			colors[i].B = (byte)(System.Math.Max(0, colors[i].B - amount));
		}//next
		
		result.SetData(colors);
		colors = null;
		return result;
		
	}//fend
	
	//Full RGB color applied
	public static Microsoft.Xna.Framework.Graphics.Texture2D
							TintColor(
							Microsoft.Xna.Framework.Graphics.Texture2D source,
							byte red, byte green, byte blue)
	{
		Microsoft.Xna.Framework.Graphics.Texture2D result;
		
		//Make the texture
		result = new Microsoft.Xna.Framework.Graphics.Texture2D(device,
													source.Width,
													source.Height);
		Microsoft.Xna.Framework.Graphics.Color[] colors = new Microsoft.Xna.Framework.Graphics.Color[source.Width * source.Height];
		
		//Get data
		source.GetData(colors);
		
		
		for (int i = 0; i < colors.Length; i++)
		{
			//Darken filter
			colors[i].R = (byte)(System.Math.Max(0, (colors[i].R - (255 - red))));
			colors[i].G = (byte)(System.Math.Max(0, (colors[i].G - (255 - green))));
			colors[i].B = (byte)(System.Math.Max(0, (colors[i].B - (255 - blue))));
		}//next
		
		result.SetData(colors);
		colors = null;
		return result;
		
	}//fend
	
	/// <summary>
	/// Reads an image file into a new texture pixel by pixel through GetPixel, which is slow for
	/// large images. A missing or unreadable file throws before any texture is made.
	/// </summary>
	public static Microsoft.Xna.Framework.Graphics.Texture2D
								LoadTexture(string path)
	{
		Bitmap bitmap;
		Microsoft.Xna.Framework.Graphics.Color[] colors;
		Microsoft.Xna.Framework.Graphics.Texture2D result;
		System.Drawing.Color pixel;
		
		
		//Get the bitmap
		bitmap = (Bitmap)Bitmap.FromFile(path);
		
		//Make the new texture
		result = new Microsoft.Xna.Framework.Graphics.Texture2D(device,
													bitmap.Width,
													bitmap.Height);
		colors = new Microsoft.Xna.Framework.Graphics.Color[bitmap.Width * bitmap.Height];
		
		//Do the texture
		for (int x = 0; x < bitmap.Width; x++)
		{
			for (int y = 0; y < bitmap.Height; y++)
			{
				pixel = bitmap.GetPixel(x, y);
				
				// The colour array is row-major, so pixel (x, y) goes to x + y * width although
				// the loops run down columns first.
				colors[x + (y * bitmap.Width)] = new Microsoft.Xna.Framework.Graphics.Color(pixel.R, pixel.G, pixel.B, pixel.A);
			}//next yy
		}//next xx
		
		//Be safe
		bitmap.Dispose();
		
		//Return it
		result.SetData(colors);
		return result;
		
	}//fend
	
	
	//Always returns no texture
	public static Microsoft.Xna.Framework.Graphics.Texture2D
							CreateNullTexture(
							Microsoft.Xna.Framework.Graphics.Texture2D source)
	{
		return null;
	}
	
	
	/// <summary>
	/// Only pixels exactly equal to opaque black are changed; alpha is kept and near-black pixels
	/// stay as they are. The texture is rewritten in place through its own SetData.
	/// </summary>
	public void RecolorBlack (ref Microsoft.Xna.Framework.Graphics.Texture2D texture)
	{
		Microsoft.Xna.Framework.Graphics.Color[] colors = new Microsoft.Xna.Framework.Graphics.Color[texture.Width * texture.Height];
		
		//Get data
		texture.GetData(colors);
		
		for (int i = 0; i < colors.Length; i++)
		{
			//Black pixels become dark blue
			if (colors[i] == Microsoft.Xna.Framework.Graphics.Color.Black)
			{
				colors[i].R = 0;
				colors[i].G = 0;
				colors[i].B = Microsoft.Xna.Framework.Graphics.Color.DarkBlue.B;
			}//fin
		}//next
			
		texture.SetData(colors);
		
	}//fend
	
	
	/// <summary>
	/// Sets alpha to 0 on every pixel in place, leaving colour channels as they are.
	/// </summary>
	public void ClearAlphaChannel (ref Microsoft.Xna.Framework.Graphics.Texture2D texture)
	{
		Microsoft.Xna.Framework.Graphics.Color[] colors = new Microsoft.Xna.Framework.Graphics.Color[texture.Width * texture.Height];
		
		//Get data
		texture.GetData(colors);
		
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i].A = 0;
		}//next
			
		texture.SetData(colors);
		
	}//fend
}
