/*
 * Wraps a texture with a Generation counter that starts at zero.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

public sealed class TextureHolder {
    public Texture2D Texture;
    public uint Generation;

    public TextureHolder(Texture2D texture) {
        Texture = texture;
    }
}
