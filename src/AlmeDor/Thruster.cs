/*
 * Models a thruster at an integer voxel position, with a flag for each of its six sides. The
 * entity-aware constructor makes a side active when it lies on the entity's outer edge, or when
 * the neighbouring voxel's solid Kind is 0 or 9. It reads Kind through SolidType, SolidData and
 * Solid.DataList. The voxel row is -Position.Y, so e.g. y = -3 reads row 3 and checks rows 2 and
 * 4. Thrusters compare equal by position, and the static helpers act on the first thruster in a
 * list at a given position.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace AlmeDor
{
	/// <summary>
	/// Entity Thruster Class
	/// </summary>
	public class Thruster
	{
		public Vector3 Position;
		public bool Left_Active, 
					Right_Active,
					Forward_Active, 
					Backward_Active, 
					Up_Active, 
					Down_Active;
		public int Left_Count, 
				   Right_Count, 
				   Forward_Count, 
				   Backward_Count, 
				   Up_Count, 
				   Down_Count;
		public bool Thrusting_Up,
					Thrusting_Down,
					Thrusting_Left,
					Thrusting_Right,
					Thrusting_Forward,
					Thrusting_Backward;
		/// <summary>
		/// Leaves all six sides inactive; the counts and Thrusting flags keep their default zero
		/// and false.
		/// </summary>
		public Thruster(int x, int y, int z)
		{
			Position.X = x;
			Position.Y = y;
			Position.Z = z;
			Left_Active = false;
			Right_Active = false;
			Forward_Active = false;
			Backward_Active = false;
			Up_Active = false;
			Down_Active = false;
		}
		public Thruster(int x, int y, int z, Entity e)
		{
			Position.X = x;
			Position.Y = y;
			Position.Z = z;
			if (Position.X > 0)
			{
				// Looks up the left neighbour's solid: its SolidType index selects a SolidData
				// entry, whose ID indexes Solid.DataList to give the Kind.
				byte Type = Solid.DataList[e.Data.SolidData[e.SolidType[(int)Position.X - 1, (int)-Position.Y, (int)Position.Z]].ID].Kind;
				if (Type != 0 && Type != 9)
				{
					Left_Active = false;
				}
				else
				{
					Left_Active = true;
				}
			}
			else
			{
				Left_Active = true;
			}
			// At the last column, Voxels_X - 1, there is no right neighbour, so that side counts
			// as open.
			if (Position.X < e.Voxels_X - 1)
			{
				byte Type = Solid.DataList[e.Data.SolidData[e.SolidType[(int)Position.X + 1, (int)-Position.Y, (int)Position.Z]].ID].Kind;
				if (Type == 0 || Type == 9)
				{
					Right_Active = true;
				}
				else
				{
					Right_Active = false;
				}
			}
			else
			{
				Right_Active = true;
			}
			if (Position.Z > 0)
			{
				byte Type = Solid.DataList[e.Data.SolidData[e.SolidType[(int)Position.X, (int)-Position.Y, (int)Position.Z - 1]].ID].Kind;
				if (Type == 0 || Type == 9)
				{
					Forward_Active = true;
				}
				else
				{
					Forward_Active = false;
				}
			}
			else
			{
				Forward_Active = true;
			}
			if (Position.Z < e.Voxels_Z - 1)
			{
				byte Type = Solid.DataList[e.Data.SolidData[e.SolidType[(int)Position.X, (int)-Position.Y, (int)Position.Z + 1]].ID].Kind;
				if (Type == 0 || Type == 9)
				{
					Backward_Active = true;
				}
				else
				{
					Backward_Active = false;
				}
			}
			else
			{
				Backward_Active = true;
			}
			// Up looks one row lower in index, -Position.Y - 1, and Down one row higher.
			if (-Position.Y > 0)
			{
				byte Type = Solid.DataList[e.Data.SolidData[e.SolidType[(int)Position.X, (int)-Position.Y - 1, (int)Position.Z]].ID].Kind;
				if (Type == 0 || Type == 9)
				{
					Up_Active = true;
				}
				else
				{
					Up_Active = false;
				}
			}
			else
			{
				Up_Active = true;
			}
			if (-Position.Y < e.Voxels_Y - 1)
			{
				byte Type = Solid.DataList[e.Data.SolidData[e.SolidType[(int)Position.X, (int)-Position.Y + 1, (int)Position.Z]].ID].Kind;
				if (Type == 0 || Type == 9)
				{
					Down_Active = true;
				}
				else
				{
					Down_Active = false;
				}
			}
			else
			{
				Down_Active = true;
			}
		}
		/// <summary>
		/// Equality is by Position alone, so two thrusters at the same voxel count as equal.
		/// </summary>
		public static bool operator ==(Thruster t1, Thruster t2)
		{
			return t1.Position == t2.Position;
		}
		public static bool operator !=(Thruster t1, Thruster t2)
		{
			return t1.Position != t2.Position;
		}
		public override bool Equals(object obj)
		{
			// For an argument of any other type, falls back to the base comparison.
			if (obj.GetType() != typeof(Thruster))
			{
				return base.Equals(obj);
			}
            return this.Position == ((Thruster)obj).Position;
		}
        /// <summary>
        /// Removes only the first thruster at v and leaves the list unchanged if none matches.
        /// </summary>
        public static void RemovePosition(List<Thruster> lt, Vector3 v)
		{
			for (int i = 0; i < lt.Count; i++)
			{
				if (v == lt[i].Position)
				{
					lt.RemoveAt(i);
					break;
				}
			}
		}
        public static void DirectionActive(List<Thruster> lt, Vector3 v, Direction d, bool active)
		{
			for (int i = 0; i < lt.Count; i++)
			{
				// Only the first thruster at v is changed, and since d matches one case, only one
				// flag is set.
				if (v == lt[i].Position)
				{
					if (d == Direction.Left)
					{
						lt[i].Left_Active = active;
					}
					else if (d == Direction.Right)
					{
						lt[i].Right_Active = active;
					}
                    if (d == Direction.Forward)
					{
						lt[i].Forward_Active = active;
					}
					else if (d == Direction.Backward)
					{
						lt[i].Backward_Active = active;
					}
                    if (d == Direction.Up)
					{
						lt[i].Up_Active = active;
					}
					else if (d == Direction.Down)
					{
						lt[i].Down_Active = active;
					}
					break;
				}
			}
		}
	}
	/// <summary>
	/// A side of a thruster in the entity's voxel frame.
	/// </summary>
	public enum Direction
	{
		Left,
		Right,
		Forward,
		Backward,
		Up,
		Down,
	}
}
