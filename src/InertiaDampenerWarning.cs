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
	private AlmeDor.Player player;
	
	//Width of one character
	public float IconWidth = 16f;
	
	//Height of one character
	public float IconHeight = 16f;
	
	public float Opacity = 0f;
	
	public float Scale = 1f;
	
	
	public InertiaDampenerWarning(GuiRenderer.Element element, int x, int y, AlmeDor.Player owner)
	{
		this.Caption = new EncodedText("INERTIAL DAMPENERS OFFLINE");
		
		this.ElementId = element;
		if (this.ElementId != GuiRenderer.Element.None)
		{
			int index = (int)this.ElementId;
			float cellWidth, cellHeight;
	
			//Setx
			this.X = GuiRenderer.AtlasEntries[index].X() + x;
			this.Y = GuiRenderer.AtlasEntries[index].Y() + y;
			
			//in pixels
			cellWidth = (GameAssets.MonospacedFontTexture.Width / 16f);
			// Size of one glyph cell, assuming the font texture is a 16 by 16 grid.
			cellHeight = (GameAssets.MonospacedFontTexture.Height / 16f);
			
			//Calculate the size of the whole text
			this.Width = (int)System.Math.Round((double)(cellWidth * (1f / cellWidth * (IconWidth)))) * Caption.GetLength() + 1;
			this.Height = (int)System.Math.Round((double)(cellHeight * (1f / cellHeight * (IconHeight))));
			
			//Horizonal center the text on the block above
			this.X -= this.Width / 2f;
			
		}//fin
		else
		{
			//cannot be centered :D
			//Onto the game world, exact positioning
			this.X = x;
			this.Y = y;
		}//fin
		
		
		this.Tint = Microsoft.Xna.Framework.Graphics.Color.White;
		
		
		//Set owner
		this.player = owner;
		
	}//fend
	
	
	public override void Update ()
	{
	}//fend
	

	public override void Draw()
	{
		Microsoft.Xna.Framework.Graphics.Color Draw_Color;
		bool braking, show;
		
		if (this.player.InsideEntity == null)
			return;
		
		braking = this.player.Model != null && this.player.Model.GetType() == typeof(Controllers.Navigation.Human) && ((Controllers.Navigation.Human)this.player.Model).Piloting && this.player.Controls.Brake.Pressing;
		// Braking reverses the condition, so the warning shows with dampening on while the human
		// pilot holds brake.
		show = braking ? this.player.InsideEntity.InertiaDampen : !this.player.InsideEntity.InertiaDampen;
		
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
