/*
 * Stores six float components, pitch, yaw, roll, forward, strafe and lift, as a value type, with
 * two constructors and a set of ready-made values in Presets.
 */
using Microsoft.Xna.Framework;

public struct SixDofVector
{
	public float Pitch, Yaw, Roll, Forward, Strafe, Lift;
	
	/// <summary>
	/// Sets only yaw, roll and forward; pitch, strafe and lift start at zero.
	/// </summary>
	public SixDofVector(float TYaw, float TRoll, float TForward)
	{
		this.Pitch = 0;
		this.Yaw = TYaw;
		this.Roll = TRoll;
		this.Forward = TForward;
		this.Strafe = 0;
		this.Lift = 0;
	}//fend
	
	public SixDofVector(float TPitch, float TYaw, float TRoll, float TForward, float TStrafe, float TLift)
	{
		this.Pitch = TPitch;
		this.Yaw = TYaw;
		this.Roll = TRoll;
		this.Forward = TForward;
		this.Strafe = TStrafe;
		this.Lift = TLift;
	}//fend
	
	
	public struct Presets
	{
		/// <summary>
		/// Uses the three-argument constructor, so One has 1 only in yaw, roll and forward, unlike
		/// AllOnes, which sets all six.
		/// </summary>
		public static SixDofVector One			= new SixDofVector(1f, 1f, 1f);
		public static SixDofVector AllOnes		= new SixDofVector(1f, 1f, 1f, 1f, 1f, 1f);
		public static SixDofVector Zero			= new SixDofVector(0f, 0f, 0f, 0f, 0f, 0f);
		public static SixDofVector PitchOnly	= new SixDofVector(1f, 0f, 0f, 0f, 0f, 0f);
		public static SixDofVector StrafeOnly	= new SixDofVector(0f, 0f, 0f, 0f, 1f, 0f);
		public static SixDofVector LiftOnly		= new SixDofVector(0f, 0f, 0f, 0f, 0f, 1f);
	}
}
