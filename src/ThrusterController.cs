/*
 * Turns held movement and rotation inputs into velocity changes by firing each of an entity's
 * thrusters. For every thruster, Update sets Offset and Thruster_Current and calls one helper per
 * held input. Each helper picks a force direction, sets the thruster's matching Thrusting_ flag
 * and adds the reaction to two accumulators. After the loop, the totals are added once to the
 * entity's motion fields. Every contribution is scaled by Delta divided by Entity.Mass_CYU, so a
 * heavier entity responds less and each extra thruster adds another contribution.
 */
using AlmeDor;
using AlmeDor.Entities.Control;
using Microsoft.Xna.Framework;

//Player Entity Controls
public sealed class ThrusterController : EntityControl
{
    /// <summary>
    /// Per-Update accumulators: the positional one already includes Entity.Rotation, and the
    /// rotational one holds pitch, yaw and roll in X, Y and Z.
    /// </summary>
    private Vector3 Motion_Positional = Vector3.Zero;
    private Vector3 Motion_Rotational = Vector3.Zero;
    private Vector3 Offset = Vector3.Zero;
    private Vector3 Force = Vector3.Zero;
    private Vector3 Direction = Vector3.Zero;
    private double Delta = 1.0;
    /// <summary>
    /// Fields rather than locals so the helpers can read the thruster being processed; they only
    /// have meaning inside Update's loop.
    /// </summary>
    int Index;
    Thruster Thruster_Current;
    public ThrusterController(Entity Entity)
    {
        this.Entity = Entity;
        ED = Entity.Data;
    }
    public override void Update()
    {
        // Cleared every call, so with no ControlInput the motion fields gain zero.
        Motion_Positional = Vector3.Zero;
        Motion_Rotational = Vector3.Zero;
        if (ControlInput != null)
        {
            // Fixed at 0.1 rather than taken from frame time; with Mass_CYU 10 each firing adds
            // 0.1/10 = 0.01.
            Delta = 0.1;
            for (Index = 0; Index < ED.Thrusters.Count; ++Index)
            {
                Thruster_Current = ED.Thrusters[Index];
                // Offset, with Y flipped, is used only for torque; the quadrant tests in the
                // rotation helpers compare the raw positions instead.
                Offset = Thruster_Current.Position - Entity.COM;
                Offset.Y *= -1f;
                // The thruster pushes opposite to the requested motion: Left sets Force to Right,
                // and Thrust_Move subtracts it, so the entity moves left. Held inputs stack, and
                // the Thrusting_ flags are only ever set to true in this class.
                if (ControlInput.Left.Pressing)
                {
                    Thruster_Current.Thrusting_Right = true;
                    Force = Vector3.Right;
                    Thrust_Move();
                }
                if (ControlInput.Right.Pressing)
                {
                    Thruster_Current.Thrusting_Left = true;
                    Force = Vector3.Left;
                    Thrust_Move();
                }
                if (ControlInput.Forward.Pressing)
                {
                    Thruster_Current.Thrusting_Backward = true;
                    Force = Vector3.Backward;
                    Thrust_Move();
                }
                if (ControlInput.Backward.Pressing)
                {
                    Thruster_Current.Thrusting_Forward = true;
                    Force = Vector3.Forward;
                    Thrust_Move();
                }
                if (ControlInput.Up.Pressing)
                {
                    Thruster_Current.Thrusting_Up = true;
                    Force = Vector3.Down;
                    Thrust_Move();
                }
                if (ControlInput.Down.Pressing)
                {
                    Thruster_Current.Thrusting_Down = true;
                    Force = Vector3.Up;
                    Thrust_Move();
                }
                // Rotation helpers give each thruster a force based on which side of the centre of
                // mass it is on. For a symmetric layout the linear pushes cancel while the torques
                // add.
                if (ControlInput.Roll_Left.Pressing)
                {
                    Thrust_RollLeft();
                }
                if (ControlInput.Roll_Right.Pressing)
                {
                    Thrust_RollRight();
                }
                if (ControlInput.Turn_Left.Pressing)
                {
                    Thrust_TurnLeft();
                }
                if (ControlInput.Turn_Right.Pressing)
                {
                    Thrust_TurnRight();
                }
                if (ControlInput.Look_Up.Pressing)
                {
                    Thrust_PitchUp();
                }
                if (ControlInput.Look_Down.Pressing)
                {
                    Thrust_PitchDown();
                }
            }
        }
        // Applied once after the loop, not once per thruster.
        Entity.X_Motion += Motion_Positional.X;
        Entity.Y_Motion += Motion_Positional.Y;
        Entity.Z_Motion += Motion_Positional.Z;
        Entity.Pitch_Motion += Motion_Rotational.X;
        Entity.Yaw_Motion += Motion_Rotational.Y;
        Entity.Roll_Motion += Motion_Rotational.Z;
    }
    /// <summary>
    /// The reaction is turned by Entity.Rotation before it is subtracted, while the torque
    /// Cross(Offset, Force) is added without rotation.
    /// </summary>
    private void Thrust_Move()
    {
        if (Offset == Vector3.Zero)
            Direction = Force;
        else
            Direction = Offset;
        Direction.Normalize();
        Motion_Positional -= Vector3.Transform(Force * (float)((1.0 / Entity.Mass_CYU) * Delta), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Offset, Force);
        // Vertical forces also negate torque X and Z, on top of the Y negation every force gets.
        // For example, Offset (1,0,0) with Force Up gives (0,0,1), which becomes (0,0,-1), so roll
        // changes by -0.01 at mass 10.
        if (Force == Vector3.Down || Force == Vector3.Up)
        {
            torque.X *= -1f;
            torque.Z *= -1f;
        }
        torque.Y *= -1f;
        Motion_Rotational += torque * (float)((1.0 / Entity.Mass_CYU) * Delta);
    }
    /// <summary>
    /// Picks a force from the thruster's X/Y quadrant and applies it like Thrust_Move, but only
    /// torque Y is negated. A thruster exactly at COM.X takes the else branch, where one exactly at
    /// COM.Y gets Down. Example: raw offset (1,1,0) gets Right; the flipped offset (1,-1,0) crossed
    /// with Right gives (0,0,1), so roll grows by 0.01 at mass 10.
    /// </summary>
    private void Thrust_RollLeft()
    {
        if (ED.Thrusters[Index].Position.X > Entity.COM.X)
        {
            if (ED.Thrusters[Index].Position.Y > Entity.COM.Y)
            {
                Force = Vector3.Right;
                Thruster_Current.Thrusting_Right = true;
            }
            else
            {
                Force = Vector3.Up;
                Thruster_Current.Thrusting_Up = true;
            }
        }
        else
        {
            if (ED.Thrusters[Index].Position.Y >= Entity.COM.Y)
            {
                Force = Vector3.Down;
                Thruster_Current.Thrusting_Down = true;
            }
            else
            {
                Force = Vector3.Left;
                Thruster_Current.Thrusting_Left = true;
            }
        }
        if (Offset == Vector3.Zero)
            Direction = Force;
        else
            Direction = Offset;
        Direction.Normalize();
        Motion_Positional -= Vector3.Transform(Force * (float)((1.0 / Entity.Mass_CYU) * Delta), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Offset, Force);
        torque.Y *= -1f;
        Motion_Rotational += torque * (float)((1.0 / Entity.Mass_CYU) * Delta);
    }
    /// <summary>
    /// Same quadrant scheme with the opposite choices. Raw offset (1,1,0) now gets Down, and the
    /// flipped (1,-1,0) crossed with (0,-1,0) gives (0,0,-1), the reverse of Thrust_RollLeft.
    /// </summary>
    private void Thrust_RollRight()
    {
        if (ED.Thrusters[Index].Position.X > Entity.COM.X)
        {
            if (ED.Thrusters[Index].Position.Y >= Entity.COM.Y)
            {
                Force = Vector3.Down;
                Thruster_Current.Thrusting_Down = true;
            }
            else
            {
                Force = Vector3.Right;
                Thruster_Current.Thrusting_Right = true;
            }
        }
        else
        {
            if (ED.Thrusters[Index].Position.Y > Entity.COM.Y)
            {
                Force = Vector3.Left;
                Thruster_Current.Thrusting_Left = true;
            }
            else
            {
                Force = Vector3.Up;
                Thruster_Current.Thrusting_Up = true;
            }
        }
        if (Offset == Vector3.Zero)
            Direction = Force;
        else
            Direction = Offset;
        Direction.Normalize();
        Motion_Positional -= Vector3.Transform(Force * (float)((1.0 / Entity.Mass_CYU) * Delta), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Offset, Force);
        torque.Y *= -1f;
        Motion_Rotational += torque * (float)((1.0 / Entity.Mass_CYU) * Delta);
    }
    /// <summary>
    /// Uses the X/Z quadrant, so torque falls on yaw. Raw offset (1,0,1) gets Backward: the cross
    /// product (0,-1,0) with Y negated becomes (0,1,0), so yaw grows by 0.01 at mass 10.
    /// </summary>
    private void Thrust_TurnLeft()
    {
        if (ED.Thrusters[Index].Position.X > Entity.COM.X)
        {
            if (ED.Thrusters[Index].Position.Z > Entity.COM.Z)
            {
                Force = Vector3.Backward;
                Thruster_Current.Thrusting_Backward = true;
            }
            else
            {
                Force = Vector3.Right;
                Thruster_Current.Thrusting_Right = true;
            }
        }
        else
        {
            if (ED.Thrusters[Index].Position.Z >= Entity.COM.Z)
            {
                Force = Vector3.Left;
                Thruster_Current.Thrusting_Left = true;
            }
            else
            {
                Force = Vector3.Forward;
                Thruster_Current.Thrusting_Forward = true;
            }
        }
        if (Offset == Vector3.Zero)
            Direction = Force;
        else
            Direction = Offset;
        Direction.Normalize();
        Motion_Positional -= Vector3.Transform(Force * (float)((1.0 / Entity.Mass_CYU) * Delta), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Offset, Force);
        torque.Y *= -1f;
        Motion_Rotational += torque * (float)((1.0 / Entity.Mass_CYU) * Delta);
    }
    /// <summary>
    /// Mirror of Thrust_TurnLeft. Offset (1,0,1) gets Right: the cross product (0,1,0) with Y
    /// negated becomes (0,-1,0), so yaw falls by 0.01.
    /// </summary>
    private void Thrust_TurnRight()
    {
        if (ED.Thrusters[Index].Position.X > Entity.COM.X)
        {
            if (ED.Thrusters[Index].Position.Z > Entity.COM.Z)
            {
                Force = Vector3.Right;
                Thruster_Current.Thrusting_Right = true;
            }
            else
            {
                Force = Vector3.Forward;
                Thruster_Current.Thrusting_Forward = true;
            }
        }
        else
        {
            if (ED.Thrusters[Index].Position.Z >= Entity.COM.Z)
            {
                Force = Vector3.Backward;
                Thruster_Current.Thrusting_Backward = true;
            }
            else
            {
                Force = Vector3.Left;
                Thruster_Current.Thrusting_Left = true;
            }
        }
        if (Offset == Vector3.Zero)
            Direction = Force;
        else
            Direction = Offset;
        Direction.Normalize();
        Motion_Positional -= Vector3.Transform(Force * (float)((1.0 / Entity.Mass_CYU) * Delta), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Offset, Force);
        torque.Y *= -1f;
        Motion_Rotational += torque * (float)((1.0 / Entity.Mass_CYU) * Delta);
    }
    /// <summary>
    /// Uses the Z/Y quadrant, so torque falls on pitch. Raw offset (0,1,1) gets Down; the flipped
    /// (0,-1,1) crossed with (0,-1,0) gives (1,0,0), so pitch grows by 0.01 at mass 10.
    /// </summary>
    private void Thrust_PitchUp()
    {
        if (ED.Thrusters[Index].Position.Z > Entity.COM.Z)
        {
            if (ED.Thrusters[Index].Position.Y >= Entity.COM.Y)
            {
                Force = Vector3.Down;
                Thruster_Current.Thrusting_Down = true;
            }
            else
            {
                Force = Vector3.Backward;
                Thruster_Current.Thrusting_Backward = true;
            }
        }
        else
        {
            if (ED.Thrusters[Index].Position.Y > Entity.COM.Y)
            {
                Force = Vector3.Forward;
                Thruster_Current.Thrusting_Forward = true;
            }
            else
            {
                Force = Vector3.Up;
                Thruster_Current.Thrusting_Up = true;
            }
        }
        if (Offset == Vector3.Zero)
            Direction = Force;
        else
            Direction = Offset;
        Direction.Normalize();
        Motion_Positional -= Vector3.Transform(Force * (float)((1.0 / Entity.Mass_CYU) * Delta), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Offset, Force);
        torque.Y *= -1f;
        Motion_Rotational += torque * (float)((1.0 / Entity.Mass_CYU) * Delta);
    }
    /// <summary>
    /// Mirror of Thrust_PitchUp. Raw offset (0,1,1) gets Backward; the flipped (0,-1,1) crossed
    /// with (0,0,1) gives (-1,0,0), so pitch falls by 0.01.
    /// </summary>
    private void Thrust_PitchDown()
    {
        if (ED.Thrusters[Index].Position.Z > Entity.COM.Z)
        {
            if (ED.Thrusters[Index].Position.Y > Entity.COM.Y)
            {
                Force = Vector3.Backward;
                Thruster_Current.Thrusting_Backward = true;
            }
            else
            {
                Force = Vector3.Up;
                Thruster_Current.Thrusting_Up = true;
            }
        }
        else
        {
            if (ED.Thrusters[Index].Position.Y >= Entity.COM.Y)
            {
                Force = Vector3.Down;
                Thruster_Current.Thrusting_Down = true;
            }
            else
            {
                Force = Vector3.Forward;
                Thruster_Current.Thrusting_Forward = true;
            }
        }
        if (Offset == Vector3.Zero)
            Direction = Force;
        else
            Direction = Offset;
        Direction.Normalize();
        Motion_Positional -= Vector3.Transform(Force * (float)((1.0 / Entity.Mass_CYU) * Delta), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Offset, Force);
        torque.Y *= -1f;
        Motion_Rotational += torque * (float)((1.0 / Entity.Mass_CYU) * Delta);
    }
}
