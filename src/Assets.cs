/*
 * Holds one shared BitmapFontLoader, null until Initialize creates it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


public static class Assets
{
    public static BitmapFontLoader Instance;

    public static void Initialize()
    {
        Instance = new BitmapFontLoader();
    }
}
