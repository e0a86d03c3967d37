/*
 * Build fills static tables indexed by two values from 0 to 255 with each pair's product, quotient
 * and remainder, plus a table of each value times 1.40625, rounded. Every table stays null until
 * Build runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

public static class LookupTables
{
    public static ushort[,] Products;
    public static byte[,] Quotients;
    public static byte[,] Remainders;

    public static short[] ScaledValues;

    public static void Build()
    {
        const short SIZE = Byte.MaxValue + 1;

        Products = new ushort[SIZE, SIZE];
        Quotients = new byte[SIZE, SIZE];
        Remainders = new byte[SIZE, SIZE];

        ScaledValues = new short[byte.MaxValue + 1];

        for (short a = 0; a < SIZE; a++)
        {
            for (short b = 0; b < SIZE; b++)
            {
                Products[a, b] = (ushort)(a * b);
                // Any zero operand stores 0, so b = 0 never divides; for example, [7, 2] holds
                // quotient 3 and remainder 1.
                Quotients[a, b] = (byte)((a != 0 && b != 0) ? (a / b) : 0);
                Remainders[a, b] = (byte)((a != 0 && b != 0) ? (a % b) : 0);
            }
        }

        for (int i = 0; i < byte.MaxValue + 1; i++)
        {
            ScaledValues[i] = (short)Math.Round((1.406250f * i));
        }
    }
}
