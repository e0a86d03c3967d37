/*
 * Counts the solids in the Y layer at E.Solid_Bottom, which the center-of-mass parser sets to the
 * largest Y holding a solid. Update walks that layer's Voxels_X * Voxels_Z cells in batches from a
 * registered VoxelScanBuffer, X fastest, then Z. A non-empty layer stores its count in
 * E.Data.Solid_BottomCount and unregisters the buffer. An empty layer moves E.Solid_Bottom one
 * step toward lower Y and Reset rescans.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AlmeDor
{
    public class Entity_Parser_EdgeCount_Bottom
    {
        private Entity E;
        private VoxelScanBuffer P;
        private int Parser_Iterator_X = 0, Parser_Iterator_Y, Parser_Iterator_Z = 0,
            EdgeCount = 0;


        public Entity_Parser_EdgeCount_Bottom(Entity e)
        {
            E = e;
            // The layer is fixed by Y, and only X and Z move.
            Parser_Iterator_Y = E.Solid_Bottom;

            P = new VoxelScanBuffer(E.Voxels_X * E.Voxels_Z);
            ParserRegistry.List.Add(P);
        }

        public void Update()
        {
            // Same batch gate as the center-of-mass parser: the buffer is present, inactive and
            // has items past P.Complete.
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

                        // The cursor advances in both branches, so each item is one cell. With
                        // Voxels_X 4, (3,y,0) is followed by (0,y,1).
                        Parser_Iterator_X++;
                        if (Parser_Iterator_X >= E.Voxels_X)
                        {
                            Parser_Iterator_X -= E.Voxels_X;
                            Parser_Iterator_Z++;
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
                            Parser_Iterator_Z++;
                        }
                    }
                    #endregion
                }

                P.Active = true;

                // The iterators are zeroed here, but Reset sets Y back to the layer before any
                // rescan.
                if (P.Count == P.Total)
                {
                    Parser_Iterator_X = 0;
                    Parser_Iterator_Y = 0;
                    Parser_Iterator_Z = 0;

                    //Update Entity
                    if (EdgeCount > 0)
                    {
                        E.Data.Solid_BottomCount = EdgeCount;
                        ParserRegistry.List.Remove(P);
                        P = null;
                    }
                    else
                    {
                        // Solid_Bottom 7 with no solid at Y 7 becomes 6, and Reset restarts on
                        // layer 6 with EdgeCount 0.
                        E.Solid_Bottom -= 1;
                        E.Data.Solid_BottomCount = 0;
                        Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Aims the cursor at the current E.Solid_Bottom and rewinds or recreates the buffer with
        /// Active true.
        /// </summary>
        public void Reset()
        {
            Parser_Iterator_X = 0;
            Parser_Iterator_Y = E.Solid_Bottom;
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
                P = new VoxelScanBuffer(E.Voxels_X * E.Voxels_Z);
                ParserRegistry.List.Add(P);
            }

        }

        /// <summary>
        /// Drops the buffer but keeps E, so Reset can build a new one.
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
