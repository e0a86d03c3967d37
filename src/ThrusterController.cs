using AlmeDor;
using AlmeDor.Entities.Control;
using Microsoft.Xna.Framework;

//Player Entity Controls
public sealed class ThrusterController : EntityControl
{
    private Vector3 Motion_Positional1 = Vector3.Zero;
    private Vector3 Motion_Rotational1 = Vector3.Zero;
    private Vector3 Ve1 = Vector3.Zero;
    private Vector3 Force1 = Vector3.Zero;
    private Vector3 Ve2 = Vector3.Zero;
    private double Delta1 = 1.0;
    int Count1;
    Thruster Thruster_Active;
    public ThrusterController(Entity Entity)
    {
        this.Entity = Entity;
        ED = Entity.Data;
    }
    public override void Update()
    {
        Motion_Positional1 = Vector3.Zero;
        Motion_Rotational1 = Vector3.Zero;
        if (ControlInput != null)
        {
            Delta1 = 0.1;
            for (Count1 = 0; Count1 < ED.Thrusters.Count; ++Count1)
            {
                Thruster_Active = ED.Thrusters[Count1];
                Ve1 = Thruster_Active.Position - Entity.COM;
                float flippedY = Ve1.Y * -1f;
                Ve1.Y = flippedY;
                if (ControlInput.Left.Pressing)
                {
                    Thruster_Active.Thrusting_Right = true;
                    Force1 = Vector3.Right;
                    Thruster_Calculation_1();
                }
                if (ControlInput.Right.Pressing)
                {
                    Thruster_Active.Thrusting_Left = true;
                    Force1 = Vector3.Left;
                    Thruster_Calculation_1();
                }
                if (ControlInput.Forward.Pressing)
                {
                    Thruster_Active.Thrusting_Backward = true;
                    Force1 = Vector3.Backward;
                    Thruster_Calculation_1();
                }
                if (ControlInput.Backward.Pressing)
                {
                    Thruster_Active.Thrusting_Forward = true;
                    Force1 = Vector3.Forward;
                    Thruster_Calculation_1();
                }
                if (ControlInput.Up.Pressing)
                {
                    Thruster_Active.Thrusting_Up = true;
                    Force1 = Vector3.Down;
                    Thruster_Calculation_1();
                }
                if (ControlInput.Down.Pressing)
                {
                    Thruster_Active.Thrusting_Down = true;
                    Force1 = Vector3.Up;
                    Thruster_Calculation_1();
                }
                if (ControlInput.Roll_Left.Pressing)
                {
                    Thruster_Calculation_2();
                }
                if (ControlInput.Roll_Right.Pressing)
                {
                    Thruster_Calculation_3();
                }
                if (ControlInput.Turn_Left.Pressing)
                {
                    Thruster_Calculation_4();
                }
                if (ControlInput.Turn_Right.Pressing)
                {
                    Thruster_Calculation_5();
                }
                if (ControlInput.Look_Up.Pressing)
                {
                    Thruster_Calculation_6();
                }
                if (ControlInput.Look_Down.Pressing)
                {
                    Thruster_Calculation_7();
                }
            }
        }
        Entity.X_Motion += Motion_Positional1.X;
        Entity.Y_Motion += Motion_Positional1.Y;
        Entity.Z_Motion += Motion_Positional1.Z;
        Entity.Pitch_Motion += Motion_Rotational1.X;
        Entity.Yaw_Motion += Motion_Rotational1.Y;
        Entity.Roll_Motion += Motion_Rotational1.Z;
    }
    private void Thruster_Calculation_1()//movement
    {
        if (Ve1 == Vector3.Zero)
            Ve2 = Force1;
        else
            Ve2 = Ve1;
        Ve2.Normalize();
        Motion_Positional1 -= Vector3.Transform(Force1 * (float)((1.0 / Entity.Mass_CYU) * Delta1), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Ve1, Force1);
        if (Force1 == Vector3.Down || Force1 == Vector3.Up)
        {
            torque.X *= -1f;
            torque.Z *= -1f;
        }
        torque.Y *= -1f;
        Motion_Rotational1 += torque * (float)((1.0 / Entity.Mass_CYU) * Delta1);
    }
    private void Thruster_Calculation_2()//roll left
    {
        if (ED.Thrusters[Count1].Position.X > Entity.COM.X)
        {
            if (ED.Thrusters[Count1].Position.Y > Entity.COM.Y)
            {
                Force1 = Vector3.Right;
                Thruster_Active.Thrusting_Right = true;
            }
            else
            {
                Force1 = Vector3.Up;
                Thruster_Active.Thrusting_Up = true;
            }
        }
        else
        {
            if (ED.Thrusters[Count1].Position.Y >= Entity.COM.Y)
            {
                Force1 = Vector3.Down;
                Thruster_Active.Thrusting_Down = true;
            }
            else
            {
                Force1 = Vector3.Left;
                Thruster_Active.Thrusting_Left = true;
            }
        }
        if (Ve1 == Vector3.Zero)
            Ve2 = Force1;
        else
            Ve2 = Ve1;
        Ve2.Normalize();
        Motion_Positional1 -= Vector3.Transform(Force1 * (float)((1.0 / Entity.Mass_CYU) * Delta1), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Ve1, Force1);
        torque.Y *= -1f;
        Motion_Rotational1 += torque * (float)((1.0 / Entity.Mass_CYU) * Delta1);
    }
    private void Thruster_Calculation_3()//roll right
    {
        if (ED.Thrusters[Count1].Position.X > Entity.COM.X)
        {
            if (ED.Thrusters[Count1].Position.Y >= Entity.COM.Y)
            {
                Force1 = Vector3.Down;
                Thruster_Active.Thrusting_Down = true;
            }
            else
            {
                Force1 = Vector3.Right;
                Thruster_Active.Thrusting_Right = true;
            }
        }
        else
        {
            if (ED.Thrusters[Count1].Position.Y > Entity.COM.Y)
            {
                Force1 = Vector3.Left;
                Thruster_Active.Thrusting_Left = true;
            }
            else
            {
                Force1 = Vector3.Up;
                Thruster_Active.Thrusting_Up = true;
            }
        }
        if (Ve1 == Vector3.Zero)
            Ve2 = Force1;
        else
            Ve2 = Ve1;
        Ve2.Normalize();
        Motion_Positional1 -= Vector3.Transform(Force1 * (float)((1.0 / Entity.Mass_CYU) * Delta1), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Ve1, Force1);
        torque.Y *= -1f;
        Motion_Rotational1 += torque * (float)((1.0 / Entity.Mass_CYU) * Delta1);
    }
    private void Thruster_Calculation_4()//rotate left
    {
        if (ED.Thrusters[Count1].Position.X > Entity.COM.X)
        {
            if (ED.Thrusters[Count1].Position.Z > Entity.COM.Z)
            {
                Force1 = Vector3.Backward;
                Thruster_Active.Thrusting_Backward = true;
            }
            else
            {
                Force1 = Vector3.Right;
                Thruster_Active.Thrusting_Right = true;
            }
        }
        else
        {
            if (ED.Thrusters[Count1].Position.Z >= Entity.COM.Z)
            {
                Force1 = Vector3.Left;
                Thruster_Active.Thrusting_Left = true;
            }
            else
            {
                Force1 = Vector3.Forward;
                Thruster_Active.Thrusting_Forward = true;
            }
        }
        if (Ve1 == Vector3.Zero)
            Ve2 = Force1;
        else
            Ve2 = Ve1;
        Ve2.Normalize();
        Motion_Positional1 -= Vector3.Transform(Force1 * (float)((1.0 / Entity.Mass_CYU) * Delta1), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Ve1, Force1);
        torque.Y *= -1f;
        Motion_Rotational1 += torque * (float)((1.0 / Entity.Mass_CYU) * Delta1);
    }
    private void Thruster_Calculation_5()//rotate right
    {
        if (ED.Thrusters[Count1].Position.X > Entity.COM.X)
        {
            if (ED.Thrusters[Count1].Position.Z > Entity.COM.Z)
            {
                Force1 = Vector3.Right;
                Thruster_Active.Thrusting_Right = true;
            }
            else
            {
                Force1 = Vector3.Forward;
                Thruster_Active.Thrusting_Forward = true;
            }
        }
        else
        {
            if (ED.Thrusters[Count1].Position.Z >= Entity.COM.Z)
            {
                Force1 = Vector3.Backward;
                Thruster_Active.Thrusting_Backward = true;
            }
            else
            {
                Force1 = Vector3.Left;
                Thruster_Active.Thrusting_Left = true;
            }
        }
        if (Ve1 == Vector3.Zero)
            Ve2 = Force1;
        else
            Ve2 = Ve1;
        Ve2.Normalize();
        Motion_Positional1 -= Vector3.Transform(Force1 * (float)((1.0 / Entity.Mass_CYU) * Delta1), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Ve1, Force1);
        torque.Y *= -1f;
        Motion_Rotational1 += torque * (float)((1.0 / Entity.Mass_CYU) * Delta1);
    }
    private void Thruster_Calculation_6()//pitch up
    {
        if (ED.Thrusters[Count1].Position.Z > Entity.COM.Z)
        {
            if (ED.Thrusters[Count1].Position.Y >= Entity.COM.Y)
            {
                Force1 = Vector3.Down;
                Thruster_Active.Thrusting_Down = true;
            }
            else
            {
                Force1 = Vector3.Backward;
                Thruster_Active.Thrusting_Backward = true;
            }
        }
        else
        {
            if (ED.Thrusters[Count1].Position.Y > Entity.COM.Y)
            {
                Force1 = Vector3.Forward;
                Thruster_Active.Thrusting_Forward = true;
            }
            else
            {
                Force1 = Vector3.Up;
                Thruster_Active.Thrusting_Up = true;
            }
        }
        if (Ve1 == Vector3.Zero)
            Ve2 = Force1;
        else
            Ve2 = Ve1;
        Ve2.Normalize();
        Motion_Positional1 -= Vector3.Transform(Force1 * (float)((1.0 / Entity.Mass_CYU) * Delta1), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Ve1, Force1);
        torque.Y *= -1f;
        Motion_Rotational1 += torque * (float)((1.0 / Entity.Mass_CYU) * Delta1);
    }
    private void Thruster_Calculation_7()//pitch down
    {
        if (ED.Thrusters[Count1].Position.Z > Entity.COM.Z)
        {
            if (ED.Thrusters[Count1].Position.Y > Entity.COM.Y)
            {
                Force1 = Vector3.Backward;
                Thruster_Active.Thrusting_Backward = true;
            }
            else
            {
                Force1 = Vector3.Up;
                Thruster_Active.Thrusting_Up = true;
            }
        }
        else
        {
            if (ED.Thrusters[Count1].Position.Y >= Entity.COM.Y)
            {
                Force1 = Vector3.Down;
                Thruster_Active.Thrusting_Down = true;
            }
            else
            {
                Force1 = Vector3.Forward;
                Thruster_Active.Thrusting_Forward = true;
            }
        }
        if (Ve1 == Vector3.Zero)
            Ve2 = Force1;
        else
            Ve2 = Ve1;
        Ve2.Normalize();
        Motion_Positional1 -= Vector3.Transform(Force1 * (float)((1.0 / Entity.Mass_CYU) * Delta1), Entity.Rotation);
        Vector3 torque = Vector3.Cross(Ve1, Force1);
        torque.Y *= -1f;
        Motion_Rotational1 += torque * (float)((1.0 / Entity.Mass_CYU) * Delta1);
    }
}
