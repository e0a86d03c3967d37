using System;
using System.Collections.Generic;
using System.Linq;

namespace AlmeDor
{
    /// <summary>
    /// Represents voxel data for a BlockEntity - accessible and editable during game.
    /// </summary>
    public class Blueprint
    {
        #region Variables
        /// <summary>
        /// Default name for this BlockEntity.
        /// </summary>
        public string Path_VoxelData;
        /// <summary>
        /// Amount of shields this BlockEntity has.
        /// </summary>
        public double Shields;
        /// <summary>
        /// Amount of HP this BlockEntity has.
        /// </summary>
        public double HP;
        /// <summary>
        /// Amount of energy this BlockEntity has.
        /// </summary>
        public double Energy;
        /// <summary>
        /// The number of elements in the X dimension this BlockEntity has.
        /// </summary>
        public byte CellSize_X;
        /// <summary>
        /// The number of elements in the Y dimension this BlockEntity has.
        /// </summary>
        public byte CellSize_Y;
        /// <summary>
        /// The number of elements in the Z dimension this BlockEntity has.
        /// </summary>
        public byte CellSize_Z;

        /// <summary>
        /// The number of BlockCells in each dimension this BlockRegion has.
        /// </summary>
        public byte ChunkSize = 16;
        /// <summary>
        /// The collision radius of this BlockEntity.
        /// </summary>
        public double CollisionSphereRadius;

        /// <summary>
        /// Unique ID for this BlockEntity.
        /// </summary>
        public ulong ID = UInt64.MaxValue;

        /// <summary>
        /// Array containing Solid information for this BlockEntity.
        /// </summary>
        public List<Solid> SolidData = new List<Solid>();
        /// <summary>
        /// Array containing Liquid information for this BlockEntity.
        /// </summary>
        public List<Liquid> LiquidData = new List<Liquid>();
        /// <summary>
        /// Array containing Gas information for this BlockEntity.
        /// </summary>
        public List<Gas> GasData = new List<Gas>();
        #endregion

        #region Constructors
        /// <summary>
        /// Construct a new blueprint containing no voxel information.
        /// </summary>
        public Blueprint() { }
        /// <summary>
        /// Construct a new blueprint from a BlockEntity.
        /// </summary>
        /// <param name="e">The blueprint owner.</param>
        public Blueprint(Entity e)
        {
            Path_VoxelData = e.Name + " " + e.ID.ToString();
            CollisionSphereRadius = e.CollisionSphereRadius;

            // The chunk counts are stored in the CellSize fields. Both are bytes, so each count is
            // limited to 0 to 255.
            CellSize_X = e.Chunks_X;
            CellSize_Y = e.Chunks_Y;
            CellSize_Z = e.Chunks_Z;

            SolidData = new List<Solid>();
            LiquidData = new List<Liquid>();
            GasData = new List<Gas>();

            int i = 0;
            while (i < e.Data.SolidData.Length)
            {
                byte n = Solid.DataList[e.Data.SolidData[i].ID].Kind;
                // Entries whose Kind is 9 or 8 are skipped; every other entry is copied.
                if (n != 9 && n != 8)
                {
                    SolidData.Add(e.Data.SolidData[i]);
                }

                i++;
            }

            i = 0;
            while (i < e.Data.LiquidData.Length)
            {
                // Same rule for liquids: entries whose Code is 6 or 5 are skipped.
                byte n = Liquid.DataList[e.Data.LiquidData[i].ID].Code;
                if (n != 6 && n != 5)
                {
                    LiquidData.Add(e.Data.LiquidData[i]);
                }

                i++;
            }

            i = 0;
            while (i < e.Data.GasData.Length)
            {
                // Same rule for gases: entries whose Code is 3 or 2 are skipped.
                byte n = Gas.DataList[e.Data.GasData[i].ID].Code;
                if (n != 3 && n != 2)
                {
                    GasData.Add(e.Data.GasData[i]);
                }

                i++;
            }

            ID = e.ID;
            // Every construction registers the blueprint again. Building twice from the same
            // entity adds two entries.
            Blueprints.AvailableBlueprints.Add(this);
        }
        #endregion
    }
}
