/*
 * Converts text between strings and a one-byte-per-character code, and holds one encoded string
 * with the settings used to draw it: color, offsets, spacing, zoom and visibility flags. Both
 * constructors and SetText encode through EncodeChar, one byte per char, so the byte array always
 * has the same length as the source string. The constructors also take a glyph cell size from the
 * monospaced font texture, which MeasureWidth scales by Zoom. DecodeAlternate reads bytes back
 * using the same ranges as EncodeChar, while DecodeChar uses its own ranges and a smaller table.
 * KeyToChar turns XNA keyboard keys into characters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public sealed class EncodedText : IDisplayText
{
    /// <summary>
    /// Stores the given array reference as is, so later writes to the caller's array change this
    /// text too. No encoding or checking happens, and the bytes are taken to already be codes in
    /// EncodeChar's scheme.
    /// </summary>
    public EncodedText(byte[] bytes)
    {
        this.EncodedBytes = bytes;
        this.TextColor = Color.White;
        // Integer division happens before the value becomes a float, so a 256-pixel-high font
        // texture gives 16 and a 250-pixel one gives 15. The font texture must be loaded before
        // any EncodedText is built, since both constructors read its height.
        this.glyphSize = GameAssets.MonospacedFontTexture.Height / 16;
    }

    /// <summary>
    /// Encodes a string one char at a time, so "HI" becomes the two bytes 7 and 8. Characters
    /// EncodeChar has no entry for each become 243. A null string throws at text.Length.
    /// </summary>
    public EncodedText(string text)
    {
        this.EncodedBytes = new byte[text.Length];
        for (int i = 0; i < text.Length; i++)
            this.EncodedBytes[i] = EncodeChar(text[i]);
        this.TextColor = Color.White;
        this.glyphSize = GameAssets.MonospacedFontTexture.Height / 16;
    }

    /// <summary>
    /// Position offsets for drawing, all starting at zero. Spacing has no initializer and so also
    /// starts at zero.
    /// </summary>
    public int OffsetX = 0;
    public int OffsetY = 0;
    public int OffsetZ = 0;
    public int Spacing;
    /// <summary>
    /// A new text starts hidden and disabled, so a caller has to set these flags itself.
    /// </summary>
    public bool IsVisible = false;
    public bool IsEnabled = false;
    public Color TextColor;
    public byte[] EncodedBytes;
    /// <summary>
    /// Replaced in both constructors by the height-derived cell size; the 1 only holds before a
    /// constructor body runs.
    /// </summary>
    private float glyphSize = 1f;
    /// <summary>
    /// Scale applied to the glyph cell in MeasureWidth; 1 leaves the cell at the font's own size.
    /// </summary>
    public float Zoom = 1f;
    /// <summary>
    /// One list shared by every instance, since it is static.
    /// </summary>
    public static List<EncodedText> AllTexts = new List<EncodedText>();
    /// <summary>
    /// Re-encodes in place using the same loop as the string constructor. TextColor, Zoom, offsets
    /// and glyph size are kept, so only the content changes. The old array is dropped rather than
    /// reused, so a reference someone took to the previous EncodedBytes keeps the old text.
    /// </summary>
    public void SetText(string text)
    {
        this.EncodedBytes = null;
        this.EncodedBytes = new byte[text.Length];
        for (int i = 0; i < text.Length; i++)
            this.EncodedBytes[i] = EncodeChar(text[i]);
    }
    /// <summary>
    /// The side of one glyph cell as drawn: the glyph size times Zoom, rounded, so a 16-pixel
    /// glyph at Zoom 1.5 gives 24.
    /// </summary>
    public int MeasureWidth()
    {
        // Math.Round rounds midpoints to the even neighbour by default, so a 5-pixel glyph at Zoom
        // 0.5 gives 2.5 and rounds to 2, while at Zoom 0.7 it gives 3.5 and rounds to 4.
        int i = (int)Math.Round(this.glyphSize * this.Zoom);
        return i;
    }
    /// <summary>
    /// Returns one byte code for any char, never failing. Letters and digits go through arithmetic
    /// ranges, and everything else goes through a table. Chars with no entry fall to 243, so the
    /// method never throws and an unknown character still takes one byte.
    /// </summary>
    public static byte EncodeChar(char character)
    {
        byte num;
        // Capitals fill codes 0 to 25: 'A' is 65 minus 65, giving 0, and 'Z' gives 25.
        if (character >= 'A' && character <= 'Z')
            num = (byte)((int)character - 65);
        else if (character >= 'a' && character <= 'z')
            num = (byte)((int)character - 45);
        else if (character == '0')
            num = 255;
        else if (character >= '1' && character <= '9')
            num = (byte)((int)character + 197);
        else
        {
            // The table groups its codes by kind: accented capitals from 26 to 46, accented
            // lowercase from 78 to 98, punctuation and symbols from 104 to 141, and 242, 244 and
            // 245 for newline, underscore and space.
            switch (character)
            {
                // A newline is kept as its own code, 242, so a line break survives encoding
                // instead of falling to the 243 default.
                case '\n':
                    num = 242;
                    break;
                case ' ':
                    num = 245;
                    break;
                case '!':
                    num = 106;
                    break;
                case '"':
                    num = 113;
                    break;
                case '#':
                    num = 138;
                    break;
                case '$':
                    num = 139;
                    break;
                case '%':
                    num = 127;
                    break;
                case '&':
                    num = 128;
                    break;
                // Apostrophe and backtick share code 112, so DecodeAlternate gives back an
                // apostrophe for both.
                case '\'':
                case '`':
                    num = 112;
                    break;
                case '(':
                    num = 132;
                    break;
                case ')':
                    num = 133;
                    break;
                case '*':
                    num = 124;
                    break;
                case '+':
                    num = 121;
                    break;
                case ',':
                    num = 105;
                    break;
                case '-':
                    num = 122;
                    break;
                case '.':
                    num = 104;
                    break;
                case '/':
                    num = 130;
                    break;
                case ':':
                    num = 110;
                    break;
                case ';':
                    num = 111;
                    break;
                case '<':
                    num = 119;
                    break;
                case '=':
                    num = 114;
                    break;
                case '>':
                    num = 117;
                    break;
                case '?':
                    num = 107;
                    break;
                case '@':
                    num = 140;
                    break;
                case '[':
                    num = 136;
                    break;
                case '\\':
                    num = 131;
                    break;
                case ']':
                    num = 137;
                    break;
                case '^':
                    num = 125;
                    break;
                case '_':
                    num = 244;
                    break;
                case '{':
                    num = 134;
                    break;
                case '|':
                    num = 129;
                    break;
                case '}':
                    num = 135;
                    break;
                case '~':
                    num = 141;
                    break;
                case '±':
                    num = 123;
                    break;
                case '¿':
                    num = 108;
                    break;
                // The soft hyphen character, U+00AD, gets a code of its own, 109, apart from the
                // minus sign at 122.
                case '\u00AD':
                    num = 109;
                    break;
                case 'À':
                    num = 31;
                    break;
                case 'Á':
                    num = 26;
                    break;
                case 'Â':
                    num = 34;
                    break;
                case 'Ä':
                    num = 39;
                    break;
                case 'Ç':
                    num = 44;
                    break;
                case 'È':
                    num = 32;
                    break;
                case 'É':
                    num = 27;
                    break;
                case 'Ê':
                    num = 35;
                    break;
                case 'Ë':
                    num = 40;
                    break;
                case 'Í':
                    num = 28;
                    break;
                case 'Î':
                    num = 36;
                    break;
                case 'Ï':
                    num = 41;
                    break;
                case 'Ñ':
                    num = 45;
                    break;
                case 'Ó':
                    num = 29;
                    break;
                case 'Ô':
                    num = 37;
                    break;
                case 'Ù':
                    num = 33;
                    break;
                case 'Ú':
                    num = 30;
                    break;
                case 'Û':
                    num = 38;
                    break;
                case 'Ü':
                    num = 42;
                    break;
                // The lowercase sharp s is at 98 with the other accented lowercase letters, while
                // the capital form is at 46 with the accented capitals.
                case 'ß':
                    num = 98;
                    break;
                case 'à':
                    num = 83;
                    break;
                case 'á':
                    num = 78;
                    break;
                case 'â':
                    num = 86;
                    break;
                case 'ä':
                    num = 91;
                    break;
                case 'ç':
                    num = 96;
                    break;
                case 'è':
                    num = 84;
                    break;
                case 'é':
                    num = 79;
                    break;
                case 'ê':
                    num = 87;
                    break;
                case 'ë':
                    num = 92;
                    break;
                case 'í':
                    num = 80;
                    break;
                case 'î':
                    num = 88;
                    break;
                case 'ï':
                    num = 93;
                    break;
                case 'ñ':
                    num = 97;
                    break;
                case 'ó':
                    num = 81;
                    break;
                case 'ô':
                    num = 89;
                    break;
                case 'ù':
                    num = 85;
                    break;
                case 'ú':
                    num = 82;
                    break;
                case 'û':
                    num = 90;
                    break;
                case 'ü':
                    num = 94;
                    break;
                case 'ÿ':
                    num = 95;
                    break;
                case 'Ÿ':
                    num = 43;
                    break;
                case 'ẞ':
                    num = 46;
                    break;
                // The math symbols √, ≠, ≈, ≥, ≤ and ± sit among the punctuation codes between 115
                // and 126.
                case '√':
                    num = 126;
                    break;
                case '≠':
                    num = 115;
                    break;
                case '≈':
                    num = 116;
                    break;
                case '≥':
                    num = 118;
                    break;
                case '≤':
                    num = 120;
                    break;
                // Any char not matched above, such as a tab or 'Ø', encodes as 243, a code neither
                // decoder has an entry for, so it comes back as 'A'.
                default:
                    num = 243;
                    break;
            }
        }
        return num;
    }
    /// <summary>
    /// Maps a byte code to a char using ranges that differ from EncodeChar for lowercase: 26 to 51
    /// become 'a' to 'z' here. Its punctuation table is also smaller and uses other codes, so 104
    /// becomes ',' here but '.' in DecodeAlternate.
    /// </summary>
    public static char DecodeChar(byte value)
    {
        char number;
        if (value >= 0 && value <= 25)
            number = (char)((int)value + 65);
        else if (value >= 26 && value <= 51)
            number = (char)((int)value + 71);
        else if (value == 255)
            number = '0';
        else if (value >= 246 && value <= 254)
            number = (char)((int)value - 197);
        else
        {
            switch ((int)value)
            {
                case 103:
                    number = '.';
                    break;
                case 104:
                    number = ',';
                    break;
                case 105:
                    number = '!';
                    break;
                case 106:
                    number = '?';
                    break;
                case 108:
                    number = '-';
                    break;
                case 109:
                    number = ':';
                    break;
                case 111:
                    number = '\'';
                    break;
                case 113:
                    number = '=';
                    break;
                case 120:
                    number = '+';
                    break;
                case 129:
                    number = '/';
                    break;
                case 130:
                    number = '\\';
                    break;
                case 131:
                    number = '(';
                    break;
                case 132:
                    number = ')';
                    break;
                case 139:
                    number = '@';
                    break;
                case 242:
                    number = '\n';
                    break;
                case 245:
                    number = ' ';
                    break;
                // Every code this method does not list, including all accented codes and 243,
                // decodes as 'A'.
                default:
                    number = 'A';
                    break;
            }
        }
        return number;
    }
    /// <summary>
    /// Reverses EncodeChar: its ranges are the same, and its table lists the codes EncodeChar
    /// produces. A character survives a round trip through both methods except where two characters
    /// share one code, as with the backtick, or where EncodeChar fell back to 243.
    /// </summary>
    public static char DecodeAlternate(byte value)
    {
        char number;
        if (value >= 0 && value <= 25)
            number = (char)((int)value + 65);
        else if (value >= 52 && value <= 77)
            number = (char)((int)value + 45);
        else if (value == 255)
            number = '0';
        else if (value >= 246 && value <= 254)
            number = (char)((int)value - 197);
        else
        {
            switch ((int)value)
            {
                case 26:
                    number = 'Á';
                    break;
                case 27:
                    number = 'É';
                    break;
                case 28:
                    number = 'Í';
                    break;
                case 29:
                    number = 'Ó';
                    break;
                case 30:
                    number = 'Ú';
                    break;
                case 31:
                    number = 'À';
                    break;
                case 32:
                    number = 'È';
                    break;
                case 33:
                    number = 'Ù';
                    break;
                case 34:
                    number = 'Â';
                    break;
                case 35:
                    number = 'Ê';
                    break;
                case 36:
                    number = 'Î';
                    break;
                case 37:
                    number = 'Ô';
                    break;
                case 38:
                    number = 'Û';
                    break;
                case 39:
                    number = 'Ä';
                    break;
                case 40:
                    number = 'Ë';
                    break;
                case 41:
                    number = 'Ï';
                    break;
                case 42:
                    number = 'Ü';
                    break;
                case 43:
                    number = 'Ÿ';
                    break;
                case 44:
                    number = 'Ç';
                    break;
                case 45:
                    number = 'Ñ';
                    break;
                case 46:
                    number = 'ẞ';
                    break;
                // The accented lowercase codes, 78 to 98, are laid out in the same order as the
                // capitals at 26 to 46, with 'ß' as the last one.
                case 78:
                    number = 'á';
                    break;
                case 79:
                    number = 'é';
                    break;
                case 80:
                    number = 'í';
                    break;
                case 81:
                    number = 'ó';
                    break;
                case 82:
                    number = 'ú';
                    break;
                case 83:
                    number = 'à';
                    break;
                case 84:
                    number = 'è';
                    break;
                case 85:
                    number = 'ù';
                    break;
                case 86:
                    number = 'â';
                    break;
                case 87:
                    number = 'ê';
                    break;
                case 88:
                    number = 'î';
                    break;
                case 89:
                    number = 'ô';
                    break;
                case 90:
                    number = 'û';
                    break;
                case 91:
                    number = 'ä';
                    break;
                case 92:
                    number = 'ë';
                    break;
                case 93:
                    number = 'ï';
                    break;
                case 94:
                    number = 'ü';
                    break;
                case 95:
                    number = 'ÿ';
                    break;
                case 96:
                    number = 'ç';
                    break;
                case 97:
                    number = 'ñ';
                    break;
                case 98:
                    number = 'ß';
                    break;
                case 104:
                    number = '.';
                    break;
                case 105:
                    number = ',';
                    break;
                case 106:
                    number = '!';
                    break;
                case 107:
                    number = '?';
                    break;
                case 108:
                    number = '¿';
                    break;
                case 109:
                    number = '\u00AD';
                    break;
                case 110:
                    number = ':';
                    break;
                case 111:
                    number = ';';
                    break;
                case 112:
                    number = '\'';
                    break;
                case 113:
                    number = '"';
                    break;
                case 114:
                    number = '=';
                    break;
                case 115:
                    number = '≠';
                    break;
                case 116:
                    number = '≈';
                    break;
                case 117:
                    number = '>';
                    break;
                case 118:
                    number = '≥';
                    break;
                case 119:
                    number = '<';
                    break;
                case 120:
                    number = '≤';
                    break;
                case 121:
                    number = '+';
                    break;
                case 122:
                    number = '-';
                    break;
                case 123:
                    number = '±';
                    break;
                case 124:
                    number = '*';
                    break;
                case 125:
                    number = '^';
                    break;
                case 126:
                    number = '√';
                    break;
                case 127:
                    number = '%';
                    break;
                case 128:
                    number = '&';
                    break;
                case 129:
                    number = '|';
                    break;
                case 130:
                    number = '/';
                    break;
                case 131:
                    number = '\\';
                    break;
                case 132:
                    number = '(';
                    break;
                case 133:
                    number = ')';
                    break;
                case 134:
                    number = '{';
                    break;
                case 135:
                    number = '}';
                    break;
                case 136:
                    number = '[';
                    break;
                case 137:
                    number = ']';
                    break;
                case 138:
                    number = '#';
                    break;
                case 139:
                    number = '$';
                    break;
                case 140:
                    number = '@';
                    break;
                case 141:
                    number = '~';
                    break;
                case 242:
                    number = '\n';
                    break;
                case 244:
                    number = '_';
                    break;
                case 245:
                    number = ' ';
                    break;
                // This catches 243, EncodeChar's fallback, and the unused gaps 47 to 51, 99 to 103
                // and 142 to 241, so an unknown character encoded and decoded comes back as 'A'.
                default:
                    number = 'A';
                    break;
            }
        }
        return number;
    }
    /// <summary>
    /// Backspace, Enter and Tab become control chars 1, 2 and 3, and the listed OEM and keypad keys
    /// become the unshifted symbol they carry. Any other key is cast straight from its enum value.
    /// </summary>
    public static char KeyToChar(Microsoft.Xna.Framework.Input.Keys key)
    {
        char chr;
        switch (key)
        {
            case Keys.Back:
                chr = (char)1;
                break;
            case Keys.Tab:
                chr = (char)3;
                break;
            case Keys.Enter:
                chr = (char)2;
                break;
            case Keys.Space:
                chr = ' ';
                break;
            case Keys.OemPeriod:
                chr = '.';
                break;
            case Keys.OemComma:
                chr = ',';
                break;
            // The keypad minus and the main-row minus both give '-', while the keypad plus gives
            // '+' and the main-row plus key gives '='.
            case Keys.Subtract:
            case Keys.OemMinus:
                chr = '-';
                break;
            case Keys.Add:
                chr = '+';
                break;
            case Keys.OemPlus:
                chr = '=';
                break;
            case Keys.OemOpenBrackets:
                chr = '[';
                break;
            case Keys.OemCloseBrackets:
                chr = ']';
                break;
            case Keys.OemSemicolon:
                chr = ';';
                break;
            case Keys.OemQuotes:
                chr = '\'';
                break;
            case Keys.OemPipe:
            case Keys.OemBackslash:
                chr = '\\';
                break;
            case Keys.Divide:
            case Keys.OemQuestion:
                chr = '/';
                break;
            case Keys.OemTilde:
                chr = '`';
                break;
            default:
                // XNA Keys values for A to Z and D0 to D9 equal their ASCII codes, so letter keys
                // come out as capitals and top-row digit keys as digits. Other unlisted keys come
                // out as whatever char their numeric value is.
                chr = (char)key;
                break;
        }
        return chr;
    }
    /// <summary>
    /// Reads the raw byte with no bounds check of its own. An index outside 0 to GetLength() minus
    /// 1 throws IndexOutOfRangeException from the array access.
    /// </summary>
    public byte GetValueAt(int index)
    {
        return this.EncodedBytes[index];
    }
    /// <summary>
    /// Counts bytes, which equals the number of chars in the string that was encoded, since
    /// encoding is one byte per char.
    /// </summary>
    public int GetLength()
    {
        return this.EncodedBytes.Length;
    }

}
