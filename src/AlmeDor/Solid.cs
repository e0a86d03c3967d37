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
            /// The mass of one block of the solid.
            /// </summary>
            public float Density;
            /// <summary>
            /// The kind of the solid.
            /// </summary>
            public byte Kind;
            /// <summary>
            /// The path of the solid's texture image, relative to the program's folder.
            /// </summary>
            public string Texture;

            public SolidRecord(string name, float density, byte kind, string texture)
			{
				Name = name;
				Density = density;
				Kind = kind;
				Texture = texture;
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
