/*
 * Counts the solids in the Z layer at E.Solid_South, which the center-of-mass parser sets to the
 * largest Z holding a solid. Update walks that layer's Voxels_X * Voxels_Y cells in batches from a
 * registered VoxelScanBuffer, X fastest, then Y. A non-empty layer stores its count in
 * E.Data.Solid_SouthCount and unregisters the buffer. An empty layer moves E.Solid_South one step
 * toward lower Z and Reset rescans.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AlmeDor
{
    public class Entity_Parser_EdgeCount_South
    {
        private Entity E;
        private VoxelScanBuffer P;
        private int Parser_Iterator_X = 0, Parser_Iterator_Y = 0, Parser_Iterator_Z,
            EdgeCount = 0;


        public Entity_Parser_EdgeCount_South(Entity e)
        {
            E = e;
            // The layer is fixed by Z, and only X and Y move.
            Parser_Iterator_Z = E.Solid_South;

            P = new VoxelScanBuffer(E.Voxels_X * E.Voxels_Y);
            ParserRegistry.List.Add(P);
        }

        public void Update()
        {
            // A batch is processed only from a present, inactive buffer with items past
            // P.Complete.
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

                        // Both branches step the cursor the same way. With Voxels_X 4, (3,1,z) is
                        // followed by (0,2,z).
                        Parser_Iterator_X++;
                        if (Parser_Iterator_X >= E.Voxels_X)
                        {
                            Parser_Iterator_X -= E.Voxels_X;
                            Parser_Iterator_Y++;
                        }
                    }
                    #endregion
                    #region Solid Type is not Solid
                    else
                    {
                        Parser_Iterator_X++;
                        if (Parser_Iterator_X >= E.Voxels_X)
                        {
                            Parser_Iterator_X -= E.Voxels_X;
                            Parser_Iterator_Y++;
                        }
                    }
                    #endregion
                }

                P.Active = true;

                // Iterators are cleared here, and Reset restores Z to the current layer before
                // rescanning.
                if (P.Count == P.Total)
                {
                    Parser_Iterator_X = 0;
                    Parser_Iterator_Y = 0;
                    Parser_Iterator_Z = 0;

                    //Update Entity
                    if (EdgeCount > 0)
                    {
                        E.Data.Solid_SouthCount = EdgeCount;
                        ParserRegistry.List.Remove(P);
                        P = null;
                    }
                    else
                    {
                        // Solid_South 6 with an empty layer 6 becomes 5, and Reset restarts on
                        // layer 5 with EdgeCount 0.
                        E.Solid_South -= 1;
                        E.Data.Solid_SouthCount = 0;
                        Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Aims the cursor at the current E.Solid_South and rewinds or recreates the buffer with
        /// Active true.
        /// </summary>
        public void Reset()
        {
            Parser_Iterator_X = 0;
            Parser_Iterator_Y = 0;
            Parser_Iterator_Z = E.Solid_South;

            EdgeCount = 0;

            if (P != null)
            {
                P.Count = 0;
                P.Complete = 0;
                P.Active = true;
            }
            else
            {
                P = new VoxelScanBuffer(E.Voxels_X * E.Voxels_Y);
                ParserRegistry.List.Add(P);
            }
        }

        /// <summary>
        /// Unregisters the buffer but keeps E, so Reset can create and register a fresh one.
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
