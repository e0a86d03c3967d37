/*
 * Moves a character through the voxel grid of the entity that owns it, or moves it freely when it
 * has no owner, and lets it remove and place blocks and take over the owner's controls. Each
 * Update first reads controls into rotation increments and velocity. With an owner, it then moves
 * through the grid one axis and at most one unit at a time with voxel collision, places the
 * vehicle in world space through the owner's rotation, casts a short look ray and checks the block
 * below for piloting. Input runs before Ray, so block removal and placement use the ray results
 * from the previous Update. While piloting, controls go to the owner until Action3 is pressed
 * again.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

public static class Controllers
{
    public static class Navigation
    {
        /// <summary>
        /// Position X, Y, Z lives in the owner's grid frame, where whole numbers are voxel centres:
        /// voxel i spans i - 0.5 to i + 0.5 on X and Z. Y grows upward while the voxel Y index
        /// grows downward, so the centre of index j sits at Y = Voxels_Y - j.
        /// </summary>
        public class Human : RangeAgent
        {
            /// <summary>
            /// Per-frame angle increments for pitch, yaw and roll. Input adds to them and halves
            /// them every frame, so a key held at Factor 1 settles where (r + 0.0075) * 0.5 = r,
            /// which is 0.0075 per frame, and a released key fades out.
            /// </summary>
            private float rotationX = 0.0f; // X
            private float rotationY = 0.0f; // Y
            private float rotationZ = 0.0f; // Z

            /// <summary>
            /// Owner as it was at the end of the last Update.
            /// </summary>
            public AlmeDor.Entity previous_entity;
            /// <summary>
            /// The last empty in-grid voxel the look ray passed before a hit, in voxel indices with
            /// Y counted from the top. Action2 places a block here, and (-1, -1, -1) means there is
            /// no target.
            /// </summary>
            public Microsoft.Xna.Framework.Vector3 Ray_Free;
            /// <summary>
            /// The first solid voxel the look ray hit, or (-1, -1, -1) when nothing was hit.
            /// Action1 clears this voxel.
            /// </summary>
            public Microsoft.Xna.Framework.Vector3 Ray_Collision;
            /// <summary>
            /// The look direction, Forward turned by lookRotation, used to step the ray.
            /// </summary>
            public Microsoft.Xna.Framework.Vector3 Ray_Projection;

            // [TEMP] Initial spawn block
            public byte SpawnType = 2;

            /// <summary>
            /// The number of Updates left before Action1 may remove another block.
            /// </summary>
            private byte removeCooldown = 0;
            /// <summary>
            /// When true, Input flattens forward and side movement onto the horizontal plane and
            /// makes Up and Down act straight along Y.
            /// </summary>
            private bool grounded = false; // [TEMP] Grounded switch
            /// <summary>
            /// Graph turns this on and Input turns it off with Action3. While it is true, Input
            /// hands all controls to Owner.
            /// </summary>
            public bool Piloting = false;
            /// <summary>
            /// Graph recomputes this each owned Update; it is true only when voxel type 2 was found
            /// below.
            /// </summary>
            public bool CanPilot = false;

            // Voxel coordinates
            private int voxelX;
            /// <summary>
            /// voxelX, voxelY and voxelZ are recomputed only in owned Updates, before Press moves.
            /// Press tests each axis against the other two axes' indices from the frame start, and
            /// Graph and Input compare against them.
            /// </summary>
            private int voxelY;
            private int voxelZ;

            /// <summary>
            /// Holds Piloting as it was at the end of the last Update. Graph toggles only when this
            /// is false, so an Action3 press that ended piloting in Input cannot turn it back on in
            /// the same frame.
            /// </summary>
            private bool wasPiloting;
            /// <summary>
            /// The view rotation used by Ray and by the movement vectors. It is only updated for
            /// Player vehicles: relative to Owner when there is one, otherwise equal to
            /// Orientation.
            /// </summary>
            private Microsoft.Xna.Framework.Quaternion lookRotation;
            /// <summary>
            /// Holds this frame's controls, or NoInput when the vehicle is missing, has no
            /// controls, or IsReady is true.
            /// </summary>
            private AlmeDor.ControlInput controls;

            public Human()
            {
                this.Orientation = Quaternion.Identity;
                this.Buffer = SixDofVector.Presets.One;
            }

            /// <summary>
            /// Static, so every Human shares it; GetRangeBuffer returns it, and changing it affects
            /// all characters at once.
            /// </summary>
            public static double RangeBuffer = 6.00d;

            /// <summary>
            /// Input runs first, so Press consumes velocity built from this frame's controls. Ray
            /// and Graph run after the move, and their results feed the next frame's Input.
            /// </summary>
            public override void Update()
            {
                Input();

                // Voxel indices come from rounding to the nearest centre. For example, X 3.4 gives
                // Floor(3.9) = 3 and X 3.5 gives 4. With Voxels_Y 32, a Y of 20.6 gives
                // Floor(11.9) = 11.
                if (this.Owner != null)
                {
                    // [TEMP] Find voxel coordinates
                    this.voxelX = (int)System.Math.Floor((double)(this.X + 0.5f));
                    // Y is flipped here: the voxel index counts from the top of the grid, so it is
                    // Voxels_Y minus Speed, rounded to the nearest whole index.
                    this.voxelY = (int)System.Math.Floor((double)(this.Owner.Voxels_Y - this.Y + 0.5f));
                    this.voxelZ = (int)System.Math.Floor((double)(this.Z + 0.5f));

                    // Press must follow the index update because its sideways probes reuse these
                    // indices.
                    Press();

                    // The local position is taken relative to COM, with the same Y flip, then
                    // rotated by Owner.Rotation and added to Owner's position.
                    Microsoft.Xna.Framework.Vector3 offset = Microsoft.Xna.Framework.Vector3.Transform(
                        new Microsoft.Xna.Framework.Vector3(this.X - this.Owner.COM.X, this.Y + (-this.Owner.Voxels_Y - this.Owner.COM.Y), this.Z - this.Owner.COM.Z),
                        this.Owner.Rotation);
                    // Vehicle's X, Y and Z are world-space copies rebuilt every owned frame from
                    // the local position, so only this agent's own X, Y and Z carry the grid
                    // position.
                    this.Vehicle.X = this.Owner.X + offset.X;
                    this.Vehicle.Y = this.Owner.Y + offset.Y;
                    this.Vehicle.Z = this.Owner.Z + offset.Z;

                    // Ray and Graph see the position after this frame's move.
                    Ray();
                    Graph();
                }
                else
                {
                    // Without Owner, velocity is added straight to both positions and no collision is
                    // checked.
                    this.X += this.Velocity.X;
                    this.Y += this.Velocity.Y;
                    this.Z += this.Velocity.Z;
                    // The vehicle moves by the same velocity, so it keeps its offset from X, Y, Z
                    // rather than being rebuilt from them.
                    this.Vehicle.X += this.Velocity.X;
                    this.Vehicle.Y += this.Velocity.Y;
                    this.Vehicle.Z += this.Velocity.Z;
                    this.Vehicle.Rotation = this.Orientation;
                }

                // These are saved after Graph, so the next frame's Graph and Input compare against
                // this frame's final state.
                this.previous_entity = this.Owner;
                this.wasPiloting = this.Piloting;
            }
            public override double GetRangeBuffer()
            {
                return Human.RangeBuffer;
            }

            /// <summary>
            /// Moves the position by Velocity in interleaved slices of at most one unit, X then Y
            /// then Z on each pass, so a velocity of (2.5, 0, 0) takes steps of 1, 1 and 0.5. Each
            /// slice probes the voxel 0.15 past the step. A hit snaps the position against that
            /// voxel and zeroes that axis's velocity and remaining distance, while the other axes
            /// keep moving.
            /// </summary>
            private void Press()
            {
                float abs_X = System.Math.Abs(this.Velocity.X);
                float abs_Y = System.Math.Abs(this.Velocity.Y);
                float abs_Z = System.Math.Abs(this.Velocity.Z);
                float step = 0.0f;

                // A zero component counts as positive, but its distance is 0, so that axis is
                // skipped.
                float sign_X = this.Velocity.X >= 0 ? 1 : -1;
                float sign_Y = this.Velocity.Y >= 0 ? 1 : -1;
                float sign_Z = this.Velocity.Z >= 0 ? 1 : -1;
                float y2;

                int rounded;
                // Each pass takes 1 off every remaining distance, so the loop runs as many passes
                // as the ceiling of the largest component, for example 3 for 2.5. With zero
                // velocity the body runs once and does nothing.
                do
                {
                    if (abs_X != 0)
                    {
                        step = System.Math.Min(1.0f, abs_X);
                        if (sign_X == 1)
                        {
                            // Example: X 3.2 with step 0.5 probes Floor(3.2 + 0.65 + 0.5) = 4, so
                            // voxel 4 is tested although X only moves to 3.7.
                            rounded = (int)System.Math.Floor((double)(this.X + (step + 0.15f) + 0.5f));
                            // A cell outside the grid is never solid, so the character can move
                            // past the grid edge.
                            if (!IsSolid(rounded, this.voxelY, this.voxelZ))
                            {
                                this.X += step;
                            }
                            else
                            {
                                // Snap back to 0.65 short of the blocking voxel, which is its half
                                // width plus the 0.15 margin. Example: rounded 5 puts X at 4.35,
                                // and any later positive step probes Floor(4.35 + step + 0.65),
                                // which is at least 5, so the wall keeps blocking.
                                this.X = (rounded - 0.65f);
                                this.Velocity.X = 0;
                                abs_X = 0;
                            }
                        }
                        else
                        {
                            rounded = (int)System.Math.Floor((double)(this.X - (step + 0.15f) + 0.5f));
                            if (!IsSolid(rounded, this.voxelY, this.voxelZ))
                            {
                                this.X -= step;
                            }
                            else
                            {
                                // Mirror of the positive snap: a blocking voxel at 5 leaves X at
                                // 5.65.
                                this.X = (rounded + 0.65f);
                                this.Velocity.X = 0;
                                abs_X = 0;
                            }
                        }
                        // After a hit, abs_X is already 0 and stays 0.
                        abs_X = System.Math.Max(0.0f, abs_X - 1.00f);
                    }

                    if (abs_Y != 0)
                    {
                        step = System.Math.Min(1.0f, abs_Y);
                        if (sign_Y == 1)
                        {
                            // Voxel Y runs opposite to Speed (index = Voxels_Y minus Speed), so moving
                            // Speed up probes toward lower indices, and the margin is subtracted.
                            y2 = (float)System.Math.Floor((double)(this.Owner.Voxels_Y - (this.Y - 0.5f) - (step + 0.15f)));
                            rounded = (int)y2;
                            if (!IsSolid(this.voxelX, rounded, this.voxelZ))
                            {
                                this.Y += step;
                            }
                            else
                            {
                                // Same 0.65 snap as on X, turned back from a voxel index into Speed.
                                Y = this.Owner.Voxels_Y - rounded - 0.65f;
                                this.Velocity.Y = 0;
                                abs_Y = 0;
                            }
                        }
                        else
                        {
                            // Mirror of the positive case: moving Speed down probes higher voxel
                            // indices.
                            y2 = this.Owner.Voxels_Y - (this.Y - 0.5f) + (step + 0.15f);
                            // Example: with Voxels_Y 32, Y 20.0 and step 1, this gives Floor(12.5
                            // + 1.15) = 13, and a hit snaps Y to 32 - 13 + 0.65 = 19.65.
                            rounded = (int)Math.Floor((double)(this.Owner.Voxels_Y - (this.Y - 0.5f) + (step + 0.15f)));
                            if (!IsSolid(this.voxelX, rounded, this.voxelZ))
                            {
                                this.Y -= step;
                            }
                            else
                            {
                                Y = this.Owner.Voxels_Y - rounded + 0.65f;
                                this.Velocity.Y = 0;
                                abs_Y = 0;
                            }
                        }
                        abs_Y = System.Math.Max(0.0f, abs_Y - 1.00f);
                    }

                    if (abs_Z != 0)
                    {
                        step = System.Math.Min(1.0f, abs_Z);
                        if (sign_Z == 1)
                        {
                            // Z works like X, using the frame-start voxelX and voxelY.
                            rounded = (int)System.Math.Floor((double)(this.Z + (step + 0.15f) + 0.5f));
                            if (!IsSolid(this.voxelX, this.voxelY, rounded))
                            {
                                this.Z += step;
                            }
                            else
                            {
                                this.Z = (rounded - 0.65f);
                                this.Velocity.Z = 0;
                                abs_Z = 0;
                            }
                        }
                        else
                        {
                            rounded = (int)System.Math.Floor((double)(this.Z - (step + 0.15f) + 0.5f));
                            if (!IsSolid(this.voxelX, this.voxelY, rounded))
                            {
                                this.Z -= step;
                            }
                            else
                            {
                                this.Z = (rounded + 0.65f);
                                this.Velocity.Z = 0;
                                abs_Z = 0;
                            }
                        }
                        abs_Z = System.Math.Max(0.0f, abs_Z - 1.00f);
                    }
                } while (abs_X != 0 || abs_Y != 0 || abs_Z != 0);
            }

            /// <summary>
            /// Maps the cell's stored type through Owner.Data.SolidData to an ID, then to an
            /// AlmeDor.Solid.DataList entry. Any Kind other than 0 blocks, and cells outside the
            /// grid count as not solid.
            /// </summary>
            private bool IsSolid(int x, int y, int z)
            {
                // Solid Cube
                if (InRange(x, y, z))
                {
                    // Filler
                    if (AlmeDor.Solid.DataList[this.Owner.Data.SolidData[(int)this.Owner.SolidType[x, y, z]].ID].Kind != 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Each index is valid from 0 to its count minus 1. Callers check this before reading
            /// SolidType so the array index stays within bounds.
            /// </summary>
            private bool InRange(int x, int y, int z)
            {
                return x >= 0 && x < this.Owner.Voxels_X && y >= 0 && y < this.Owner.Voxels_Y && z >= 0 && z < this.Owner.Voxels_Z;
            }

            /// <summary>
            /// Marches along the look direction from the position in voxel index space, checking
            /// samples 0.2 apart at k = 0 through 30, which reaches at most 6 units. It stops at
            /// the first solid in-grid voxel, and every empty in-grid voxel before that overwrites
            /// Ray_Free.
            /// </summary>
            private void Ray()
            {
                 float startX = this.X;
                 // Y is turned into a top-down index so that samples compare directly with voxel
                 // indices.
                 float startY = this.Owner.Voxels_Y - this.Y;
                 float startZ = this.Z;

                 this.Ray_Projection = Microsoft.Xna.Framework.Vector3.Transform(Microsoft.Xna.Framework.Vector3.Forward, this.lookRotation);

                int multiplier = 0;
                int x = (int)(startX + 0.5f);
                int y = (int)(startY + 0.5f);
                int z = (int)(startZ + 0.5f);
                this.Ray_Free = new Microsoft.Xna.Framework.Vector3(startX, startY, startZ);
                // (-1, -1, -1) both marks no hit and keeps the loop going.
                this.Ray_Collision = -Microsoft.Xna.Framework.Vector3.One;

                int ray_distance = 31;
                do
                {
                    // Sample k is checked while multiplier is k + 1. The sample computed when
                    // multiplier reaches 31 is never checked.
                    multiplier++;

                    if (InRange(x, y, z))
                    {
                        if (this.Owner.GetSolidData(this.Owner.SolidType[x, y, z]).Kind == 0)
                        {
                            this.Ray_Free = new Microsoft.Xna.Framework.Vector3(x, y, z);
                        }
                        else
                        {
                            this.Ray_Collision = new Microsoft.Xna.Framework.Vector3(x, y, z);
                        }
                    }
                    x = (int)(0.5f + (startX + 0.2f * (this.Ray_Projection.X * multiplier)));
                    // The direction's Y is subtracted because the index grows downward.
                    y = (int)(0.5f + (startY - 0.2f * (this.Ray_Projection.Y * multiplier)));
                    z = (int)(0.5f + (startZ + 0.2f * (this.Ray_Projection.Z * multiplier)));
                } while (multiplier < ray_distance && this.Ray_Collision == -Microsoft.Xna.Framework.Vector3.One);

                // Ray_Free keeps the unrounded start position when no empty in-grid voxel was
                // passed. If that start lies outside the grid, Ray_Free falls back to the hit
                // voxel, or both are set to (-1, -1, -1) when there was no hit either.
                if (!(this.Ray_Free.X >= 0f && this.Ray_Free.X < this.Owner.Voxels_X &&
                      this.Ray_Free.Y >= 0f && this.Ray_Free.Y < this.Owner.Voxels_Y &&
                      this.Ray_Free.Z >= 0f && this.Ray_Free.Z < this.Owner.Voxels_Z))
                {
                    if (this.Ray_Collision.X >= 0f && this.Ray_Collision.X < this.Owner.Voxels_X &&
                        this.Ray_Collision.Y >= 0f && this.Ray_Collision.Y < this.Owner.Voxels_Y &&
                        this.Ray_Collision.Z >= 0f && this.Ray_Collision.Z < this.Owner.Voxels_Z)
                    {
                        this.Ray_Free = this.Ray_Collision;
                    }
                    else
                    {
                        this.Ray_Free = -Microsoft.Xna.Framework.Vector3.One;
                        this.Ray_Collision = -Microsoft.Xna.Framework.Vector3.One;
                    }
                }
            }

            /// <summary>
            /// Reads the voxel type one index below (voxelY + 1 is one row lower), and two below if
            /// that type is 0 or 9; cells outside the grid read as 0. Type 2 there allows piloting,
            /// and an Action3 press toggles it, resetting both rotations and stopping the
            /// character.
            /// </summary>
            private void Graph()
            {
                // [TEMP] Block Grapher
                Microsoft.Xna.Framework.Vector3 down = Microsoft.Xna.Framework.Vector3.Transform(Microsoft.Xna.Framework.Vector3.Down, lookRotation);
                Microsoft.Xna.Framework.Vector3 down_normal = new Microsoft.Xna.Framework.Vector3(System.Math.Abs(down.X), System.Math.Abs(down.Y), System.Math.Abs(down.Z));

                // [TEMP] Check downwards for blocks
                int x_offset = 0;
                // Only the Y offset is non-zero, so the probe runs straight down the grid's Y,
                // whatever the look rotation.
                int y_offset = 1;
                int z_offset = 0;

                byte solid_below = (byte)(InRange(this.voxelX + x_offset, this.voxelY + y_offset, this.voxelZ + z_offset) ?
                    this.Owner.Solid_GetType(this.voxelX + x_offset, this.voxelY + y_offset, this.voxelZ + z_offset) : 0);

                // [TEMP] Air or unknown space, look further down for blocks
                if (solid_below == 9 || solid_below == 0)
                {
                    solid_below = (byte)(InRange(this.voxelX + (x_offset * 2), (this.voxelY + y_offset * 2), (this.voxelZ + z_offset * 2)) ?
                        this.Owner.Solid_GetType(this.voxelX + (x_offset * 2), this.voxelY + (y_offset * 2), this.voxelZ + (z_offset * 2)) : 0);
                }

                // When not piloting, the same Action3 press also advances SpawnType in Input.
                if (solid_below == 2)
                {
                    this.CanPilot = true;
                    // Requiring wasPiloting to be false keeps a press that ended piloting in Input
                    // this frame from turning it back on here.
                    if (this.controls != AlmeDor.ControlInput.NoInput && this.controls.Action3.Pressed == true && this.wasPiloting == false)
                    {
                        this.Orientation = Quaternion.Identity;
                        this.Vehicle.Rotation = Quaternion.Identity;
                        this.Piloting = !this.Piloting;
                        // Velocity is zeroed so that no drift carries into piloting or out of it.
                        Velocity = Vector3.Zero;
                    }
                }
                else
                {
                    CanPilot = false;
                }
            }

            /// <summary>
            /// Reads controls only when Vehicle has controls and IsReady is false. Otherwise rotation
            /// and velocity just decay and the orientation is left unchanged.
            /// </summary>
            private void Input()
            {
                // Reset every frame, so Graph and the movement code see NoInput whenever the
                // branch below is skipped.
                this.controls = AlmeDor.ControlInput.NoInput;

                if (this.Vehicle != null && this.Vehicle.Controls != null && this.Vehicle.IsReady == false)
                {
                    this.controls = this.Vehicle.Controls;
                    // While piloting, input is handed to Owner and the character does not move.
                    // Action3 leaves piloting here, before Graph can see it.
                    if (this.Owner != null && Piloting)
                    {
                        // Returning here skips the rotation decay and all movement. Velocity stays
                        // at the zero Graph set when piloting began, and the rotation increments
                        // keep their values.
                        this.Owner.Input(this.Vehicle.Controls);
                        if (controls.Action3.Pressed)
                        {
                            Piloting = false;
                        }
                        return;
                    }
                    else
                    {
                        // [TEMP] Remove blocks
                        if (this.removeCooldown > 0)
                        {
                            removeCooldown -= 1;
                        }
                        // Holding Action1 removes at frame 0, then the cooldown counts 5 down to 0
                        // over the next six frames. Removal fires again at frame 6, so a held
                        // button removes a block every sixth Update.
                        if (this.Vehicle.Controls.Action1.Pressing && this.removeCooldown == 0)
                        {
                            this.removeCooldown = 6;
                            // Skips removal when nothing was hit, or when the hit voxel is the
                            // character's own voxel.
                            if (this.Owner != null &&
                                !((int)this.Ray_Collision.X == this.voxelX && (int)this.Ray_Collision.Y == this.voxelY && (int)this.Ray_Collision.Z == this.voxelZ) &&
                                !this.Ray_Collision.Equals(-Vector3.One))
                            {
                                // Writing type 0 clears the voxel.
                                this.Owner.ChangeSolidBlock(0, (int)this.Ray_Collision.X, (int)this.Ray_Collision.Y, (int)this.Ray_Collision.Z);
                            }
                        }

                        // [TEMP] Spawn block
                        if (this.Vehicle.Controls.Action2.Pressed)
                        {
                            // Action2 uses Pressed, unlike Action1's Pressing. Placement needs a
                            // target and skips the character's own voxel.
                            if (this.Owner != null && !this.Ray_Free.Equals(-Microsoft.Xna.Framework.Vector3.One) &&
                                !((int)this.Ray_Free.X == this.voxelX && (int)this.Ray_Free.Y == this.voxelY && (int)this.Ray_Free.Z == this.voxelZ))
                            {
                                // [TEMP] Spawn blocks
                                if (this.SpawnType == 2)
                                {
                                    // Next(0, 6) returns 0 to 5, so base 2 places one of types 2
                                    // to 7.
                                    Owner.ChangeSolidBlock((byte)(this.SpawnType + BlockadeGame.Random.Next(0, 6)), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                                else if (this.SpawnType == 8)
                                {
                                    // Draws 0 to 5 six times in 32 and adds it. Type 8 itself
                                    // comes out 27 times in 32, and each of 9 to 13 once in 32.
                                    int type = BlockadeGame.Random.Next(0, 32);
                                    if (type < 6)
                                    {
                                        Owner.ChangeSolidBlock((byte)(this.SpawnType + type), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                    }
                                    else
                                    {
                                        Owner.ChangeSolidBlock(this.SpawnType, (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                    }
                                }
                                else if (this.SpawnType == 14)
                                {
                                    // Next(0, 2) returns 0 or 1, so this places the base type or
                                    // the one after it, evenly.
                                    this.Owner.ChangeSolidBlock((byte)(this.SpawnType + BlockadeGame.Random.Next(0, 2)), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                                else if (this.SpawnType == 16)
                                {
                                    this.Owner.ChangeSolidBlock((byte)(this.SpawnType + BlockadeGame.Random.Next(0, 2)), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                                else if (this.SpawnType == 20)
                                {
                                    this.Owner.ChangeSolidBlock((byte)(this.SpawnType + BlockadeGame.Random.Next(0, 2)), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                                else if (this.SpawnType == 22)
                                {
                                    this.Owner.ChangeSolidBlock((byte)(this.SpawnType + BlockadeGame.Random.Next(0, 2)), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                                else if (this.SpawnType == 39)
                                {
                                    this.Owner.ChangeSolidBlock((byte)(this.SpawnType + BlockadeGame.Random.Next(0, 2)), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                                else if (this.SpawnType == 41)
                                {
                                    this.Owner.ChangeSolidBlock((byte)(this.SpawnType + BlockadeGame.Random.Next(0, 2)), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                                else if (this.SpawnType == 48)
                                {
                                    // Places one of types 48 to 53.
                                    int block_index = BlockadeGame.Random.Next(0, 6);
                                    this.Owner.ChangeSolidBlock((byte)(this.SpawnType + block_index), (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                                else
                                {
                                    // Any other SpawnType is placed as it stands.
                                    Owner.ChangeSolidBlock(this.SpawnType, (int)this.Ray_Free.X, (int)this.Ray_Free.Y, (int)this.Ray_Free.Z);
                                }
                            }
                        }
                        // [TEMP] Swap blocks
                        if (this.Vehicle.Controls.Action3.Pressed)
                        {
                            // Action3 cycles 2, 5, 11, 12, 13 and back to 2. A SpawnType outside
                            // that cycle, since the field is public, is left unchanged.
                            if (this.SpawnType == 2)
                            {
                                this.SpawnType = 5;
                            }
                            else if (this.SpawnType == 5)
                            {
                                this.SpawnType = 11;
                            }
                            else if (this.SpawnType == 11)
                            {
                                this.SpawnType = 12;
                            }
                            else if (this.SpawnType == 12)
                            {
                                this.SpawnType = 13;
                            }
                            else if (this.SpawnType == 13)
                            {
                                this.SpawnType = 2;
                            }
                        }
                    }

                    // When both keys are held, Turn_Left wins over Turn_Right; Look_Up and
                    // Roll_Left win the same way.
                    if (this.Vehicle.Controls.Turn_Left.Pressing)
                    {
                        this.rotationY += this.Vehicle.Controls.Turn_Left.Factor * 0.0075f;
                    }
                    else if (this.Vehicle.Controls.Turn_Right.Pressing)
                    {
                        this.rotationY -= this.Vehicle.Controls.Turn_Right.Factor * 0.0075f;
                    }
                    if (this.Vehicle.Controls.Look_Up.Pressing)
                    {
                        this.rotationX -= this.Vehicle.Controls.Look_Up.Factor * 0.0075f;
                    }
                    else if (this.Vehicle.Controls.Look_Down.Pressing)
                    {
                        this.rotationX += this.Vehicle.Controls.Look_Down.Factor * 0.0075f;
                    }
                    if (this.Vehicle.Controls.Roll_Left.Pressing)
                    {
                        // Roll uses 0.050, about 6.7 times the 0.0075 rate of turning and looking.
                        this.rotationZ -= this.Vehicle.Controls.Roll_Left.Factor * 0.050f;
                    }
                    else if (this.Vehicle.Controls.Roll_Right.Pressing)
                    {
                        this.rotationZ += this.Vehicle.Controls.Roll_Right.Factor * 0.050f;
                    }
                }
                else
                {
                    // Without usable controls, the rotation increments and velocity only decay.
                    // Orientation, lookRotation and the movement vectors are left as they are.
                    this.rotationX *= 0.50f;
                    this.rotationY *= 0.50f;
                    this.rotationZ *= 0.50f;
                    this.Velocity *= 0.7f;
                    return;
                }

                // Halving after adding means a one-frame tap at Factor 1 turns 0.00375 this frame
                // and half as much each later frame, 0.0075 in total while controls stay
                // available.
                this.rotationX *= 0.5f;
                this.rotationY *= 0.5f;
                this.rotationZ *= 0.5f;

                Microsoft.Xna.Framework.Quaternion pitch = Microsoft.Xna.Framework.Quaternion.CreateFromAxisAngle(Microsoft.Xna.Framework.Vector3.Left, this.rotationX);
                Microsoft.Xna.Framework.Quaternion yaw = Microsoft.Xna.Framework.Quaternion.CreateFromAxisAngle(Microsoft.Xna.Framework.Vector3.Up, this.rotationY);
                Microsoft.Xna.Framework.Quaternion roll = Microsoft.Xna.Framework.Quaternion.CreateFromAxisAngle(Microsoft.Xna.Framework.Vector3.Forward, this.rotationZ);
                // The damped increments compose onto the existing Orientation every frame, so
                // turning accumulates.
                this.Orientation = this.Orientation * pitch * yaw * roll;

                // [TEMP] Control mechanics
                Microsoft.Xna.Framework.Vector3 front = Microsoft.Xna.Framework.Vector3.Backward;
                Microsoft.Xna.Framework.Vector3 left = Microsoft.Xna.Framework.Vector3.Right;
                Microsoft.Xna.Framework.Vector3 up = Microsoft.Xna.Framework.Vector3.Down;

                // This is an exact type check, so subclasses of Player take the else branch.
                // There, front stays (0, 0, 1), left stays (1, 0, 0), up becomes (0, 0.04, 0), and
                // lookRotation is not updated.
                if (this.Vehicle.GetType() == typeof(AlmeDor.Player))
                {
                    AlmeDor.Player player = (AlmeDor.Player)this.Vehicle;
                    player.Rotation = this.Orientation;

                    if (this.Owner != null)
                    {
                        // The look rotation is the camera rotation expressed relative to Owner, by
                        // removing Owner's rotation.
                        this.lookRotation = Microsoft.Xna.Framework.Quaternion.Multiply(this.Owner.Rotation_Inverse, Quaternion.CreateFromRotationMatrix(player.Camera.FinalRotation));
                    }
                    else
                    {
                        this.lookRotation = this.Orientation;
                    }
                    front = Microsoft.Xna.Framework.Vector3.Normalize(Microsoft.Xna.Framework.Vector3.Transform(front, this.lookRotation));
                    left = Microsoft.Xna.Framework.Vector3.Normalize(Microsoft.Xna.Framework.Vector3.Transform(left, this.lookRotation));

                    if (this.grounded)
                    {
                        front.Y = 0;
                        left.Y = 0;
                        front = Microsoft.Xna.Framework.Vector3.Normalize(front);
                        left = Microsoft.Xna.Framework.Vector3.Normalize(left);
                        up.X = 0;
                        up.Y = -1.0f;
                        up.Z = 0;
                    }
                    else
                    {
                        // When not grounded, Up and Down follow the view's tilt.
                        up = Microsoft.Xna.Framework.Vector3.Normalize(Microsoft.Xna.Framework.Vector3.Transform(up, lookRotation));
                    }

                    // Boost scales all three directions by 0.25 instead of 0.040.
                    if (this.controls.Boost.Pressing)
                    {
                        front *= 0.25f;
                        left *= 0.25f;
                        up *= 0.25f;
                    }
                    else
                    {
                        front *= 0.040f;
                        left *= 0.040f;
                        up *= 0.040f;
                    }
                }
                else
                {
                    up.Y = 0.040f;
                }

                if (this.controls.Forward.Pressing)
                {
                    this.Velocity -= front * this.controls.Forward.Factor;
                }
                else if (this.controls.Backward.Pressing)
                {
                    this.Velocity += front * this.controls.Backward.Factor;
                }

                if (this.controls.Left.Pressing)
                {
                    this.Velocity -= left * this.controls.Left.Factor;
                }
                else if (this.controls.Right.Pressing)
                {
                    this.Velocity += left * this.controls.Right.Factor;
                }

                if (this.controls.Up.Pressing)
                {
                    this.Velocity -= up * this.controls.Up.Factor;
                }
                if (this.controls.Down.Pressing)
                {
                    this.Velocity += up * this.controls.Down.Factor;
                }

                // Damping bounds speed. With Forward held at Factor 1, v = 0.7 * (v + 0.04)
                // settles near 0.093 per frame, or near 0.583 with Boost.
                this.Velocity *= 0.7f;
            }
        }
    }
}
