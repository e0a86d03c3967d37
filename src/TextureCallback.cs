/*
 * Declares a callback that takes a texture by reference, so it can replace the caller's variable.
 */
using Microsoft.Xna.Framework.Graphics;

public delegate void TextureCallback(ref Texture2D texture);
