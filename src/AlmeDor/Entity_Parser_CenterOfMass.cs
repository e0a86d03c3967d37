/*
 * Scans every voxel of an entity in batches to find its mass, its center of mass and the outermost
 * solid layer on each of the six faces. It also shifts the entity's position by the rotated change
 * in center of mass. Work arrives through a VoxelScanBuffer registered in ParserRegistry.List.
 * While P.Active is false, Update consumes items from P.Complete up to P.Count, moving a cursor
 * with X fastest, then Y, then Z, and sets Active back to true after each batch. When P.Count
 * reaches P.Total, results go to the entity and its data, the buffer is unregistered and dropped,
 * and later Update calls do nothing until Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace AlmeDor
{
    public class Entity_Parser_CenterOfMass
    {
        private Entity E;
        private VoxelScanBuffer P;
        /// <summary>
        /// Holds the sum of density-weighted voxel coordinates during the scan. It becomes the
        /// center of mass only after the final division by Mass.
        /// </summary>
        private Vector3 COM;
        /// <summary>
        /// Sum of the densities of every voxel scanned, including voxels whose Kind keeps them out
        /// of the edge tracking.
        /// </summary>
        private double Mass = 0;
        /// <summary>
        /// ParserResult_X, _Y and _Z track the smallest coordinate holding a solid, and the
        /// Negative_ fields track the largest. Each _Count says how many solids sit at that extreme
        /// coordinate.
        /// </summary>
        private int Parser_Iterator_X = 0, Parser_Iterator_Y = 0, Parser_Iterator_Z = 0,
            ParserResult_X = 0, ParserResult_X_Count = 0,
            ParserResult_Negative_X = 0, ParserResult_Negative_X_Count = 0,
            ParserResult_Negative_Z = 0, ParserResult_Negative_Z_Count = 0,
            ParserResult_Z = 0, ParserResult_Z_Count = 0,
            ParserResult_Negative_Y = 0, ParserResult_Negative_Y_Count = 0,
            ParserResult_Y = 0, ParserResult_Y_Count = 0;
        private float Weight = 0;


        public Entity_Parser_CenterOfMass(Entity e)
        {
            E = e;
            // One work item per voxel, so Index equals Voxels_X * Voxels_Y * Voxels_Z.
            P = new VoxelScanBuffer(E.Voxels_X * E.Voxels_Y * E.Voxels_Z);
            ParserRegistry.List.Add(P);

            COM = Vector3.Zero;
            Mass = 0;
            // Minimum trackers start at the top index and maximum trackers at 0. The first solid
            // on an axis either moves a tracker with count 1, or matches it and raises the count
            // from 0 to 1.
            ParserResult_X = (E.Voxels_X - 1);
            ParserResult_Z = (E.Voxels_Z - 1);
            ParserResult_Y = (E.Voxels_Y - 1);
        }


        public void Update()
        {
            // Work happens only when a buffer exists, is not active and has items past P.Complete.
            // The cursor fields persist across calls, so each batch resumes where the previous one
            // stopped.
            if (P != null && P.Active == false && P.Count > P.Complete)
            {
                for (int i = P.Complete; i < P.Count; i++)
                {
                    //Add to Center of Mass
                    Weight = Solid.DataList[E.Data.SolidData[(int)E.SolidType[Parser_Iterator_X, Parser_Iterator_Y, Parser_Iterator_Z]].ID].Density;
                    // Density is added for every voxel, whatever its Kind. Densities 1 at x=0 and
                    // 3 at x=2 give an X sum of 6 and Mass 4, which later becomes 1.5.
                    COM += new Vector3(Parser_Iterator_X, Parser_Iterator_Y, Parser_Iterator_Z) * Weight;
                    Mass += Weight;


                    //Record Edge Counts and Discriminators
                    #region Solid Type is Solid
                    if (Solid.DataList[E.Data.SolidData[(int)E.SolidType[Parser_Iterator_X, Parser_Iterator_Y, Parser_Iterator_Z]].ID].Kind != 9
                        && Solid.DataList[E.Data.SolidData[(int)E.SolidType[Parser_Iterator_X, Parser_Iterator_Y, Parser_Iterator_Z]].ID].Kind != 0)
                    {
                        #region Does X Edge
                        // Only a Kind other than 9 or 0 affects the edges. For the minimum X with
                        // Voxels_X 4, solids at x=2, 1, 1 give 2 with count 1, then 1 with count
                        // 1, then count 2.
                        if (Parser_Iterator_X < ParserResult_X)
                        {
                            ParserResult_X_Count = 1;
                            ParserResult_X = Parser_Iterator_X;
                        }
                        else if (Parser_Iterator_X == ParserResult_X)
                        {
                            ParserResult_X_Count++;
                        }
                        #endregion
                        #region Does -X Edge
                        // Maximum trackers mirror the minimum ones with the comparison reversed.
                        if (Parser_Iterator_X > ParserResult_Negative_X)
                        {
                            ParserResult_Negative_X_Count = 1;
                            ParserResult_Negative_X = Parser_Iterator_X;
                        }
                        else if (Parser_Iterator_X == ParserResult_Negative_X)
                        {
                            ParserResult_Negative_X_Count++;
                        }
                        #endregion
                        #region Does -Z Edge
                        if (Parser_Iterator_Z > ParserResult_Negative_Z)
                        {
                            ParserResult_Negative_Z_Count = 1;
                            ParserResult_Negative_Z = Parser_Iterator_Z;
                        }
                        else if (Parser_Iterator_Z == ParserResult_Negative_Z)
                        {
                            ParserResult_Negative_Z_Count++;
                        }
                        #endregion
                        #region Does Z Edge
                        if (Parser_Iterator_Z < ParserResult_Z)
                        {
                            ParserResult_Z_Count = 1;
                            ParserResult_Z = Parser_Iterator_Z;
                        }
                        else if (Parser_Iterator_Z == ParserResult_Z)
                        {
                            ParserResult_Z_Count++;
                        }
                        #endregion
                        #region Does -Y Edge
                        if (Parser_Iterator_Y > ParserResult_Negative_Y)
                        {
                            ParserResult_Negative_Y_Count = 1;
                            ParserResult_Negative_Y = Parser_Iterator_Y;
                        }
                        else if (Parser_Iterator_Y == ParserResult_Negative_Y)
                        {
                            ParserResult_Negative_Y_Count++;
                        }
                        #endregion
                        #region Does Y Edge
                        if (Parser_Iterator_Y < ParserResult_Y)
                        {
                            ParserResult_Y_Count = 1;

                            ParserResult_Y = Parser_Iterator_Y;
                        }
                        else if (Parser_Iterator_Y == ParserResult_Y)
                        {
                            ParserResult_Y_Count++;
                        }
                        #endregion

                        // Collision is refreshed once for each edge-affecting voxel, besides the
                        // call after the scan finishes.
                        E.Update_Collision();
                    }
                    #endregion


                    // With Voxels_X 4 and Voxels_Y 3, cell (3,0,0) is followed by (0,1,0), and
                    // (3,2,0) by (0,0,1). Z never wraps.
                    Parser_Iterator_X++;
                    if (Parser_Iterator_X >= E.Voxels_X)
                    {
                        Parser_Iterator_X -= E.Voxels_X;
                        Parser_Iterator_Y++;
                        if (Parser_Iterator_Y >= E.Voxels_Y)
                        {
                            Parser_Iterator_Y -= E.Voxels_Y;
                            Parser_Iterator_Z++;
                        }
                    }
                }

                // Marks the batch as consumed, so the next Update waits until P is made inactive
                // again.
                P.Active = true;

                // Completion depends only on P.Count reaching P.Total, so the Update that takes
                // the last batch also finalizes.
                if (P.Count == P.Total)
                {
                    // Puts the cursor back at the origin, ready for another scan.
                    Parser_Iterator_X = 0;
                    Parser_Iterator_Y = 0;
                    Parser_Iterator_Z = 0;

                    //Establish Center of Mass
                    COM.X = COM.X != 0f ? (float)(COM.X / Mass) : 0f;
                    // As with X, each component is divided by Mass unless its sum is exactly zero,
                    // which yields 0 without dividing. Y is also negated, so a Y sum of 4 over
                    // Mass 2 becomes -2.
                    COM.Y = COM.Y != 0f ? (float)(-COM.Y / Mass) : 0f;
                    COM.Z = COM.Z != 0f ? (float)(COM.Z / Mass) : 0f;

                    //Adjust XYZ of Entity to compensate for COM change
                    Vector3 vector_Difference = Vector3.Transform(E.COM - COM, E.Rotation);
                    // Subtracts old minus new center of mass, rotated by E.Rotation, from the
                    // position. With no rotation, a center of mass moving from 0 to 1 on X raises
                    // E.X by 1. E.COM must still hold the old value here, so it is replaced only
                    // afterwards.
                    E.X -= vector_Difference.X;
                    E.Y -= vector_Difference.Y;
                    E.Z -= vector_Difference.Z;
                    E.COM = COM;

                    //Record Edge Leaks in Entity Data
                    E.Solid_West = ParserResult_X;
                    // West and East take the X minimum and maximum, North and South the Z minimum
                    // and maximum, Top and Bottom the Y minimum and maximum. The edge parsers
                    // start their layer scans from these values.
                    E.Solid_East = ParserResult_Negative_X;
                    E.Solid_North = ParserResult_Z;
                    E.Solid_South = ParserResult_Negative_Z;
                    E.Solid_Top = ParserResult_Y;
                    E.Solid_Bottom = ParserResult_Negative_Y;

                    //Record Edge Solid Counts in Entity Data
                    E.Data.Solid_WestCount = ParserResult_X_Count;
                    // Number of solids on each extreme layer. Each edge parser replaces its face's
                    // value when it rescans.
                    E.Data.Solid_EastCount = ParserResult_Negative_X_Count;
                    E.Data.Solid_NorthCount = ParserResult_Z_Count;
                    E.Data.Solid_SouthCount = ParserResult_Negative_Z_Count;
                    E.Data.Solid_TopCount = ParserResult_Y_Count;
                    E.Data.Solid_BottomCount = ParserResult_Negative_Y_Count;




                    //Center of Geometry from the edges
                    E.CenterOfGeometry = new Vector3((E.Solid_West + E.Solid_East) / 2f - E.Voxels_XHalf, (E.Solid_Top + E.Solid_Bottom) / 2f - E.Voxels_YHalf, (E.Solid_South + E.Solid_North) / 2f - E.Voxels_ZHalf);
                    // The center of geometry just above is the midpoint of opposite edges minus
                    // the matching half value. West 1, East 5 and Voxels_XHalf 4 give X = 3 - 4 =
                    // -1. Collision is refreshed once it is set.
                    E.Update_Collision();




                    //Save Mass
                    E.Mass_CYU = Mass;


                    //Finishing Tasks
                    ParserRegistry.List.Remove(P);
                    // With P null, Update skips all work until Reset creates and registers a fresh
                    // buffer.
                    P = null;
                    // Trackers return to their starting extremes, here the full size. COM and Mass
                    // keep their final values until Reset clears them.
                    ParserResult_X = (E.Voxels_X);
                    ParserResult_Negative_X = 0;
                    ParserResult_Z = (E.Voxels_Z);
                    ParserResult_Negative_Z = 0;
                    ParserResult_Y = (E.Voxels_Y);
                    ParserResult_Negative_Y = 0;

                    ParserResult_X_Count = 0;
                    ParserResult_Negative_X_Count = 0;
                    ParserResult_Z_Count = 0;
                    ParserResult_Negative_Z_Count = 0;
                    ParserResult_Y_Count = 0;
                    ParserResult_Negative_Y_Count = 0;
                }
            }
        }

        /// <summary>
        /// Rearms the scan by clearing the accumulators and cursor and restoring the tracker
        /// starts. It then rewinds the existing buffer or creates and registers a new one. Active
        /// is set true, so nothing is consumed until P.Active becomes false.
        /// </summary>
        public void Reset()
        {
            COM = Vector3.Zero;
            Mass = 0;
            Parser_Iterator_X = 0;
            Parser_Iterator_Y = 0;
            Parser_Iterator_Z = 0;
            ParserResult_X = (E.Voxels_X);
            ParserResult_Negative_X = 0;
            ParserResult_Z = (E.Voxels_Z);
            ParserResult_Negative_Z = 0;
            ParserResult_Y = (E.Voxels_Y);
            ParserResult_Negative_Y = 0;

            ParserResult_X_Count = 0;
            ParserResult_Negative_X_Count = 0;
            ParserResult_Z_Count = 0;
            ParserResult_Negative_Z_Count = 0;
            ParserResult_Y_Count = 0;
            ParserResult_Negative_Y_Count = 0;

            if (P != null)
            {
                P.Count = 0;
                P.Complete = 0;
                P.Active = true;
            }
            else
            {
                P = new VoxelScanBuffer(E.Voxels_X * E.Voxels_Y * E.Voxels_Z);
                ParserRegistry.List.Add(P);
            }
        }

        /// <summary>
        /// Clears the entity reference and unregisters the buffer. Calling Reset afterwards would
        /// read the null E.
        /// </summary>
        public void Dispose()
        {
            E = null;
            ParserRegistry.List.Remove(P);
            P = null;
        }
    }
}
