using System;

/// <summary>
/// Text warning drawn when the player's vehicle has inertial dampening off, or on while braking as
/// a human pilot.
/// </summary>
public sealed class InertiaDampenerWarning : GuiRenderer.GuiElement
{
	//Text that goes on the element
	public EncodedText Caption;
	
	//Second line of text for the element
	public EncodedText Subtitle;
	
	//Player that has this object active -- if
	//this is not right then there are problems!
	private AlmeDor.Player oPlayer;
	
	//Width of one character
	public float IconWidth = 16f;
	
	//Height of one character
	public float IconHeight = 16f;
	
	public float Opacity = 0f;
	
	public float Scale = 1f;
	
	
	public InertiaDampenerWarning(GuiRenderer.Element Elmnt, int X, int Y, AlmeDor.Player Owner)
	{
		this.Caption = new EncodedText("INERTIAL DAMPENERS OFFLINE");
		
		this.ElementId = Elmnt;
		if (this.ElementId != GuiRenderer.Element.None)
		{
			int Ele = (int)this.ElementId;
			float offX, offY;
	
			//Setx
			this.X = GuiRenderer.AtlasEntries[Ele].X() + X;
			this.Y = GuiRenderer.AtlasEntries[Ele].Y() + Y;
			
			//in pixels
			offX = ((float)GameAssets.MonospacedFontTexture.Width / (float)16);
			// Size of one glyph cell, assuming the font texture is a 16 by 16 grid.
			offY = ((float)GameAssets.MonospacedFontTexture.Height / (float)16);
			
			//Calculate the size of the whole text
			this.Width = (int)System.Math.Round((double)(offX * ((float)(1) / offX * (IconWidth)))) * Caption.GetLength() + 1;
			this.Height = (int)System.Math.Round((double)(offY * ((float)(1) / offY * (IconHeight))));
			
			//Horizonal center the text on the block above
			this.X -= this.Width / 2f;
			
		}//fin
		else
		{
			//cannot be centered :D
			//Onto the game world, exact positioning
			this.X = X;
			this.Y = Y;
		}//fin
		
		
		this.Tint = Microsoft.Xna.Framework.Graphics.Color.White;
		
		
		//Set owner
		this.oPlayer = Owner;
		
	}//fend
	
	
	public override void Update ()
	{
	}//fend
	

	public override void Draw()
	{
		Microsoft.Xna.Framework.Graphics.Color Draw_Color;
		bool braking, show;
		
		if (this.oPlayer.InsideEntity == null)
			return;
		
		braking = this.oPlayer.Model != null && this.oPlayer.Model.GetType() == typeof(Controllers.Navigation.Human) && ((Controllers.Navigation.Human)this.oPlayer.Model).Piloting && this.oPlayer.Controls.Brake.Pressing;
		// Braking reverses the condition, so the warning shows with dampening on while the human
		// pilot holds brake.
		show = braking ? this.oPlayer.InsideEntity.InertiaDampen : !this.oPlayer.InsideEntity.InertiaDampen;
		
		//Dont draw
		if (this.Tint.A == (byte)0 || !show)
			return;

		//The texture to use.
		GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);
		
		//auto-color flipflop
		if (!this.IsVisible)
		{
			Draw_Color = this.Tint;
		}//fin
		
		//simple flip 180: this auto flips the color and does it back
		else
		{
			this.IsVisible = false;
			// Each byte channel is taken as 0 to 1 and inverted, alpha included.
			Draw_Color = new Microsoft.Xna.Framework.Graphics.Color(1f - this.Tint.R / 255f, 1f - this.Tint.G / 255f, 1f - this.Tint.B / 255f, 1f - this.Tint.A / 255f);
		}//fin
	
		GuiRenderer.DrawStringLayout(this.X, this.Y, this.Width, this.Height, this.Caption, this.IconWidth, GuiRenderer.HorizontalAlignment.Center, GuiRenderer.FontStyle.Monospaced, Draw_Color);
	}//fend

}
