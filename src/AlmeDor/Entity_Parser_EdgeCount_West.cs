/*
 * Counts the solids in the X layer at E.Solid_West, which the center-of-mass parser sets to the
 * smallest X holding a solid. Update walks that layer's Voxels_Y * Voxels_Z cells in batches from
 * a registered VoxelScanBuffer, Y fastest, then Z. A non-empty layer stores its count in
 * E.Data.Solid_WestCount and unregisters the buffer. An empty layer moves E.Solid_West one step
 * toward higher X and Reset rescans.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AlmeDor
{
    public class Entity_Parser_EdgeCount_West
    {
        private Entity E;
        private VoxelScanBuffer P;
        private int Parser_Iterator_X, Parser_Iterator_Y = 0, Parser_Iterator_Z = 0,
            EdgeCount = 0;


        public Entity_Parser_EdgeCount_West(Entity e)
        {
            E = e;
            // The layer is fixed by X, and only Y and Z move.
            Parser_Iterator_X = E.Solid_West;

            P = new VoxelScanBuffer(E.Voxels_Y * E.Voxels_Z);
            ParserRegistry.List.Add(P);
        }

        public void Update()
        {
            // Work comes only from a present, inactive buffer holding items past P.Complete.
            if (P != null && P.Active == false && P.Count > P.Complete)
            {
                for (int i = P.Complete; i < P.Count; i++)
                {
                    //If there is a Solid at this layer
                    #region Solid Type is Solid
                    if (Solid.DataList[E.Data.SolidData[(int)E.SolidType[Parser_Iterator_X, Parser_Iterator_Y, Parser_Iterator_Z]].ID].Kind != 9
                        && Solid.DataList[E.Data.SolidData[(int)E.SolidType[Parser_Iterator_X, Parser_Iterator_Y, Parser_Iterator_Z]].ID].Kind != 0)
                    {
                        //Count this Solid on the edge
                        EdgeCount++;

                        // Each item advances the cursor one cell in either branch. With Voxels_Y
                        // 3, (x,2,1) is followed by (x,0,2).
                        Parser_Iterator_Y++;
                        if (Parser_Iterator_Y >= E.Voxels_Y)
                        {
                            Parser_Iterator_Y -= E.Voxels_Y;
                            Parser_Iterator_Z++;
                        }
                    }
                    #endregion
                    #region Solid Type is not Solid
                    else
                    {
                        Parser_Iterator_Y++;
                        if (Parser_Iterator_Y >= E.Voxels_Y)
                        {
                            Parser_Iterator_Y -= E.Voxels_Y;
                            Parser_Iterator_Z++;
                        }
                    }
                    #endregion
                }

                P.Active = true;

                // Zeroing X here is harmless, because Reset restores it to Solid_West before a
                // rescan.
                if (P.Count == P.Total)
                {
                    Parser_Iterator_X = 0;
                    Parser_Iterator_Y = 0;
                    Parser_Iterator_Z = 0;

                    //Update Entity
                    if (EdgeCount > 0)
                    {
                        E.Data.Solid_WestCount = EdgeCount;
                        ParserRegistry.List.Remove(P);
                        P = null;
                    }
                    else
                    {
                        // Solid_West 1 with an empty layer 1 becomes 2, and Reset restarts on
                        // layer 2 with EdgeCount 0.
                        E.Solid_West += 1;
                        E.Data.Solid_WestCount = 0;
                        Reset();
                    }

                }
            }
        }

        /// <summary>
        /// Aims the cursor at the current E.Solid_West and rewinds or recreates the buffer with
        /// Active true.
        /// </summary>
        public void Reset()
        {
            Parser_Iterator_X = E.Solid_West;
            Parser_Iterator_Y = 0;
            Parser_Iterator_Z = 0;

            EdgeCount = 0;

            if (P != null)
            {
                P.Count = 0;
                P.Complete = 0;
                P.Active = true;
            }
            else
            {
                P = new VoxelScanBuffer(E.Voxels_Y * E.Voxels_Z);
                ParserRegistry.List.Add(P);
            }

        }

        /// <summary>
        /// Unregisters the buffer but keeps E, so Reset can register a new one.
        /// </summary>
        public void Deactivate()
        {
            if (P != null)
            {
                ParserRegistry.List.Remove(P);
                P = null;
            }
            
        }

        /// <summary>
        /// Calling Reset after this would read the null E.
        /// </summary>
        public void Dispose()
        {
            E = null;
            ParserRegistry.List.Remove(P);
            P = null;
        }
    }
}
