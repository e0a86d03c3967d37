using System;

//This static class provides the operations for various mathmatical
//operations and funcs that will be needed.
public static class VectorMath
{
	//This returns a float division.
	//400/20 = 20
	//400/15 = 26.66666
	public static float Divide(float numerator, float denominator)
	{
		return numerator / denominator;
	}//fend
	
	
	//This returns a scaled cosine
	public static float ScaleCos(float Radians, float Length)
	{
		return Convert.ToSingle(Math.Cos(Radians) * Length);
	}//fend	
	
	
	//This returns a scaled sine
	public static float ScaleSin(float Radians, float Length)
	{
		return Convert.ToSingle(Math.Sin(Radians) * Length);
	}//fend	
	
	
	
	//This returns a double division.
	public static double Divide(double numerator, double denominator)
	{
		return numerator / denominator;
	}//fend	
	
	
	//This returns a scaled cosine
	public static double ScaleCos(double Radians, double Length)
	{
		return Math.Cos(Radians) * Length;
	}//fend	
	
	
	//Factorial
	public static int Factorial(int number)
	{
		// A number of 0 or below returns 1. Int overflows past 12!, since 13! is larger than
		// int.MaxValue.
		int r = 1;
		int cnt = number;
		
		while (cnt > 0)
		{
			r *= cnt;
			cnt -= 1;
		}
		return r;
	}
	
	
	//N over K math question
	//N = number
	//K = number
	//if N is 5 and K is 2, so ret value is 10.
	public static int Combinations(int n, int k)
	{
		// Multiplies and divides one factor at a time, so no full factorial overflows; each step
		// is itself a whole N over K, e.g. 5 over 2 = (4 / 1) * 5 / 2 = 10.
		long r = 1;
		for (int i = 1; i <= k; i++)
			r = r * (n - k + i) / i;
		return (int)r;
	}
	
	
	//Pythagoreans theorem for distances between 3d points
	public static double Distance3D(double x1, double x2, double y1, double y2, double z1, double z2)
	{
		double dist_x, dist_y, dist_z, r;
		
		dist_x = x1 - x2;
		dist_y = y1 - y2;
		dist_z = z1 - z2;
		
		// Parameters are paired per axis (x1, x2, y1, y2, z1, z2), not grouped per point.
		r = System.Math.Sqrt((dist_x*dist_x) + (dist_y*dist_y) + (dist_z*dist_z));
		
		return r;
	}//fend
	
	//Returns the X axis of the rotation described by the quaternion
	public static Microsoft.Xna.Framework.Vector3 QuaternionXAxis(Microsoft.Xna.Framework.Quaternion Q)
	{
		float x2 = 2f * Q.X;
		float y2 = 2f * Q.Y;
		float z2 = 2f * Q.Z;
		
		return new Microsoft.Xna.Framework.Vector3(1f - (y2 * Q.Y + z2 * Q.Z), y2 * Q.X + z2 * Q.W, z2 * Q.X - y2 * Q.W);
	}//fend
	
	//Returns the Y axis of the rotation described by the quaternion
	public static Microsoft.Xna.Framework.Vector3 QuaternionYAxis(Microsoft.Xna.Framework.Quaternion Q)
	{
		float x2 = 2f * Q.X;
		float y2 = 2f * Q.Y;
		float z2 = 2f * Q.Z;
		float wx = x2 * Q.W;
		float wz = z2 * Q.W;
		
		float xx = x2 * Q.X;
		float xy = y2 * Q.X;
		float yz = z2 * Q.Y;
		
		float zz = z2 * Q.Z;
		
		return new Microsoft.Xna.Framework.Vector3(xy - wz, 1f - (xx + zz), yz + wx);
	}//fend
	
	//Returns the Z axis of the rotation described by the quaternion
	public static Microsoft.Xna.Framework.Vector3 QuaternionZAxis(Microsoft.Xna.Framework.Quaternion Q)
	{
		float x2 = 2f * Q.X;
		float y2 = 2f * Q.Y;
		float z2 = 2f * Q.Z;
		
		float wx = x2 * Q.W;
		float wy = y2 * Q.W;
		
		float xx = x2 * Q.X;
		float xz = z2 * Q.X;
		
		float yy = y2 * Q.Y;
		float yz = z2 * Q.Y;
		
		return new Microsoft.Xna.Framework.Vector3(xz + wy, yz - wx, 1f - (xx + yy));
	}//fend
	
	
	public static float YawOf(Microsoft.Xna.Framework.Quaternion Q)
	{
		return (float)System.Math.Atan2(2f * (Q.Y * Q.Z + Q.W * Q.X), Q.W*Q.W - Q.X*Q.X - Q.Y*Q.Y + Q.Z*Q.Z);
	}//fend	
	
	
	public static float PitchOf(Microsoft.Xna.Framework.Quaternion Q)
	{
		return (float)System.Math.Asin(-2f * (Q.X * Q.Z - Q.W * Q.Y));
	}//fend
	
	
	public static float RollOf(Microsoft.Xna.Framework.Quaternion Q)
	{
		return (float)System.Math.Atan2(2f * (Q.X*Q.Y + Q.W*Q.Z), Q.W*Q.W + Q.X*Q.X - Q.Y*Q.Y - Q.Z*Q.Z);
	}//fend
	
	
	//Returns the rotation that turns the first quaternion into the second
	public static Microsoft.Xna.Framework.Quaternion RelativeRotation(Microsoft.Xna.Framework.Quaternion Q, Microsoft.Xna.Framework.Quaternion Q2)
	{
		// Both inputs are normalized copies because Quaternion is a struct; the caller's values
		// are not changed.
		Q.Normalize();
		Q2.Normalize();
		
		// apply rot to a
		return Microsoft.Xna.Framework.Quaternion.Conjugate(Q) * Q2;
	}//fend
	
	
	//This method provides a single float for the angle between 2 vectors.
	//The angle is folded into 0..90 degrees and scaled to the range 0-1:
	//if the 2 vectors are parallel it returns zero, if they are
	//perpendicular it returns 1.
	public static float AngleBetween(Microsoft.Xna.Framework.Vector3 v1, Microsoft.Xna.Framework.Vector3 v2)
	{
		v1.Normalize();
		v2.Normalize();

		// Dot product is taken after normalizing, so a zero vector makes the result NaN. Rounding
		// can put it just past 1 for parallel vectors, so it is clamped to Acos's range.
		float dist = (float)System.Math.Abs(System.Math.Acos(System.Math.Min(1f, System.Math.Max(-1f, Microsoft.Xna.Framework.Vector3.Dot(v1, v2)))));
		if (dist > (Microsoft.Xna.Framework.MathHelper.Pi * 0.5F))
		{
			dist = Microsoft.Xna.Framework.MathHelper.Pi - dist;
		}//fin

		// Folded angle divided by pi/2, e.g. 45 degrees gives 0.5, and 135 degrees is folded to 45
		// and also gives 0.5.
		float dist_c = 1F / (Microsoft.Xna.Framework.MathHelper.Pi * 0.5F) * dist;   // range from 0-1
		return dist_c;
	}//fend
}
