/*
 * A GUI element that shows the mass of the entity the player is inside as a title line and a value
 * line. The constructor places it and reads the first mass; Update rebuilds the value text only
 * when the mass changes; Draw shows nothing while the player is in no entity or the tint is fully
 * transparent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Windows.Forms;
using AlmeDor;

public sealed class ScorePanel : GuiRenderer.GuiElement
{
    public double lastMass = 0;
    public EncodedText MassValue;
    public EncodedText MassTitle;
    private AlmeDor.Player player;

    public float LabelScale = 16, 
                 GridSize   = 16,
                 Offset     = 0,
                 Opacity    = 1;

    public ScorePanel(GuiRenderer.Element elementId, int startX, int startY, AlmeDor.Player player)
    {
        ElementId = elementId;

        // With an element id the position is the atlas entry offset by startX and startY; with
        // None it is startX and startY alone, and Width and Height are not set here.
        if (ElementId != GuiRenderer.Element.None)
        {
            int index = (int)ElementId;
            
            X = GuiRenderer.AtlasEntries[index].X() + startX;
            Y = GuiRenderer.AtlasEntries[index].Y() + startY;
            float cellWidth = GameAssets.MonospacedFontTexture.Width / 16f;
            float cellHeight = GameAssets.MonospacedFontTexture.Height / 16f;

            Width = 400;
            // cellHeight cancels out, so Height equals GridSize: a 256-pixel-high font texture
            // gives 16 * (1/16 * 16) = 16.
            Height = (int)Math.Round(cellHeight * (1 / cellHeight * GridSize));
        }
        else
        {
            X = startX;
            Y = startY;
        }

        MassTitle = new EncodedText("ENTITY MASS:");

        Tint = Microsoft.Xna.Framework.Graphics.Color.White;

        this.player = player;

        if (this.player.InsideEntity != null)
        {
            lastMass = this.player.InsideEntity.Mass_CYU;
            MassValue = new EncodedText(this.player.InsideEntity.Mass_CYU.ToString());
        }
        else
        {
            MassValue = new EncodedText("");
        }
    }

    public override void Update()
    {
        if (player.InsideEntity == null) return;

        // Comparing with lastMass keeps the text from being rebuilt every frame.
        if (lastMass != player.InsideEntity.Mass_CYU)
        {
            lastMass = player.InsideEntity.Mass_CYU;
            MassValue.SetText(player.InsideEntity.Mass_CYU.ToString());
        }
    }

    public override void Draw()
    {
        if (Tint.A == 0 || player.InsideEntity == null) return;

        GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.MonospacedFontTexture);

        Microsoft.Xna.Framework.Graphics.Color spriteColor;

        // A set IsVisible draws one frame in inverted colours and is then cleared. Alpha is
        // inverted too, so opaque white becomes fully transparent black.
        if (!IsVisible)
        {
            spriteColor = Tint;
        }
        else
        {
            IsVisible = false;
            spriteColor = new Microsoft.Xna.Framework.Graphics.Color(1f - Tint.R / 255f, 1f - Tint.G / 255f, 1f - Tint.B / 255f, 1f - Tint.A / 255f);
        }

        GuiRenderer.DrawString(X, Y   , Width, Height, MassTitle, LabelScale, spriteColor);
        GuiRenderer.DrawString(X, Y+20, Width, Height, MassValue, LabelScale, spriteColor);
    }
}
