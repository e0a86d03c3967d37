/*
 * Holds a three-component double-precision vector with component-wise arithmetic, exact equality
 * and Euclidean distance. Equals and the == and != operators all compare each component with ==,
 * so they agree. Operators build and return new values instead of changing their operands.
 */
using System;

namespace AlmeDor
{
	public struct DVector3
	{
		public double X;
		public double Y;
		public double Z;
		
		/// <summary>
		/// Fills all three components with the same value, e.g. new DVector3(2) gives (2,2,2).
		/// </summary>
		public DVector3(double d)
		{
			X = d; Y = d; Z = d;
		}
		
		public DVector3(double x, double y, double z)
		{
			X = x; Y = y; Z = z;
		}
		
		public bool Equals(DVector3 v3)
		{
			// Exact comparison with no tolerance, so a NaN component makes a vector unequal even
			// to itself.
			bool equal = v3.X == X && v3.Y == Y && v3.Z == Z;
			return equal;
		}

		public override bool Equals(Object obj)
		{
			bool equal;
			
			// Only a boxed DVector3 can match; null or any other type yields false.
			if (obj == null || obj.GetType() != typeof(DVector3))
			{
				equal = false;
			}
			else
			{
				DVector3 v3 = (DVector3)obj;
				equal = v3.X == X && v3.Y == Y && v3.Z == Z;
			}
			
			return equal;
		}
		
		public override int GetHashCode()
		{
			// Defers to the default ValueType hash.
			int hash = base.GetHashCode();
			return hash;
		}
		
		public override string ToString()
		{
			// ValueType.ToString yields the type name, not the component values.
			string text = base.ToString();
			return text;
		}
		
		public static DVector3 operator +(DVector3 v3_a, DVector3 v3_b) 
		{
			DVector3 v3_c;
			v3_c.X = v3_a.X + v3_b.X;
			v3_c.Y = v3_a.Y + v3_b.Y;
			v3_c.Z = v3_a.Z + v3_b.Z;
			return v3_c;
		} 
		
		public static DVector3 operator -(DVector3 v3_a, DVector3 v3_b) 
		{
			DVector3 v3_c;
			v3_c.X = v3_a.X - v3_b.X;
			v3_c.Y = v3_a.Y - v3_b.Y;
			v3_c.Z = v3_a.Z - v3_b.Z;
			return v3_c;
		} 
		
		/// <summary>
		/// Component-wise product, not a dot or cross product: (1,2,3)*(2,2,2) gives (2,4,6).
		/// </summary>
		public static DVector3 operator *(DVector3 v3_a, DVector3 v3_b) 
		{
			DVector3 v3_c;
			v3_c.X = v3_a.X * v3_b.X;
			v3_c.Y = v3_a.Y * v3_b.Y;
			v3_c.Z = v3_a.Z * v3_b.Z;
			return v3_c;
		} 
		
		/// <summary>
		/// Component-wise; a zero divisor component gives infinity or NaN under double rules
		/// instead of throwing.
		/// </summary>
		public static DVector3 operator /(DVector3 v3_a, DVector3 v3_b) 
		{
			DVector3 v3_c;
			v3_c.X = v3_a.X / v3_b.X;
			v3_c.Y = v3_a.Y / v3_b.Y;
			v3_c.Z = v3_a.Z / v3_b.Z;
			return v3_c;
		} 
		
		public static double Distance(DVector3 v3_a, DVector3 v3_b)
		{
			double dx = v3_a.X - v3_b.X;
			double dy = v3_a.Y - v3_b.Y;
			double dz = v3_a.Z - v3_b.Z;
			// Euclidean distance, e.g. (0,0,0) to (3,4,0) gives sqrt(9+16+0) = 5.
			double d = Math.Sqrt(dx*dx + dy*dy + dz*dz);
			return d;
		}
		
		public static float DistanceF(DVector3 v3_a, DVector3 v3_b)
		{
			double dx = v3_a.X - v3_b.X;
			double dy = v3_a.Y - v3_b.Y;
			double dz = v3_a.Z - v3_b.Z;
			double d = Math.Sqrt(dx*dx + dy*dy + dz*dz);
			// Computed in double, then narrowed, so only about seven significant digits survive.
			float d1 = (float)d;
			return d1;
		}
		
		public static bool operator == (DVector3 v3_a, DVector3 v3_b)
		{
			bool equal = v3_a.X == v3_b.X && v3_a.Y == v3_b.Y && v3_a.Z == v3_b.Z;
			return equal;
		}
		
		public static bool operator != (DVector3 v3_a, DVector3 v3_b)
		{
			// One differing component is enough to make the vectors different.
			bool different = v3_a.X != v3_b.X || v3_a.Y != v3_b.Y || v3_a.Z != v3_b.Z;
			return different;
		}
	}
}
