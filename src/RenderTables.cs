/*
 * Allocates the fixed-size lookup tables that rendering code reads. InitializeTables must run
 * before any of them is used, because the fields start out null.
 */
using Microsoft.Xna.Framework.Graphics;

public static class RenderTables
{
	private static Color[,] colorTable;

	private static int[] slotValues;

	private static byte[] slotWidths;

	private static int[] lookupTable;

	public static void InitializeTables()
	{
		RenderTables.slotValues = new int[16];
		RenderTables.slotWidths = new byte[16];
		RenderTables.lookupTable = new int[256];
		RenderTables.colorTable = new Color[8, 4];
		// Each of the 16 slots starts with value 0 and width 4.
		for (int i = 0; i < 16; i++)
		{
			RenderTables.slotValues[i] = 0;
			RenderTables.slotWidths[i] = 4;
		}
		RenderTables.slotValues[0] = 0;
	}

	public static void Reset()
	{
	}
}
