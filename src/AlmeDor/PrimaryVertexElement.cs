/*
 * Defines a vertex of three Vector3 fields and its matching vertex declaration: position, normal
 * and texture coordinate, each 12 bytes, at offsets 0, 12 and 24.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeDor
{
    /// <summary>
    /// Local Rendering Format - Vertex Data Format
    /// </summary>
    public struct PrimaryVertexElement
    {
        public Vector3 pos;
        public Vector3 normal;
        public Vector3 texcoord;

        public PrimaryVertexElement(Vector3 pos, Vector3 normal, Vector3 texcoord)
        {
            this.pos = pos;
            this.normal = normal;
            this.texcoord = texcoord;
        }
        /// <summary>
        /// 36 is 3 fields of 3 floats of 4 bytes each; it must agree with the field layout and the
        /// offsets below.
        /// </summary>
        public static int SizeInBytes = 36;
        /// <summary>
        /// All three elements use stream 0, and each offset is the summed size of the Vector3
        /// fields before it.
        /// </summary>
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 24, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };
    }
}
