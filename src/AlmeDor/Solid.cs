using System.Collections.Generic;

namespace AlmeDor
{
    /// <summary>
    /// Structure defining a solid data for a voxel.
    /// </summary>
	public struct Solid
	{
		/// <summary>
		/// Shared by all solids, separately from DataList.
		/// </summary>
		public static int ID_Total;
        /// <summary>
        /// Indexed by Solid.ID; Thruster reads Kind through this list, so every ID in use needs an
        /// entry.
        /// </summary>
        public static List<SolidRecord> DataList = new List<SolidRecord>();
        /// <summary>
        /// Structure defining solid data for a voxel.
        /// </summary>
		public struct SolidRecord
		{
            /// <summary>
            /// The name of the solid.
            /// </summary>
            public string Name;
            /// <summary>
            /// The hardness of the solid.
            /// </summary>
            public float Hardness;
            /// <summary>
            /// The kind of the solid.
            /// </summary>
            public byte Kind;
            /// <summary>
            /// Additional information of the solid.
            /// </summary>
            public string Description;

            public SolidRecord(string n, float w, byte t, string m)
			{
				Name = n;
				Hardness = w;
				Kind = t;
				Description = m;
			}
		}
        /// <summary>
        /// The Kind values that MapDataParser tells apart.
        /// </summary>
        public enum Type : byte
        {
            Mineral = 1,
            Destructable = 4,
            Thruster = 6,
        }
        public int ID;
		public float Left, Right, Top, Bottom;
		/// <summary>
		/// All four edge values start at zero; only the ID is taken from the caller.
		/// </summary>
		public Solid(int id)
		{
			ID = id;
			Left = 0.0f;
			Right = 0.0f;
			Top = 0.0f;
			Bottom = 0.0f;
		}
	}
}
