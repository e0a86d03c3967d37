/*
 * Loads the glyph tables of a bitmap font from an XML file and pairs them with the bold font
 * texture. Each Letter element under the root Font element fills one of 256 slots with its bounds
 * as (left, top, right, bottom), its baseline and its kerning pairs. If the file is missing, every
 * bounds and baseline entry stays zero and every kerning list stays null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;

public sealed class BitmapFontLoader : BitmapFont
{
	public BitmapFontLoader()
	{
		this.Texture = GameAssets.BoldFontTexture;
		this.GlyphBounds = new Vector4[256];
		this.Baselines = new float[256];
		this.Kerning = new List<KerningPair>[256];
		string path = BlockadeGame.CurrentDirectory + "\\Content\\Fonts\\BRFont.xml";
		// These values carry over from one letter to the next, so a Letter without X, Y, Width or
		// Height reuses the previous letter's value.
		int index = -1;
		float left = 0f;
		float top = 0f;
		float right = 0f;
		float bottom = 0f;
		if (File.Exists(path))
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(path);
			foreach (XmlNode fontNode in xmlDocument.SelectNodes("Font"))
			{
				foreach (XmlNode letterNode in fontNode.ChildNodes)
				{
					if (letterNode.Name == "Letter")
					{
						// An Index outside 0 to 255 throws when the arrays are indexed, and a
						// non-numeric Index throws a format error.
						index = Convert.ToInt32(letterNode.Attributes.GetNamedItem("Index").InnerText);
						foreach (XmlNode propertyNode in letterNode.ChildNodes)
						{
							if (propertyNode.Name == "X")
							{
								left = Convert.ToInt32(propertyNode.InnerText);
							}
							if (propertyNode.Name == "Y")
							{
								top = Convert.ToInt32(propertyNode.InnerText);
							}
							if (propertyNode.Name == "Width")
							{
								right = this.GlyphBounds[index].X + Convert.ToInt32(propertyNode.InnerText);
							}
							if (propertyNode.Name == "Height")
							{
								bottom = this.GlyphBounds[index].Y + Convert.ToInt32(propertyNode.InnerText);
							}
							if (propertyNode.Name == "Baseline")
							{
								this.Baselines[index] = Convert.ToInt32(propertyNode.InnerText);
							}
							if (propertyNode.Name == "Kerning")
							{
								// Each list is created only when its letter has a Kerning entry,
								// so letters without kerning keep a null list.
								if (this.Kerning[index] == null)
								{
									this.Kerning[index] = new List<KerningPair>();
								}
								byte letter = Convert.ToByte(propertyNode.Attributes.GetNamedItem("Index").InnerText);
								int kern = Convert.ToInt32(propertyNode.Attributes.GetNamedItem("Adjustment").InnerText);
								this.Kerning[index].Add(new KerningPair(letter, kern));
							}
						}
						this.GlyphBounds[index] = new Vector4(left, top, right, bottom);
					}
				}
			}
		}
	}
}
