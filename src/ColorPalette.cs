/*
 * Fixed-size byte groups read by index through IDisplayText: four colour bytes, sixteen slots and
 * eight cells. The + operator of ByteRow8 joins two rows into one sixteen-slot value, treating
 * byte 243 as the end of each row and filling every slot after the joined content with 243.
 */
using Microsoft.Xna.Framework.Graphics;
using System.Windows.Forms;
using AlmeDor.Cursors;

public struct NineSliceFrame : IDisplayText
{
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Alpha;

    public NineSliceFrame(byte r, byte g, byte b, byte a)
    {
        Red = r;
        Green = g;
        Blue = b;
        Alpha = a;
    }

    /// <summary>
    /// The four bytes in order: Red, Green, Blue, Alpha.
    /// </summary>
    public byte GetValueAt(int i)
    {
        // Any index outside 0 to 3 throws IndexOutOfRangeException; GetLength gives 4 to bound
        // loops.
        switch (i)
        {
            case 0: return Red;
            case 1: return Green;
            case 2: return Blue;
            case 3: return Alpha;
            default: throw new System.IndexOutOfRangeException();
        }
    }

    public int GetLength()
    {
        return 4;
    }
}

public partial struct ByteVector16 : IDisplayText
{
    public byte Slot0;
    public byte Slot1;
    public byte Slot2;
    public byte Slot3;
    public byte Slot4;
    public byte Slot5;
    public byte Slot6;
    public byte Slot7;
    public byte Slot8;
    public byte Slot9;
    public byte Slot10;
    public byte Slot11;
    public byte Slot12;
    public byte Slot13;
    public byte Slot14;
    public byte Slot15;

    /// <summary>
    /// Fills all sixteen slots with the one byte given.
    /// </summary>
    public ByteVector16(byte color)
    {
        Slot0 = color;
        Slot1 = color;
        Slot2 = color;
        Slot3 = color;
        Slot4 = color;
        Slot5 = color;
        Slot6 = color;
        Slot7 = color;
        Slot8 = color;
        Slot9 = color;
        Slot10 = color;
        Slot11 = color;
        Slot12 = color;
        Slot13 = color;
        Slot14 = color;
        Slot15 = color;
    }
    
    /// <summary>
    /// Every slot holds the end byte 243. Not readonly, so calling SetColor on ByteVector16.Blank
    /// itself changes the value all later readers see.
    /// </summary>
    public static ByteVector16 Blank = new ByteVector16(243);

    public byte GetValueAt(int i)
    {
        switch (i)
        {
            case 0: return Slot0;
            case 1: return Slot1;
            case 2: return Slot2;
            case 3: return Slot3;
            case 4: return Slot4;
            case 5: return Slot5;
            case 6: return Slot6;
            case 7: return Slot7;
            case 8: return Slot8;
            case 9: return Slot9;
            case 10: return Slot10;
            case 11: return Slot11;
            case 12: return Slot12;
            case 13: return Slot13;
            case 14: return Slot14;
            case 15: return Slot15;
            default: throw new System.IndexOutOfRangeException();
        }
    }

    public int GetLength()
    {
        return 16;
    }

    /// <summary>
    /// The index is a byte, so it cannot be negative; 16 or above throws. As a struct method it
    /// changes only the variable it is called on, not copies of it.
    /// </summary>
    public void SetColor(byte i, byte value)
    {
        switch (i)
        {
            case 0: Slot0 = value; break;
            case 1: Slot1 = value; break;
            case 2: Slot2 = value; break;
            case 3: Slot3 = value; break;
            case 4: Slot4 = value; break;
            case 5: Slot5 = value; break;
            case 6: Slot6 = value; break;
            case 7: Slot7 = value; break;
            case 8: Slot8 = value; break;
            case 9: Slot9 = value; break;
            case 10: Slot10 = value; break;
            case 11: Slot11 = value; break;
            case 12: Slot12 = value; break;
            case 13: Slot13 = value; break;
            case 14: Slot14 = value; break;
            case 15: Slot15 = value; break;
            default: throw new System.IndexOutOfRangeException();
        }
    }
}

public partial struct ByteRow8
{
    public byte Cell0;
    public byte Cell1;
    public byte Cell2;
    public byte Cell3;
    public byte Cell4;
    public byte Cell5;
    public byte Cell6;
    public byte Cell7;

    /// <summary>
    /// Bytes above 7 throw IndexOutOfRangeException.
    /// </summary>
    public byte GetColor(byte i)
    {
        switch (i)
        {
            case 0: return Cell0;
            case 1: return Cell1;
            case 2: return Cell2;
            case 3: return Cell3;
            case 4: return Cell4;
            case 5: return Cell5;
            case 6: return Cell6;
            case 7: return Cell7;
            default: throw new System.IndexOutOfRangeException();
        }
    }

    /// <summary>
    /// Copies c0 up to its first 243, then c1 from its first cell up to its own 243, then fills
    /// with 243. Example: c0 = {1, 2, 243} and c1 = {5, 6, 243} give {1, 2, 5, 6, 243, 243, ...}.
    /// Rows without 243 are joined whole, c0 into slots 0 to 7 and c1 into 8 to 15.
    /// </summary>
    public static ByteVector16 operator +(ByteRow8 c0, ByteRow8 c1)
    {
        ByteVector16 c = default(ByteVector16);
        // i is the output slot; cell walks the input, 0 to 7 in c0, 8 to 15 in c1, and 16 or more
        // past the end.
        byte i = 0;
        byte cell = 0;
        byte m;
        ByteVector16 v;

        do
        {
            if (cell < 16)
            {
                if (cell < 8)
                {
                    m = c0.GetColor(cell);

                    // At c0's end byte, c1's first cell goes into this slot and cell jumps to 8,
                    // so after the increment below the next read is c1's cell 1.
                    if (m == 243)
                    {
                        cell = 8;
                        c.SetColor(i, c1.GetColor(0));
                    }
                    else
                    {
                        c.SetColor(i, m);
                    }
                }
                else
                {
                    m = c1.GetColor((byte)(cell - 8));

                    // At c1's end byte the slot gets 243 and cell becomes 15, so the increment
                    // makes it 16 and every remaining slot takes the else branch below.
                    if (m == 243)
                    {
                        cell = 15;
                        c.SetColor(i, (byte)243);
                    }
                    else
                    {
                        c.SetColor(i, m);
                    }
                }
            }
            else
            {
                c.SetColor(i, (byte)243);
            }

            i++;
            cell++;

        } while (i < 16);

        v = c;

        return v;
    }
}
