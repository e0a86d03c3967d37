/*
 * Integer 3D coordinate with value equality on X, Y and Z, through both Equals overloads and the
 * == and != operators.
 */
using System;
using Microsoft.Xna.Framework;

namespace AlmeDor
{
    public struct Int3
    {
        public int X, Y, Z;

        /// <summary>
        /// Fills all three components, so new Int3(5) == new Int3(5, 5, 5).
        /// </summary>
        public Int3(int i) { X = i; Y = i; Z = i; }
        public Int3(int x, int y, int z) { X = x; Y = y; Z = z; }

        public Boolean Equals(Int3 i3)
        {
            return (i3.X == X && i3.Y == Y && i3.Z == Z ? true : false);
        }

        public override bool Equals(object obj)
        {
            // Only a boxed Int3 can match; null or any other type returns false.
            if (obj != null && obj.GetType() == typeof(Int3))
            {
                Int3 i3 = (Int3)obj;
                return (i3.X == X && i3.Y == Y && i3.Z == Z ? true : false);
            }
            else { return false; }
                
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the base struct text, not the coordinates.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        public static bool operator ==(Int3 i3_a, Int3 i3_b)
        {
            return (i3_a.X == i3_b.X && i3_a.Y == i3_b.Y && i3_a.Z == i3_b.Z ? true : false);
        }

        public static bool operator !=(Int3 i3_a, Int3 i3_b)
        {
            return (i3_a.X == i3_b.X && i3_a.Y == i3_b.Y && i3_a.Z == i3_b.Z ? false : true);
        }
    }
}
