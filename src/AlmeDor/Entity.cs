/*
 * Models a voxel ship or structure, along with the shared static lists that track all entities,
 * active entities and entities waiting to be saved. Each frame, Update pushes the entity away from
 * its nearest overlapping neighbour, damps its motion, integrates position and rotation, and then
 * ticks its objects and its centre-of-mass and edge-count parsers. ChangeSolidBlock edits one
 * voxel and keeps several things in step with it: mass, centre of mass, world position, the six
 * bounding faces and their counts, thrusters and chunk meshes. Activate builds runtime data from
 * the Blueprint, and Activate_Read rebuilds it around data already loaded. Deactivate frees render
 * data and then either queues the entity on Destroy for Deactivate_Processing or calls
 * Deactivate_Final.
 */
namespace AlmeDor
{
	using static Controllers;
	using static Controllers.Navigation;
	using AlmeDor.Entities.Control;
	using System.Collections.Generic;
	using System.Windows.Forms;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
	using System.Xml;
	using System;

	public class Entity
	{
		public const uint DeactivateParser_Limit = 128;

		/// <summary>
		/// Source of generated IDs, advanced by pre-increment, so an entity gets LastID + 1.
		/// </summary>
		public static ulong LastID;

		/// <summary>
		/// Shared state for the deactivation parser, cleared as a group by ResetDeactivationParser.
		/// </summary>
		public static uint DeactivateParser;
		public static bool DeactivateParser_InUse;

		/// <summary>
		/// ResetDeactivationParser calls Close on this writer, so the writer must be non-null when
		/// that runs.
		/// </summary>
		public static XmlTextWriter DeactivateParser_Writer;

		public string Name;

		/// <summary>
		/// Shields, HP and Energy start from the Blueprint's values in the constructor.
		/// </summary>
		public double Shields;
		public double HP;
		public double Energy;

		/// <summary>
		/// Runtime data created by Activate. Solid_GetType treats a null value as kind 9.
		/// </summary>
		public EntityData Data;

		public Entity(Blueprint blueprint)
		{
			this.Blueprint = blueprint;

			// A Blueprint ID of ulong.MaxValue asks for a new ID. Any other value is reused as it
			// is.
			if (this.Blueprint.ID == ulong.MaxValue)
				this.ID = ++LastID;
			else
				this.ID = this.Blueprint.ID;

			// Seeded from the Blueprint. Later recomputed by Update_Collision and by
			// Activate_Read.
			this.CollisionSphereRadius = this.Blueprint.CollisionSphereRadius;

			this.Shields = this.Blueprint.Shields;
			this.HP = this.Blueprint.HP;
			this.Energy = this.Blueprint.Energy;
		}

		/// <summary>
		/// A ThrusterController is assigned by Activate and Activate_Read. Input(ControlInput)
		/// needs it set.
		/// </summary>
		public EntityControl Controls;

		/// <summary>
		/// World position. Physics adds the *_Motion values to it once per frame.
		/// </summary>
		public double X, Y, Z;
		public double X_Motion, Y_Motion, Z_Motion;

		/// <summary>
		/// Summed density of the placed solids. ChangeSolidBlock subtracts a block's density when
		/// the block is removed and adds it when a block is placed.
		/// </summary>
		public double Mass_CYU;
		float mass;
		/// <summary>
		/// Centre of mass in voxel units, with Y stored negated. Activate starts it at (XHalf,
		/// -YHalf, ZHalf).
		/// </summary>
		public Vector3 COM;
		public Vector3 CenterOfGeometry;
		public Vector3 COM_Adj;

		/// <summary>
		/// Angles are wrapped to about ±π. Rates are clamped to ±11.25 degrees per frame in
		/// Physics.
		/// </summary>
		public double Pitch, Pitch_Motion;
		public double Yaw, Yaw_Motion;
		public double Roll, Roll_Motion;

		/// <summary>
		/// Built up by multiplying in each frame's change. Physics computes Rotation_Inverse before
		/// that multiply, so the inverse trails Rotation by one frame.
		/// </summary>
		public Quaternion Rotation = Quaternion.Identity;
		public Quaternion Rotation_Inverse = Quaternion.Identity;

		public double CollisionSphereRadius;

		public ulong ID;

		public bool Active;

		/// <summary>
		/// Chunk counts come from the Blueprint. Each Voxels_* value is the chunk count times
		/// ChunkSize, and each *Half value uses integer division.
		/// </summary>
		public byte Chunks_X, Chunks_Y, Chunks_Z;
		public int Voxels_X, Voxels_Y, Voxels_Z;
		public int Voxels_XHalf, Voxels_YHalf, Voxels_ZHalf;

		/// <summary>
		/// Inclusive voxel indices of the outermost solid faces: West and East are the min and max
		/// x, North and South the min and max z, Top and Bottom the min and max y.
		/// Data.Solid_*Count holds how many solids lie on each face.
		/// </summary>
		public int Solid_West, Solid_East;
		public int Solid_North, Solid_South;
		public int Solid_Top, Solid_Bottom;

		/// <summary>
		/// Per-voxel arrays indexed [x, y, z]. SolidType holds an index into the 256-entry
		/// Data.SolidData palette.
		/// </summary>
		public byte[,,] SolidType;
		public byte[,,] SolidAuxiliary;
		public byte[,,] LiquidType_GasType;
		public byte[,,] LiquidValue;
		public byte[,,] LiquidDisplay;

		public Blueprint Blueprint;

		/// <summary>
		/// Deactivate queues the entity for saving only when this is true and Data.Modified is set.
		/// </summary>
		public bool Save = false;

		/// <summary>
		/// Default damping state. Holding brake while piloting this entity inverts it in Input().
		/// </summary>
		public bool InertiaDampen = true;

		/// <summary>
		/// List holds every entity, ActiveList the activated ones, and Destroy the ones Deactivate
		/// has queued for Deactivate_Processing.
		/// </summary>
		public static List<Entity> List = new List<Entity>();
		public static List<Entity> Destroy = new List<Entity>();
		public static List<Entity> ActiveList = new List<Entity>();

		#region Update

		/// <summary>
		/// Performs all necessary updating of this entity per frame.
		/// </summary>
		public void Update()
		{
			// The collision push and the damping both change motion before Physics adds that
			// motion to position in the same frame.
			Collision_GetEntity();
            Input();
            Physics();

			// Objects update after the entity has moved and rotated for this frame.
			for (int i = 0; i < Data.Objects.Count; i++)
				Data.Objects[i].Update();

			// The parsers are null after Deactivate, so each one is checked before use.
			if (Data.Parser_COM != null)
				Data.Parser_COM.Update();
			if (Data.Parser_ECW != null)
				Data.Parser_ECW.Update();
            if (Data.Parser_ECE != null)
                Data.Parser_ECE.Update();
            if (Data.Parser_ECN != null)
                Data.Parser_ECN.Update();
            if (Data.Parser_ECS != null)
                Data.Parser_ECS.Update();
            if (Data.Parser_ECT != null)
                Data.Parser_ECT.Update();
            if (Data.Parser_ECB != null)
                Data.Parser_ECB.Update();
		}

		/// <summary>
		/// Scans every entity for overlapping collision spheres and keeps the closest one. Each
		/// axis of motion then moves 0.1 away from that neighbour. On an equal coordinate the else
		/// branch applies, so the motion decreases by 0.1.
		/// </summary>
		void Collision_GetEntity()
		{
			Entity Nearest = null;

			for (int i = 0; i < Entity.List.Count; i++)
			{
				if (Entity.List[i] == this)
					continue;

				if (VectorMath.Distance3D(X, Entity.List[i].X, Y, Entity.List[i].Y, Z, Entity.List[i].Z) < this.CollisionSphereRadius + Entity.List[i].CollisionSphereRadius)
				{
					if (Nearest == null)
						Nearest = Entity.List[i];
					else if (VectorMath.Distance3D(X, Entity.List[i].X, Y, Entity.List[i].Y, Z, Entity.List[i].Z) < VectorMath.Distance3D(X, Nearest.X, Y, Nearest.Y, Z, Nearest.Z))
						Nearest = Entity.List[i];
				}
			}

			if (Nearest != null)
			{
				if (X - Nearest.X > 0)
					X_Motion += 0.1f;
				else
					X_Motion -= 0.1f;
				if (Y - Nearest.Y > 0)
					Y_Motion += 0.1f;
				else
					Y_Motion -= 0.1f;
				if (Z - Nearest.Z > 0)
					Z_Motion += 0.1f;
				else
					Z_Motion -= 0.1f;
			}
		}

		/// <summary>
		/// Performs player input per frame.
		/// </summary>
		void Input()
		{
			// The && chain binds tighter than ?:, so the whole chain picks the branch. With
			// InertiaDampen true, a player piloting this entity as an exact Human and holding
			// brake gives false, and no damping is applied that frame. A subclass of Human does
			// not count.
			bool inputEnabled = UpdateScheduler.Players[0].InsideEntity == this && UpdateScheduler.Players[0].Model != null && UpdateScheduler.Players[0].Model.GetType() == typeof(Human) && ((Human)UpdateScheduler.Players[0].Model).Piloting && UpdateScheduler.Players[0].Controls.Brake.Pressing ? !InertiaDampen : InertiaDampen;

			if (inputEnabled)
			{
				// Linear motion keeps 99% per frame. Angular motion keeps 80%, so after ten frames
				// about 0.8^10 ≈ 0.107 of it remains.
				X_Motion *= 0.99f;
				Y_Motion *= 0.99f;
				Z_Motion *= 0.99f;

				Pitch_Motion *= 0.8f;
				Yaw_Motion *= 0.8f;
				Roll_Motion *= 0.8f;
			}
		}

        /// <summary>
        /// Performs all necessary physics updating per frame.
        /// </summary>
        void Physics()
        {
            X += X_Motion;
            Y += Y_Motion;
            Z += Z_Motion;

            // 11.25 degrees is about 0.196 rad. This bounds the per-frame turn and keeps the
            // single 2π wrap below sufficient.
            if (Pitch_Motion > MathHelper.ToRadians(11.25f))
                Pitch_Motion = MathHelper.ToRadians(11.25f);
            else if (Pitch_Motion < MathHelper.ToRadians(-11.25f))
                Pitch_Motion = MathHelper.ToRadians(-11.25f);

            if (Yaw_Motion > MathHelper.ToRadians(11.25f))
                Yaw_Motion = MathHelper.ToRadians(11.25f);
            else if (Yaw_Motion < MathHelper.ToRadians(-11.25f))
                Yaw_Motion = MathHelper.ToRadians(-11.25f);

            if (Roll_Motion > MathHelper.ToRadians(11.25f))
                Roll_Motion = MathHelper.ToRadians(11.25f);
            else if (Roll_Motion < MathHelper.ToRadians(-11.25f))
                Roll_Motion = MathHelper.ToRadians(-11.25f);

            // One subtraction or addition of 2π is enough, because the angle was already in range
            // and the step is bounded.
            Pitch += Pitch_Motion;
            if (Pitch > Math.PI)
                Pitch -= Math.PI * 2;
            else if (Pitch < -Math.PI)
                Pitch += Math.PI * 2;

            Roll += Roll_Motion;
            if (Roll > Math.PI)
                Roll -= Math.PI * 2;
            else if (Roll < -Math.PI)
                Roll += Math.PI * 2;

            Yaw += Yaw_Motion;
            if (Yaw > Math.PI)
                Yaw -= Math.PI * 2;
            else if (Yaw < -Math.PI)
                Yaw += Math.PI * 2;

            // Pitch, Yaw and Roll are kept alongside Rotation and are not derived from it.
            // GetAdjustObjectToGalaxySpace uses the angles, while AdjustObjectToEntitySpace uses
            // this inverse.
            Rotation_Inverse = Quaternion.Inverse(Rotation);

            Quaternion Quat_Change = Quaternion.CreateFromYawPitchRoll((float)Yaw_Motion, (float)Pitch_Motion, (float)Roll_Motion);
            Rotation = Rotation * Quat_Change;
        }

        #endregion Update

        #region Control


		/// <summary>
		/// Stores the input on the controller and updates it at once. Controls must already exist.
		/// </summary>
		public void Input(ControlInput c)
		{
			this.Controls.ControlInput = c;
			this.Controls.Update();
		}

		#endregion Control

		/// <summary>
		/// Replaces the solid at voxel (x, y, z). First it undoes the old block's effect on
		/// thrusters, face counts, mass and centre of mass, then it applies the new block's effect.
		/// After that it shrinks any face whose count reached zero, writes the voxel, rebuilds
		/// meshes and updates neighbouring thrusters.
		/// </summary>
		public void ChangeSolidBlock(byte solid, int x, int y, int z)
		{
			Vector3 oldCOM = this.COM;
			Vector3 change;
			// Reads the palette entry of the voxel's current content. SolidType is not overwritten
			// until later in the method.
			float Old = Solid.DataList[Data.SolidData[SolidType[x, y, z]].ID].Density;
			byte Old_Solid = Solid.DataList[Data.SolidData[SolidType[x, y, z]].ID].Kind;

			// Kind 6 blocks are thrusters, which are stored at (x, -y, z) to match the negated Y.
			if (Old_Solid == 6)
			{
				Thruster.RemovePosition(Data.Thrusters, new Vector3((float)x, (float)-y, (float)z));
			}

			// Kinds 0 and 9 are not counted on the bounding faces.
			if (Old_Solid != 9 && Old_Solid != 0)
			{
				if (x == Solid_West)
					Data.Solid_WestCount--;

				if (x == Solid_East)
					Data.Solid_EastCount--;

				if (z == Solid_North)
					Data.Solid_NorthCount--;

				if (z == Solid_South)
					Data.Solid_SouthCount--;

				if (y == Solid_Top)
					Data.Solid_TopCount--;

				if (y == Solid_Bottom)
					Data.Solid_BottomCount--;
			}

			if (Old != 0)
			{
				// Removing mass Old at coordinate x: new COM = (COM*M - x*Old)/(M - Old). Example:
				// M=10, COM.X=5, block at x=9 with Old=2 gives (50-18)/8 = 4. Y uses the opposite
				// sign because COM.Y is kept as a negated voxel y. The last block's removal leaves
				// no mass to divide by, so the COM stays where it was.
				if (this.Mass_CYU != Old)
				{
					COM.X = (float)((COM.X - (x / this.Mass_CYU) * Old) / (this.Mass_CYU - Old) * this.Mass_CYU);
					COM.Y = (float)((COM.Y + (y / this.Mass_CYU) * Old) / (this.Mass_CYU - Old) * this.Mass_CYU);
					COM.Z = (float)((COM.Z - (z / this.Mass_CYU) * Old) / (this.Mass_CYU - Old) * this.Mass_CYU);
				}

				// The centre-of-mass shift is rotated into world space and added to the world
				// position.
				change = Vector3.Transform(COM - oldCOM, Rotation);

				X += change.X;
				Y += change.Y;
				Z += change.Z;

				// Mass is lowered only after the COM formulas above, because they divide by the
				// old total.
				this.Mass_CYU -= Old;
			}

			// Old and Old_Solid are reused from here on for the new block. The neighbour-thruster
			// checks at the end of the method test the new block's kind.
			oldCOM = this.COM;
			Old = Solid.DataList[Data.SolidData[solid].ID].Density;
			Old_Solid = Solid.DataList[Data.SolidData[solid].ID].Kind;

			if (Old_Solid == 6)
			{
				Data.Thrusters.Add(new Thruster(x, -y, z, this));
			}

			if (Old_Solid != 9 && Old_Solid != 0)
			{
				// West
				if (x < Solid_West)
				{
					Data.Solid_WestCount = 1;
					Solid_West = x;
					Data.Parser_ECW.Deactivate();
				}
				else if (x == Solid_West)
				{
					Data.Solid_WestCount++;
					Data.Parser_ECW.Reset();
				}
				// East
				if (x > Solid_East)
				{
					Data.Solid_EastCount = 1;
					Solid_East = x;
					Data.Parser_ECE.Deactivate();
				}
				else if (x == Solid_East)
				{
					Data.Solid_EastCount++;
					Data.Parser_ECE.Reset();
				}
				// North
				if (z < Solid_North)
				{
					Data.Solid_NorthCount = 1;
					Solid_North = z;
					Data.Parser_ECN.Deactivate();
				}
				else if (z == Solid_North)
				{
					Data.Solid_NorthCount++;
					Data.Parser_ECN.Reset();
				}
				// South
				if (z > Solid_South)
				{
					Data.Solid_SouthCount = 1;
					Solid_South = z;
					Data.Parser_ECS.Deactivate();
				}
				else if (z == Solid_South)
				{
					Data.Solid_SouthCount++;
					Data.Parser_ECS.Reset();
				}
				// Top
				if (y < Solid_Top)
				{
					Data.Solid_TopCount = 1;
					Solid_Top = y;
					Data.Parser_ECT.Deactivate();
				}
				else if (y == Solid_Top)
				{
					Data.Solid_TopCount++;
					Data.Parser_ECT.Reset();
				}
				// Bottom
				if (y > Solid_Bottom)
				{
					Data.Solid_BottomCount = 1;
					Solid_Bottom = y;
					Data.Parser_ECB.Deactivate();
				}
				else if (y == Solid_Bottom)
				{
					Data.Solid_BottomCount++;
					Data.Parser_ECB.Reset();
				}

				// Only runs for counted kinds, since only those can move a face outward.
				Update_Collision();
			}

			if (Old != 0)
			{
				// Y
				COM.Y = (float)(COM.Y / (this.Mass_CYU + Old) * this.Mass_CYU) - (float)(y / (this.Mass_CYU + Old) * Old);
				// Z
				COM.Z = (float)(COM.Z / (this.Mass_CYU + Old) * this.Mass_CYU) + (float)(z / (this.Mass_CYU + Old) * Old);
				// X
				COM.X = (float)(COM.X / (this.Mass_CYU + Old) * this.Mass_CYU) + (float)(x / (this.Mass_CYU + Old) * Old);

				change = Vector3.Transform(COM - oldCOM, Rotation);

				X += change.X;
				Y += change.Y;
				Z += change.Z;

				this.Mass_CYU += Old;
			}

			// A face whose count dropped to zero steps inward by one voxel, and its parser is
			// reset or created. This happens once per call, and the collision radius is
			// recomputed.
			if (Data.Solid_WestCount == 0)
			{
				Solid_West++;
				Update_ECW();
				Update_Collision();
			}

			if (Data.Solid_EastCount == 0)
			{
				Solid_East--;
				Update_ECE();
				Update_Collision();
			}

			if (Data.Solid_NorthCount == 0)
			{
				Solid_North++;
				Update_ECN();
				Update_Collision();
			}

			if (Data.Solid_SouthCount == 0)
			{
				Solid_South--;
				Update_ECS();
				Update_Collision();
			}

			if (Data.Solid_TopCount == 0)
			{
				Solid_Top++;
				Update_ECT();
				Update_Collision();
			}

			if (Data.Solid_BottomCount == 0)
			{
				Solid_Bottom--;
				Update_ECB();
				Update_Collision();
			}

            // Written after the bookkeeping. Mesh rebuilding and the neighbour checks read the new
            // value.
            SolidType[x, y, z] = solid;

            RebuildChunksXYZ(x, y, z);

			// Once the ship has no mass left, the player's occupant is detached and the entity is
			// removed. The occupant's X, Y and Z fields are set to the ship's world
			// X, Y and Z. The return skips the neighbour thruster updates.
			if (Mass_CYU == 0 && UpdateScheduler.Players[0].InsideEntity == this)
			{
				if (UpdateScheduler.Players[0].Model != null)
				{
					UpdateScheduler.Players[0].Model.Owner = null;
					UpdateScheduler.Players[0].InsideEntity.Data.Objects.Remove(UpdateScheduler.Players[0].Model);
					UpdateScheduler.Players[0].Model.X = (float)X;
					UpdateScheduler.Players[0].Model.Y = (float)Y;
					UpdateScheduler.Players[0].Model.Z = (float)Z;
				}
				WorldSetup.RemoveEntity(this);
				UpdateScheduler.Players[0].InsideEntity = null;
				return;
			}

			// For each neighbour that holds a thruster, the flag for the direction facing this
			// voxel is set false when the new block is kind 0 or 9 and true otherwise. Y
			// neighbours use -y ± 1 because Y is negated.
			if (x > 0)
			{
				byte t = GetSolidData(SolidType[x - 1, y, z]).Kind;
				if (t == 6)
				{
					if (Old_Solid == 0 || Old_Solid == 9)
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x - 1, -y, z), Direction.Left, false);
					else
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x - 1, -y, z), Direction.Left, true);
				}
			}

			if (x < Voxels_X - 1)
			{
				byte t = GetSolidData(SolidType[x + 1, y, z]).Kind;
				if (t == 6)
				{
					if (Old_Solid == 0 || Old_Solid == 9)
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x + 1, -y, z), Direction.Right, false);
					else
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x + 1, -y, z), Direction.Right, true);
				}
			}

			if (z > 0)
			{
				byte t = GetSolidData(SolidType[x, y, z - 1]).Kind;
				if (t == 6)
				{
					if (Old_Solid == 0 || Old_Solid == 9)
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x, -y, z - 1), Direction.Forward, false);
					else
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x, -y, z - 1), Direction.Forward, true);
				}
			}

			if (z < Voxels_Z - 1)
			{
				byte t = GetSolidData(SolidType[x, y, z + 1]).Kind;
				if (t == 6)
				{
					if (Old_Solid == 0 || Old_Solid == 9)
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x, -y, z + 1), Direction.Backward, false);
					else
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x, -y, z + 1), Direction.Backward, true);
				}
			}

			if (y > 0)
			{
				byte t = GetSolidData(SolidType[x, y - 1, z]).Kind;
				if (t == 6)
				{
					if (Old_Solid == 0 || Old_Solid == 9)
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x, -y + 1, z), Direction.Down, false);
					else
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x, -y + 1, z), Direction.Down, true);
				}
			}

			if (y < Voxels_Y - 1)
			{
				byte t = GetSolidData(SolidType[x, y + 1, z]).Kind;
				if (t == 6)
				{
					if (Old_Solid == 0 || Old_Solid == 9)
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x, -y - 1, z), Direction.Up, false);
					else
						Thruster.DirectionActive(Data.Thrusters, new Vector3(x, -y - 1, z), Direction.Up, true);
				}
			}
		}

		/// <summary>
		/// Goes from palette index to record ID to the record in Solid.DataList, and returns the
		/// record's Kind.
		/// </summary>
		public byte Solid_GetType(int x, int y, int z)
		{
			if (Data == null)
			{
				return 9;
			}
			else
			{
				return Solid.DataList[Data.SolidData[SolidType[x, y, z]].ID].Kind;
			}
		}

        #region Rebuild

		/// <summary>
		/// Rebuilds the mesh of every chunk. Data.Chunk must be filled.
		/// </summary>
		public void RebuildChunksAll()
		{
			for (int x = 0; x < Chunks_X; x++)
				for (int y = 0; y < Chunks_Y; y++)
					for (int z = 0; z < Chunks_Z; z++)
						Data.Chunk[x, y, z].BuildFullMesh_Entity();
		}

		/// <summary>
		/// Maps the voxel to its chunk and rebuilds that chunk's mesh. A voxel on a chunk edge also
		/// rebuilds the adjacent chunk on that axis, if one exists. With ChunkSize 16, x=32 is in
		/// chunk 2 with offset 0, so chunk 1 is rebuilt too. For x=47 the offset is 15, so chunk 3
		/// is rebuilt too. Diagonal neighbours are not rebuilt.
		/// </summary>
		public void RebuildChunksXYZ(int x, int y, int z)
		{
			int mod_x = x % ChunkSize;
			int mod_y = y % ChunkSize;
			int mod_z = z % ChunkSize;
			x = x / ChunkSize;
			y = y / ChunkSize;
			z = z / ChunkSize;

			Data.Chunk[x, y, z].BuildFullMesh_Entity();

			if (mod_x == 0 && x > 0)
				Data.Chunk[x - 1, y, z].BuildFullMesh_Entity();
			else if (mod_x == ChunkSize - 1 && x < Chunks_X - 1)
                Data.Chunk[x + 1, y, z].BuildFullMesh_Entity();
			if (mod_y == 0 && y > 0)
				Data.Chunk[x, y - 1, z].BuildFullMesh_Entity();
			else if (mod_y == ChunkSize - 1 && y < Chunks_Y - 1)
                Data.Chunk[x, y + 1, z].BuildFullMesh_Entity();
			if (mod_z == 0 && z > 0)
				Data.Chunk[x, y, z - 1].BuildFullMesh_Entity();
			else if (mod_z == ChunkSize - 1 && z < Chunks_Z - 1)
                Data.Chunk[x, y, z + 1].BuildFullMesh_Entity();
		}

        #endregion Rebuild

        #region Update_Parsers

        /// <summary>
        /// Each Update_* method resets an existing parser or creates it when Data has none.
        /// </summary>
        public void Update_COM()
		{
			if (Data.Parser_COM != null)
				Data.Parser_COM.Reset();
			else
				Data.Parser_COM = new Entity_Parser_CenterOfMass(this);
		}

		public void Update_ECW()
		{
			if (Data.Parser_ECW != null)
				Data.Parser_ECW.Reset();
			else
				Data.Parser_ECW = new Entity_Parser_EdgeCount_West(this);
		}

		public void Update_ECE()
		{
			if (Data.Parser_ECE != null)
				Data.Parser_ECE.Reset();
			else
				Data.Parser_ECE = new Entity_Parser_EdgeCount_East(this);
		}

		public void Update_ECN()
		{
			if (Data.Parser_ECN != null)
				Data.Parser_ECN.Reset();
			else
				Data.Parser_ECN = new Entity_Parser_EdgeCount_North(this);
		}

		public void Update_ECS()
		{
			if (Data.Parser_ECS != null)
				Data.Parser_ECS.Reset();
			else
				Data.Parser_ECS = new Entity_Parser_EdgeCount_South(this);
		}

		public void Update_ECT()
		{
			if (Data.Parser_ECT != null)
				Data.Parser_ECT.Reset();
			else
				Data.Parser_ECT = new Entity_Parser_EdgeCount_Top(this);
		}

		public void Update_ECB()
		{
			if (Data.Parser_ECB != null)
				Data.Parser_ECB.Reset();
			else
				Data.Parser_ECB = new Entity_Parser_EdgeCount_Bottom(this);
		}

		/// <summary>
		/// Half the diagonal of the face bounds, using index differences. Bounds 0..15 on every
		/// axis give sqrt(675)*0.5 ≈ 12.99.
		/// </summary>
		public void Update_Collision()
		{
			int X = Solid_East - Solid_West;
			int Y = Solid_Bottom - Solid_Top;
			int Z = Solid_South - Solid_North;

			this.CollisionSphereRadius = Math.Sqrt(X * X + Y * Y + Z * Z) * 0.5;
		}

		#endregion Update_Parsers

		#region Activation

		/// <summary>
		/// Voxels per chunk edge. All Voxels_* sizes and RebuildChunksXYZ depend on it.
		/// </summary>
		public byte ChunkSize = 16;


		// Completely New
		public void Activate()
		{
			if (Active)
				return;

			Data = new EntityData();

			this.Active = true;
			Entity.ActiveList.Add(this);

			Data.Deactivating = false;

			Chunks_X = this.Blueprint.CellSize_X;
			Chunks_Y = this.Blueprint.CellSize_Y;
			Chunks_Z = this.Blueprint.CellSize_Z;

			Voxels_X = Chunks_X * ChunkSize;
            Voxels_Y = Chunks_Y * ChunkSize;
			Voxels_Z = Chunks_Z * ChunkSize;

			Voxels_XHalf = Voxels_X / 2;
			Voxels_YHalf = Voxels_Y / 2;
			Voxels_ZHalf = Voxels_Z / 2;

			// Solid
			Solid_West = 0;
			Solid_East = Voxels_X - 1;
			Solid_North = 0;
			Solid_South = Voxels_Z - 1;
			Solid_Top = 0;
			Solid_Bottom = Voxels_Y - 1;

			// With the faces at the full extent, each axis comes out as (V-1)/2 - V/2. For V=32
			// that is 15.5 - 16 = -0.5.
			CenterOfGeometry = new Vector3((Solid_West + Solid_East) / 2.0f - Voxels_XHalf,
							  (Solid_Top + Solid_Bottom) / 2.0f - Voxels_YHalf,
                              (Solid_North + Solid_South) / 2.0f - Voxels_ZHalf);
			COM = new Vector3(Voxels_XHalf, -Voxels_YHalf, Voxels_ZHalf);
			Data.Parser_COM = new Entity_Parser_CenterOfMass(this);
			Data.Parser_ECW = new Entity_Parser_EdgeCount_West(this);
			Data.Parser_ECE = new Entity_Parser_EdgeCount_East(this);
			Data.Parser_ECN = new Entity_Parser_EdgeCount_North(this);
			Data.Parser_ECS = new Entity_Parser_EdgeCount_South(this);
			Data.Parser_ECT = new Entity_Parser_EdgeCount_Top(this);
			Data.Parser_ECB = new Entity_Parser_EdgeCount_Bottom(this);
			// All edge parsers start deactivated. ChangeSolidBlock resets or deactivates them as
			// faces change.
			Data.Parser_ECW.Deactivate();
			Data.Parser_ECE.Deactivate();
			Data.Parser_ECN.Deactivate();
			Data.Parser_ECS.Deactivate();
			Data.Parser_ECT.Deactivate();
			Data.Parser_ECB.Deactivate();

			Data.Chunk = new BlockChunk[Chunks_X, Chunks_Y, Chunks_Z];

			Controls = new ThrusterController(this);

			SolidType = new byte[Voxels_X, Voxels_Y, Voxels_Z];
			SolidAuxiliary = new byte[Voxels_X, Voxels_Y, Voxels_Z];
			LiquidType_GasType = new byte[Voxels_X, Voxels_Y, Voxels_Z];
			LiquidValue = new byte[Voxels_X, Voxels_Y, Voxels_Z];
			LiquidDisplay = new byte[Voxels_X, Voxels_Y, Voxels_Z];

			Data.SolidData = new Solid[256];
			Data.Textures_Solids = new Texture2D[1];

			Data.LiquidData = new Liquid[16];
			Data.GasData = new Gas[16];

			// Copies the Blueprint's palette, fills the remaining slots up to 254 with entry 0,
			// and sets slot 255 to entry 2. The Blueprint therefore needs at least three entries.
			// The liquid and gas palettes below use 16 slots in the same way.
			for (int i = 0; i < this.Blueprint.SolidData.Count; i++)
				Data.SolidData[i] = this.Blueprint.SolidData[i];
			for (int i = this.Blueprint.SolidData.Count; i < 255; i++)
				Data.SolidData[i] = this.Blueprint.SolidData[0];
			Data.SolidData[255] = this.Blueprint.SolidData[2];

			for (int i = 0; i < this.Blueprint.LiquidData.Count; i++)
				Data.LiquidData[i] = this.Blueprint.LiquidData[i];
			for (int i = this.Blueprint.LiquidData.Count; i < 15; i++)
				Data.LiquidData[i] = this.Blueprint.LiquidData[0];
			Data.LiquidData[15] = this.Blueprint.LiquidData[2];

			for (int i = 0; i < this.Blueprint.GasData.Count; i++)
				Data.GasData[i] = this.Blueprint.GasData[i];
			for (int i = this.Blueprint.GasData.Count; i < 15; i++)
				Data.GasData[i] = this.Blueprint.GasData[0];
			Data.GasData[15] = this.Blueprint.GasData[2];

			for (int x = 0; x < Chunks_X; x++)
				for (int y = 0; y < Chunks_Y; y++)
					for (int z = 0; z < Chunks_Z; z++)
						Data.Chunk[x, y, z] = new BlockChunk(this, x, y, z);
		}
		// From Save
		public void Activate_Read()
		{
			// Expects Data, its palettes, the voxel arrays and Chunks_* to be set already. This
			// method replaces only parsers, chunks, controls and LiquidDisplay.
			Data.Deactivating = false;

			if (!Active)
			{
				Active = true;
				Entity.ActiveList.Add(this);
			}

            // When palette slot 48 has ID 1, slots 48 to 58 are given the listed IDs. The same
            // test on slot 59 updates slots 59 and 60.
            if (Data.SolidData[48].ID == 1)
            {
                Data.SolidData[48].ID = 53;
                Data.SolidData[49].ID = 54;
                Data.SolidData[50].ID = 55;
                Data.SolidData[51].ID = 56;
                Data.SolidData[52].ID = 57;
                Data.SolidData[53].ID = 58;
                Data.SolidData[54].ID = 59;
                Data.SolidData[55].ID = 60;
                Data.SolidData[56].ID = 61;
                Data.SolidData[57].ID = 51;
                Data.SolidData[58].ID = 52;
            }

            if (Data.SolidData[59].ID == 1)
            {
                Data.SolidData[59].ID = 63;
                Data.SolidData[60].ID = 64;
            }


			Voxels_X = Chunks_X * ChunkSize;
			Voxels_Y = Chunks_Y * ChunkSize;
			Voxels_Z = Chunks_Z * ChunkSize;

			Voxels_XHalf = Voxels_X / 2;
			Voxels_YHalf = Voxels_Y / 2;
			Voxels_ZHalf = Voxels_Z / 2;

			// Solid
			Solid_West = 0;
			Solid_East = Voxels_X - 1;
			Solid_North = 0;
			Solid_South = Voxels_Z - 1;
			Solid_Top = 0;
			Solid_Bottom = Voxels_Y - 1;

			CenterOfGeometry = new Vector3((Solid_West + Solid_East) / 2.0f - Voxels_XHalf,
							  (Solid_Top + Solid_Bottom) / 2.0f - Voxels_YHalf,
							  (Solid_North + Solid_South) / 2.0f - Voxels_ZHalf);
			COM = new Vector3(Voxels_XHalf, -Voxels_YHalf, Voxels_ZHalf);
			Data.Parser_COM = new Entity_Parser_CenterOfMass(this);
			Data.Parser_ECW = new Entity_Parser_EdgeCount_West(this);
			Data.Parser_ECE = new Entity_Parser_EdgeCount_East(this);
			Data.Parser_ECN = new Entity_Parser_EdgeCount_North(this);
			Data.Parser_ECS = new Entity_Parser_EdgeCount_South(this);
			Data.Parser_ECT = new Entity_Parser_EdgeCount_Top(this);
			Data.Parser_ECB = new Entity_Parser_EdgeCount_Bottom(this);
			Data.Parser_ECW.Deactivate();
			Data.Parser_ECE.Deactivate();
			Data.Parser_ECN.Deactivate();
			Data.Parser_ECS.Deactivate();
			Data.Parser_ECT.Deactivate();
			Data.Parser_ECB.Deactivate();

			Data.Chunk = new BlockChunk[Chunks_X, Chunks_Y, Chunks_Z];

			Controls = new ThrusterController(this);

			// Recreated because Deactivate sets it to null. The other voxel arrays are kept.
			LiquidDisplay = new byte[Voxels_X, Voxels_Y, Voxels_Z];
			Data.Textures_Solids = new Texture2D[1];

            // Half the box diagonal, as in Update_Collision.
            CollisionSphereRadius = Math.Sqrt((Voxels_X * Voxels_X) + (Voxels_Y * Voxels_Y) + (Voxels_Z * Voxels_Z)) * 0.5;

			for (int x = 0; x < Chunks_X; x++)
				for (int y = 0; y < Chunks_Y; y++)
					for (int z = 0; z < Chunks_Z; z++)
                        Data.Chunk[x, y, z] = new BlockChunk(this, x, y, z);
        }

        #endregion Activation

        #region Deactivation

		/// <summary>
		/// Drops tween buffers, parsers and chunks, so every parser and chunk must be non-null.
		/// With Save on, the entity is queued on Destroy only when Data.Modified is set, and the
		/// parser cursor is zeroed. With Save on and no change, Deactivate_Final is not called.
		/// With Save off, the data is freed at once.
		/// </summary>
		public void Deactivate()
		{
			if (!Active)
				return;

			this.Active = false;
			Entity.ActiveList.Remove(this);

			Data.Vertices_Tween_Lateral_Liquid = null;
			Data.Vertices_Tween_Vertical_Liquid = null;
			Data.Vertices_Tween_Longitudinal_Liquid = null;

            Data.Indices_Tween_Lateral_Liquid = null;
            Data.Indices_Tween_Vertical_Liquid = null;
            Data.Indices_Tween_Longitudinal_Liquid = null;

			Data.Parser_COM.Dispose();
			Data.Parser_COM = null;

			Data.Parser_ECW.Dispose();
			Data.Parser_ECW = null;

			Data.Parser_ECE.Dispose();
			Data.Parser_ECE = null;

			Data.Parser_ECN.Dispose();
			Data.Parser_ECN = null;

			Data.Parser_ECS.Dispose();
			Data.Parser_ECS = null;

			Data.Parser_ECT.Dispose();
			Data.Parser_ECT = null;

			Data.Parser_ECB.Dispose();
			Data.Parser_ECB = null;

			for (int x = 0; x < Chunks_X; x++)
				for (int y = 0; y < Chunks_Y; y++)
					for (int z = 0; z < Chunks_Z; z++)
					{
						Data.Chunk[x, y, z].Dispose();
						Data.Chunk[x, y, z] = null;
					}

			Data.Textures_Solids = null;
			Data.Chunk = null;

			LiquidDisplay = null;

			if (Save)
			{
				if (Data.Modified)
				{
					Data.DeactivateParser_X = 0;
					Data.DeactivateParser_Y = 0;
					Data.DeactivateParser_Z = 0;
					Data.Deactivating = true;
					Entity.Destroy.Add(this);
				}
			}
			else
			{
				Deactivate_Final();
			}
		}

		/// <summary>
		/// If Deactivating was cleared, for example by Activate_Read, the entity leaves the queue
		/// and the shared parser is reset. Otherwise a Blueprint is built from the entity and
		/// registered before Deactivate_Final clears its voxels and palettes.
		/// </summary>
		public void Deactivate_Processing()
		{
			if (Data.Deactivating == false)
			{
				Entity.Destroy.Remove(this);
				Data.Deactivating = false;
				Entity.ResetDeactivationParser();
				return;
			}
			Blueprints.LoadedBlueprints.Add(new Blueprint(this));

			Deactivate_Final();

			Entity.Destroy.Remove(this);
			Data.Deactivating = false;
		}

		/// <summary>
		/// Clears voxel arrays and palettes. Data itself stays assigned.
		/// </summary>
		public void Deactivate_Final()
		{
			SolidType = null;
			SolidAuxiliary = null;

			LiquidType_GasType = null;
			LiquidValue = null;

			Data.SolidData = null;

			Data.LiquidData = null;
			Data.GasData = null;
		}

		#endregion Deactivation

		#region Functions

		/// <summary>
		/// Rotates the world offset from the entity by the inverse rotation, then shifts it by COM.
		/// Y becomes position + Voxels_Y + COM.Y, so Voxels_Y=32 with COM.Y=-16 adds 16. Velocity
		/// is rotated the same way.
		/// </summary>
		public void AdjustObjectToEntitySpace(double x, double y, double z, ActorBase o)
		{
			Vector3 ObjectPosition = Vector3.Transform(new Vector3((float)(x - this.X), (float)(y - this.Y), (float)(z - this.Z)), Rotation_Inverse);
			Vector3 ObjectVelocity = Vector3.Transform(o.Velocity, Rotation_Inverse);

			o.X = ObjectPosition.X + this.COM.X;
			o.Y = ObjectPosition.Y - (-this.Voxels_Y - this.COM.Y);
			o.Z = ObjectPosition.Z + this.COM.Z;

			o.Velocity = ObjectVelocity;
		}

		/// <summary>
		/// Offsets by the half extents rather than COM, then applies pitch, yaw and roll with the
		/// Euler angles. The final X comes from temp_Z2 and the final Z from temp_X2, and the
		/// result is added to the entity's world position.
		/// </summary>
		public DVector3 GetAdjustObjectToGalaxySpace(ActorBase o)
		{
			double X = o.X - Voxels_XHalf;
			double Y = o.Y - Voxels_YHalf;
			double Z = o.Z - Voxels_ZHalf;

			// Pitch
			double Cos = Math.Cos(Pitch);
			double Sin = Math.Sin(Pitch);
			double temp_X = (Y) * Cos - (Z) * Sin;
			double temp_Y = (Y) * Sin + (Z) * Cos;
			// Yaw
			Cos = Math.Cos(Yaw);
			Sin = Math.Sin(Yaw);
			double temp_Z = temp_Y * Sin + (X) * Cos;
			double temp_X2 = temp_Y * Cos - (X) * Sin;
			// Roll
			Cos = Math.Cos(Roll);
			Sin = Math.Sin(Roll);
			double temp_Z2 = temp_Z * Cos - (temp_X) * Sin;
			double temp_Y2 = temp_Z * Sin + (temp_X) * Cos;

			DVector3 FinalPosition = new DVector3(this.X + temp_Z2, this.Y + temp_Y2, this.Z + temp_X2);

			return FinalPosition;
		}

		/// <summary>
		/// Looks up the palette slot's ID in Solid.DataList. Data.SolidData must exist.
		/// </summary>
		public Solid.SolidRecord GetSolidData(byte solid)
		{
			Solid.SolidRecord e = Solid.DataList[Data.SolidData[solid].ID];
			return e;
		}

		#endregion Functions

		/// <summary>
		/// Clears the shared parser state and closes the writer, which must be non-null.
		/// </summary>
		public static void ResetDeactivationParser()
		{
			DeactivateParser = 0;
			DeactivateParser_InUse = false;
			DeactivateParser_Writer.Close();
			DeactivateParser_Writer = null;
		}
	}
}
