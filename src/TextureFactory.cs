using System.Drawing;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Builds and recolours textures; every texture it makes is created on the device passed to the
/// most recent constructor, so no static method works before one instance exists.
/// </summary>
public sealed class TextureFactory
{
	//Graphics device every new texture is created on
	static GraphicsDevice __gd;
	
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
		__gd = graphicsDevice;
		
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
							Microsoft.Xna.Framework.Graphics.Texture2D Master,
							float pct)
	{
		Microsoft.Xna.Framework.Graphics.Texture2D r;
		
		//Make the texture
		r = new Microsoft.Xna.Framework.Graphics.Texture2D(__gd,
													Master.Width,
													Master.Height);
		Microsoft.Xna.Framework.Graphics.Color[] cs = new Microsoft.Xna.Framework.Graphics.Color[Master.Width * Master.Height];
		
		//Get data
		Master.GetData(cs);
		
		
		for (int i = 0; i < cs.Length; i++)
		{
			// Each channel is multiplied by pct and held at 255, e.g. 200 * 1.5 gives 255.
			cs[i].R = (byte)System.Math.Min(255F, (float)cs[i].R / 1F * pct);
			cs[i].G = (byte)System.Math.Min(255F, (float)cs[i].G / 1F * pct);
			cs[i].B = (byte)System.Math.Min(255F, (float)cs[i].B / 1F * pct);
		}//next
		
		r.SetData(cs);
		cs = null;
		return r;
		
	}//fend
	
	//Basic darken, pushes it into "black"
	public static Microsoft.Xna.Framework.Graphics.Texture2D
							SubtractBrightness(
							Microsoft.Xna.Framework.Graphics.Texture2D Master,
							byte pct)
	{
		Microsoft.Xna.Framework.Graphics.Texture2D r;
		
		//Make the texture
		r = new Microsoft.Xna.Framework.Graphics.Texture2D(__gd,
													Master.Width,
													Master.Height);
		Microsoft.Xna.Framework.Graphics.Color[] cs = new Microsoft.Xna.Framework.Graphics.Color[Master.Width * Master.Height];
		
		//Get data
		Master.GetData(cs);
		
		
		for (int i = 0; i < cs.Length; i++)
		{
			//Darken filter
			cs[i].R = (byte)(System.Math.Max(0, cs[i].R - pct));
			cs[i].G = (byte)(System.Math.Max(0, cs[i].G - pct));
			cs[i].B = (byte)(System.Math.Max(0, cs[i].B - pct));
		}//next
		
		r.SetData(cs);
		cs = null;
		return r;
		
	}//fend
	
	//Full RGB color applied
	public static Microsoft.Xna.Framework.Graphics.Texture2D
							TintColor(
							Microsoft.Xna.Framework.Graphics.Texture2D Master,
							byte revR, byte revG, byte revB)
	{
		Microsoft.Xna.Framework.Graphics.Texture2D r;
		
		//Make the texture
		r = new Microsoft.Xna.Framework.Graphics.Texture2D(__gd,
													Master.Width,
													Master.Height);
		Microsoft.Xna.Framework.Graphics.Color[] cs = new Microsoft.Xna.Framework.Graphics.Color[Master.Width * Master.Height];
		
		//Get data
		Master.GetData(cs);
		
		
		for (int i = 0; i < cs.Length; i++)
		{
			//Darken filter
			cs[i].R = (byte)(System.Math.Max(0, (cs[i].R - (255 - revR))));
			cs[i].G = (byte)(System.Math.Max(0, (cs[i].G - (255 - revG))));
			cs[i].B = (byte)(System.Math.Max(0, (cs[i].B - (255 - revB))));
		}//next
		
		r.SetData(cs);
		cs = null;
		return r;
		
	}//fend
	
	/// <summary>
	/// Reads an image file into a new texture pixel by pixel through GetPixel, which is slow for
	/// large images. A missing or unreadable file throws before any texture is made.
	/// </summary>
	public static Microsoft.Xna.Framework.Graphics.Texture2D
								LoadTexture(string url)
	{
		Bitmap work_bmp;
		Microsoft.Xna.Framework.Graphics.Color[] Texture_Colors;
		Microsoft.Xna.Framework.Graphics.Texture2D r;
		System.Drawing.Color temp_c;
		
		
		//Get the bitmap
		work_bmp = (Bitmap)Bitmap.FromFile(url);
		
		//Make the new texture
		r = new Microsoft.Xna.Framework.Graphics.Texture2D(__gd,
													work_bmp.Width,
													work_bmp.Height);
		Texture_Colors = new Microsoft.Xna.Framework.Graphics.Color[work_bmp.Width * work_bmp.Height];
		
		//Do the texture
		for (int xx = 0; xx < work_bmp.Width; xx++)
		{
			for (int yy = 0; yy < work_bmp.Height; yy++)
			{
				temp_c = work_bmp.GetPixel(xx, yy);
				
				// The colour array is row-major, so pixel (x, y) goes to x + y * width although
				// the loops run down columns first.
				Texture_Colors[xx + (yy * work_bmp.Width)] = new Microsoft.Xna.Framework.Graphics.Color(temp_c.R, temp_c.G, temp_c.B, temp_c.A);
			}//next yy
		}//next xx
		
		//Be safe
		work_bmp.Dispose();
		
		//Return it
		r.SetData(Texture_Colors);
		return r;
		
	}//fend
	
	
	//Always returns no texture
	public static Microsoft.Xna.Framework.Graphics.Texture2D
							CreateNullTexture(
							Microsoft.Xna.Framework.Graphics.Texture2D Master)
	{
		return null;
	}
	
	
	/// <summary>
	/// Only pixels exactly equal to opaque black are changed; alpha is kept and near-black pixels
	/// stay as they are. The texture is rewritten in place through its own SetData.
	/// </summary>
	public void RecolorBlack (ref Microsoft.Xna.Framework.Graphics.Texture2D Base)
	{
		Microsoft.Xna.Framework.Graphics.Color[] cs = new Microsoft.Xna.Framework.Graphics.Color[Base.Width * Base.Height];
		
		//Get data
		Base.GetData(cs);
		
		for (int i = 0; i < cs.Length; i++)
		{
			//Black pixels become dark blue
			if (cs[i] == Microsoft.Xna.Framework.Graphics.Color.Black)
			{
				cs[i].R = (byte)0;
				cs[i].G = (byte)0;
				cs[i].B = Microsoft.Xna.Framework.Graphics.Color.DarkBlue.B;
			}//fin
		}//next
			
		Base.SetData(cs);
		
	}//fend
	
	
	/// <summary>
	/// Sets alpha to 0 on every pixel in place, leaving colour channels as they are.
	/// </summary>
	public void ClearAlphaChannel (ref Microsoft.Xna.Framework.Graphics.Texture2D Base)
	{
		Microsoft.Xna.Framework.Graphics.Color[] cs = new Microsoft.Xna.Framework.Graphics.Color[Base.Width * Base.Height];
		
		//Get data
		Base.GetData(cs);
		
		for (int i = 0; i < cs.Length; i++)
		{
			cs[i].A = (byte)0;
		}//next
			
		Base.SetData(cs);
		
	}//fend
}
