/*
 * Holds one cubic section of a voxel entity and turns its solid voxels into a textured triangle
 * mesh. From its chunk coordinates and the entity's ChunkSize, each chunk knows which voxel range
 * it covers. BuildFullMesh_Entity walks that range and looks up each voxel's Kind through the
 * entity's SolidData and Solid.DataList. For each face whose neighbour has Kind 0 or 9, or lies
 * outside the entity, it emits a four-vertex quad drawn as two triangles. Vertices and indices are
 * gathered in static lists shared by all chunks, copied into the chunk's own arrays, then cleared,
 * so builds must run one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeDor
{
    /// <summary>
    /// Represents a single chunk of a BlockEntity.
    /// </summary>
    public class BlockChunk
    {
        #region Static Variables
        /// <summary>
        /// Static vertex representation for a BlockEntity chunk.
        /// </summary>
        public static List<VertexPositionNormalTexture> VertexStream_Core_Solid = new List<VertexPositionNormalTexture>();
        /// <summary>
        /// Static vertex representation for a BlockEntity chunk.
        /// </summary>
        public static List<PrimaryVertexElement> VertexStream_Core_Liquid = new List<PrimaryVertexElement>();
        /// <summary>
        /// Static indice representation for a BlockEntity chunk.
        /// </summary>
        public static List<int> IndiceStream_Core_Solid = new List<int>();
        /// <summary>
        /// Static indice representation for a BlockEntity chunk.
        /// </summary>
        public static List<int> IndiceStream_Core_Liquid = new List<int>();

        /// <summary>
        /// Static vertex representation for a BlockEntity chunk.
        /// </summary>
        public static List<PrimaryVertexElement> VertexStream_Tween_Left_Liquid = new List<PrimaryVertexElement>();
        /// <summary>
        /// Static vertex representation for a BlockEntity chunk.
        /// </summary>
        public static List<PrimaryVertexElement> VertexStream_Tween_Right_Liquid = new List<PrimaryVertexElement>();
        /// <summary>
        /// Static vertex representation for a BlockEntity chunk.
        /// </summary>
        public static List<PrimaryVertexElement> VertexStream_Tween_Forward_Liquid = new List<PrimaryVertexElement>();
        /// <summary>
        /// Static vertex representation for a BlockEntity chunk.
        /// </summary>
        public static List<PrimaryVertexElement> VertexStream_Tween_Backward_Liquid = new List<PrimaryVertexElement>();
        /// <summary>
        /// Static vertex representation for a BlockEntity chunk.
        /// </summary>
        public static List<PrimaryVertexElement> VertexStream_Tween_Up_Liquid = new List<PrimaryVertexElement>();
        /// <summary>
        /// Static vertex representation for a BlockEntity chunk.
        /// </summary>
        public static List<PrimaryVertexElement> VertexStream_Tween_Down_Liquid = new List<PrimaryVertexElement>();

        /// <summary>
        /// Static indice representation for a BlockEntity chunk.
        /// </summary>
        public static List<int> IndiceStream_Tween_Left_Liquid = new List<int>();
        /// <summary>
        /// Static indice representation for a BlockEntity chunk.
        /// </summary>
        public static List<int> IndiceStream_Tween_Right_Liquid = new List<int>();
        /// <summary>
        /// Static indice representation for a BlockEntity chunk.
        /// </summary>
        public static List<int> IndiceStream_Tween_Forward_Liquid = new List<int>();
        /// <summary>
        /// Static indice representation for a BlockEntity chunk.
        /// </summary>
        public static List<int> IndiceStream_Tween_Backward_Liquid = new List<int>();
        /// <summary>
        /// Static indice representation for a BlockEntity chunk.
        /// </summary>
        public static List<int> IndiceStream_Tween_Up_Liquid = new List<int>();
        /// <summary>
        /// Static indice representation for a BlockEntity chunk.
        /// </summary>
        public static List<int> IndiceStream_Tween_Down_Liquid = new List<int>();

        /// <summary>
        /// Maximum number of vertice updates per thread. Set to 999 by default.
        /// </summary>
        public static int UpdateRange = 999;

        /// <summary>
        /// Static jagged tween vertice buffer.
        /// </summary>
        public static PrimaryVertexElement[,,][] Vertices_Tween_Horizontal_Liquid;
        /// <summary>
        /// Static jagged tween vertice buffer.
        /// </summary>
        public static PrimaryVertexElement[,,][] Vertices_Tween_Vertical_Liquid;
        /// <summary>
        /// Static jagged tween vertice buffer.
        /// </summary>
        public static PrimaryVertexElement[,,][] Vertices_Tween_Z_Liquid;
        /// <summary>
        /// Static jagged tween indice buffer.
        /// </summary>
        public static int[,,][] Indices_Tween_Horizontal_Liquid;
        /// <summary>
        /// Static jagged tween indice buffer.
        /// </summary>
        public static int[,,][] Indices_Tween_Vertical_Liquid;
        /// <summary>
        /// Static jagged tween indice buffer.
        /// </summary>
        public static int[,,][] Indices_Tween_Z_Liquid;
        #endregion

        #region Variables
        /// <summary>
        /// World-space X coordinate of this BlockChunk.
        /// </summary>
        public int X;
        /// <summary>
        /// World-space Y coordinate of this BlockChunk.
        /// </summary>
        public int Y;
        /// <summary>
        /// World-space Z coordinate of this BlockChunk.
        /// </summary>
        public int Z;

        /// <summary>
        /// Chunk-space X coordinate of this BlockChunk.
        /// </summary>
        public int Chunk_X;
        /// <summary>
        /// Chunk-space Y coordinate of this BlockChunk.
        /// </summary>
        public int Chunk_Y;
        /// <summary>
        /// Chunk-space Z coordinate of this BlockChunk.
        /// </summary>
        public int Chunk_Z;
        /// <summary>
        /// Linear chunk-space coordinate of this BlockChunk.
        /// </summary>
        public int Index;

        /// <summary>
        /// The parent BlockEntity.
        /// </summary>
        public Entity Entity;
        /// <summary>
        /// Whether or not this BlockChunk's Vertex and Index buffers require rebuilding.
        /// </summary>
        public bool Rebuild_Mesh;
        /// <summary>
        /// Whether or not this BlockChunk's Tween buffers require rebuilding.
        /// </summary>
        public bool Rebuild_Liquid;
        /// <summary>
        /// Whether or not this BlockChunk is contained within the camera view frustum.
        /// </summary>
        public bool In_View;
        /// <summary>
        /// The array of solid vertices in this BlockChunk.
        /// </summary>
        public VertexPositionNormalTexture[] Vertices_Core_Solid;
        /// <summary>
        /// The array of liquid PrimaryVertexElements in this BlockChunk.
        /// </summary>
        public PrimaryVertexElement[] Vertices_Core_Liquid;
        /// <summary>
        /// The array of solid indices in this BlockChunk.
        /// </summary>
        public int[] Indices_Core_Solid;
        /// <summary>
        /// The array of liquid indices in this BlockChunk.
        /// </summary>
        public int[] Indices_Core_Liquid;
        #endregion

        #region Constructor
        /// <summary>
        /// Construct a new BlockChunk.
        /// </summary>
        /// <param name="e">Parent BlockEntity.</param>
        /// <param name="x">Chunk X coordinate.</param>
        /// <param name="y">Chunk Y coordinate.</param>
        /// <param name="z">Chunk Z coordinate.</param>
        public BlockChunk(Entity e, int x, int y, int z)
        {
            // The entity is stored first because the world-space origin computed below reads
            // Entity.ChunkSize.
            Entity = e;

            // Chunk coordinates count whole chunks, not voxels; the build compares them against
            // the entity's chunk counts.
            Chunk_X = x;
            Chunk_Y = y;
            Chunk_Z = z;

            // The world origin is the chunk coordinate scaled by ChunkSize. With ChunkSize 16,
            // chunk (2, 0, 1) starts at voxel (32, 0, 16), so BuildFullMesh_Entity covers voxels
            // 32..47, 0..15 and 16..31.
            X = (Chunk_X * Entity.ChunkSize);
            Y = (Chunk_Y * Entity.ChunkSize);
            Z = (Chunk_Z * Entity.ChunkSize);

            // Until a full build runs, the chunk holds one quad facing Vector3.Left. It is placed
            // at the chunk coordinates rather than world coordinates, and its texture coordinates
            // span the full 0..1 range. Unlike the full build, y is not negated here.
            VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                        new Vector3((float)x - 0.5f, (float)y + 0.5f, (float)z - 0.5f), 
                        Vector3.Left, 
                        new Vector2(0.0f, 0.0f)));
            VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                        new Vector3((float)x - 0.5f, (float)y + 0.5f, (float)z + 0.5f), 
                        Vector3.Left, 
                        new Vector2(1.0f, 0.0f)));

            // The second pair forms the lower edge at y - 0.5, so vertices 0..3 are top-near,
            // top-far, bottom-near and bottom-far in Z.
            VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                        new Vector3((float)x - 0.5f, (float)y - 0.5f, (float)z - 0.5f), 
                        Vector3.Left, 
                        new Vector2(0.0f, 1.0f)));
            VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                        new Vector3((float)x - 0.5f, (float)y - 0.5f, (float)z + 0.5f), 
                        Vector3.Left, 
                        new Vector2(1.0f, 1.0f)));

            // Triangles (0,1,2) and (1,3,2) cover the quad. The indices start at 0 because the
            // shared lists are expected to be empty when a constructor runs, which holds only if
            // every earlier user cleared them.
            IndiceStream_Core_Solid.Add(0);
            IndiceStream_Core_Solid.Add(1);
            IndiceStream_Core_Solid.Add(2);

            IndiceStream_Core_Solid.Add(1);
            IndiceStream_Core_Solid.Add(3);
            IndiceStream_Core_Solid.Add(2);

            // ToArray gives this chunk arrays of its own, which is what allows the shared lists to
            // be cleared and reused by the next chunk.
            Vertices_Core_Solid = VertexStream_Core_Solid.ToArray();
            Indices_Core_Solid = IndiceStream_Core_Solid.ToArray();

            // The static lists must be left empty; otherwise the next chunk's mesh would begin
            // with these four vertices and its indices would point at the wrong ones.
            VertexStream_Core_Solid.Clear();
            IndiceStream_Core_Solid.Clear();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose this BlockChunk's mesh buffers.
        /// </summary>
        public void Dispose()
        {
            // Only the references are dropped. The chunk can be built again afterwards, and until
            // then any reader of these arrays gets null.
            Vertices_Core_Solid = null;
            Indices_Core_Solid = null;
            Vertices_Core_Liquid = null;
            Indices_Core_Liquid = null;
        }
        #endregion

        #region BuildMesh - Entity
        /// <summary>
        /// These neighbour flags are static, like the offsets and loop positions below, so every
        /// BlockChunk shares one copy and only one build may run at a time.
        /// </summary>
        static bool hasChunkLeft = false;
        static bool hasChunkRight = false;
        static bool hasChunkForward = false;
        static bool hasChunkBackward = false;
        static bool hasChunkUp = false;
        static bool hasChunkDown = false;

        /// <summary>
        /// solidOffset is the array index of the first vertex of the next quad; it grows by 4 for
        /// each emitted face.
        /// </summary>
        static int solidOffset;
        static int offset1;
        static int offset2;
        static int offset3;
        static int offset4;
        static int offset5;
        static int offset6;
        static int offset7;

        /// <summary>
        /// The loop positions are static fields rather than locals, so after a build they keep the
        /// end values of the last chunk processed.
        /// </summary>
        static int posX;
        static int posY;
        static int posZ;
        /// <summary>
        /// Build the Solid VertexPositionNormalTexture and indice arrays for this BlockChunk.
        /// </summary>
        public void BuildFullMesh_Entity()
        {
            // All four arrays are dropped at the start, so during the build readers see null
            // rather than the old mesh. Only the two solid arrays are filled again at the end; the
            // liquid arrays stay null after this method.
            Vertices_Core_Solid = null;
            Vertices_Core_Liquid = null;

            Indices_Core_Solid = null;
            Indices_Core_Liquid = null;

            // Each flag compares one chunk coordinate with 0 or with an entity chunk count minus
            // 1; for example, Chunk_X 0 makes hasChunkLeft false.
            hasChunkLeft = (Chunk_X > 0);
            hasChunkRight = (Chunk_X < (Entity.Chunks_X - 1));
            hasChunkForward = (Chunk_Z > 0);
            hasChunkBackward = (Chunk_Z < (Entity.Chunks_Y - 1));
            hasChunkUp = (Chunk_Y > 0);
            hasChunkDown = (Chunk_Y < (Entity.Chunks_Z - 1));
            
            // Float copies of the integer voxel position feed the vertex positions, which lie at
            // plus or minus 0.5 around the voxel centre.
            float vx, vy, vz;

            // The end bounds are exclusive, so each axis covers exactly ChunkSize voxels from the
            // chunk's world origin.
            int endX = X + Entity.ChunkSize;
            int endY = Y + Entity.ChunkSize;
            int endZ = Z + Entity.ChunkSize;

            // The counter restarts at 0 because vertex indices are relative to this chunk's own
            // array, which starts empty.
            solidOffset = 0;
            offset1 = 0;
            offset2 = 0;
            offset3 = 0;
            offset4 = 0;
            offset5 = 0;
            offset6 = 0;
            offset7 = 0;

            // The X, then Y, then Z loop order sets the order of quads in the output arrays.
            // Within one voxel, faces are tested in the order -X, +X, -Z, +Z, -Y, +Y.
            for (posX = X; posX < endX; posX++)
            {
                for (posY = Y; posY < endY; posY++)
                {
                    for (posZ = Z; posZ < endZ; posZ++)
                    {
                        // Y is negated when vertices are placed, so a larger posY lies lower in
                        // model space. For that reason the face with normal Up checks posY - 1,
                        // and the face with normal Down checks posY + 1.
                        vx = posX;
                        vy = posY;
                        vz = posZ;

                        // The voxel's SolidType value indexes the entity's SolidData, and that
                        // Solid's ID indexes the global Solid.DataList, whose Kind decides whether
                        // any faces are drawn. The same Solid supplies the texture rectangle
                        // (Left, Right, Top, Bottom) used by every face of this voxel.
                        Solid so = Entity.Data.SolidData[(int)Entity.SolidType[posX, posY, posZ]];
                        byte type_this = Solid.DataList[so.ID].Kind;
                        // Voxels whose Kind is 0 or 9 get no faces at all.
                        if (type_this != 0 && type_this != 9)
                        {
                            // type_next holds the neighbour's Kind for each of the six tests in
                            // turn and is reassigned before every comparison.
                            byte type_next;
                            // A face is emitted only when the neighbour's Kind is 0 or 9. At the
                            // entity edge the neighbour counts as 9, so outer faces are always
                            // drawn. The check uses whole-entity bounds, not chunk bounds, so
                            // faces between two chunks are culled when both voxels are filled.
                            if (posX > 0)
                            {
                                // The neighbour's Kind comes from the same two-step lookup as the
                                // voxel's own, one voxel toward -X.
                                type_next = Solid.DataList[Entity.Data.SolidData[(int)Entity.SolidType[posX - 1, posY, posZ]].ID].Kind;
                            }
                            else { type_next = 9; }
                            // The -X face lies in the plane x - 0.5. Its corners run top-near,
                            // top-far, bottom-near, bottom-far in Z, with U going Left to Right
                            // along +Z and V going Top to Bottom.
                            if (type_next == 0 || type_next == 9)
                            {
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy + 0.5f, vz - 0.5f),
                                        Vector3.Left,
                                        new Vector2(so.Left, so.Top)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy + 0.5f, vz + 0.5f),
                                        Vector3.Left,
                                        new Vector2(so.Right, so.Top)));

                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy - 0.5f, vz - 0.5f),
                                        Vector3.Left,
                                        new Vector2(so.Left, so.Bottom)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy - 0.5f, vz + 0.5f),
                                        Vector3.Left,
                                        new Vector2(so.Right, so.Bottom)));

                                // Each face adds triangles (3,2,1) and (0,1,2) relative to
                                // solidOffset. With solidOffset 8, this writes 11,10,9 and then
                                // 8,9,10, splitting the quad along its 1-2 diagonal. Every face
                                // block uses this same pattern, so the corner order inside a block
                                // sets the winding.
                                IndiceStream_Core_Solid.Add(solidOffset + 3);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);

                                IndiceStream_Core_Solid.Add(solidOffset);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);

                                // Advancing past the four new vertices keeps the next face's
                                // indices on its own vertices, so the mesh always holds six
                                // indices for every four vertices.
                                solidOffset += 4;
                            }
                            // A +X neighbour is read only below the entity's last voxel column,
                            // Voxels_X - 1; past that the face is drawn.
                            if (posX < Entity.Voxels_X - 1)
                            {
                                type_next = Solid.DataList[Entity.Data.SolidData[(int)Entity.SolidType[posX + 1, posY, posZ]].ID].Kind;
                            }
                            else { type_next = 9; }
                            if (type_next == 0 || type_next == 9)
                            {
                                // Corners here run from z + 0.5 to z - 0.5, the reverse of the -X
                                // face, so the texture's Left edge falls on the +Z side of this
                                // face.
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy + 0.5f, vz + 0.5f),
                                        Vector3.Right,
                                        new Vector2(so.Left, so.Top)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy + 0.5f, vz - 0.5f),
                                        Vector3.Right,
                                        new Vector2(so.Right, so.Top)));

                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy - 0.5f, vz + 0.5f),
                                        Vector3.Right,
                                        new Vector2(so.Left, so.Bottom)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy - 0.5f, vz - 0.5f),
                                        Vector3.Right,
                                        new Vector2(so.Right, so.Bottom)));

                                IndiceStream_Core_Solid.Add(solidOffset + 3);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);

                                IndiceStream_Core_Solid.Add(solidOffset);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);

                                solidOffset += 4;
                            }
                            // The -Z face lies in the plane z - 0.5, and its normal is Forward
                            // because that vector points along -Z.
                            if (posZ > 0)
                            {
                                type_next = Solid.DataList[Entity.Data.SolidData[(int)Entity.SolidType[posX, posY, posZ - 1]].ID].Kind;
                            }
                            else { type_next = 9; }
                            if (type_next == 0 || type_next == 9)
                            {
                                // Corners run from x + 0.5 to x - 0.5 here, so Left maps to the +X
                                // edge; the +Z face below maps Left to the -X edge.
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy + 0.5f, vz - 0.5f),
                                        Vector3.Forward,
                                        new Vector2(so.Left, so.Top)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy + 0.5f, vz - 0.5f),
                                        Vector3.Forward,
                                        new Vector2(so.Right, so.Top)));

                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy - 0.5f, vz - 0.5f),
                                        Vector3.Forward,
                                        new Vector2(so.Left, so.Bottom)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy - 0.5f, vz - 0.5f),
                                        Vector3.Forward,
                                        new Vector2(so.Right, so.Bottom)));

                                IndiceStream_Core_Solid.Add(solidOffset + 3);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);

                                IndiceStream_Core_Solid.Add(solidOffset);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);

                                solidOffset += 4;
                            }
                            // The +Z test uses the same rule against the entity's last voxel
                            // layer, Voxels_Z - 1.
                            if (posZ < Entity.Voxels_Z - 1)
                            {
                                type_next = Solid.DataList[Entity.Data.SolidData[(int)Entity.SolidType[posX, posY, posZ + 1]].ID].Kind;
                            }
                            else { type_next = 9; }
                            if (type_next == 0 || type_next == 9)
                            {
                                // The +Z face lies in the plane z + 0.5 with normal Backward, the
                                // +Z direction.
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy + 0.5f, vz + 0.5f),
                                        Vector3.Backward,
                                        new Vector2(so.Left, so.Top)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy + 0.5f, vz + 0.5f),
                                        Vector3.Backward,
                                        new Vector2(so.Right, so.Top)));

                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy - 0.5f, vz + 0.5f),
                                        Vector3.Backward,
                                        new Vector2(so.Left, so.Bottom)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy - 0.5f, vz + 0.5f),
                                        Vector3.Backward,
                                        new Vector2(so.Right, so.Bottom)));

                                IndiceStream_Core_Solid.Add(solidOffset + 3);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);

                                IndiceStream_Core_Solid.Add(solidOffset);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);

                                solidOffset += 4;
                            }
                            // The Up face sits at -vy + 0.5, the higher side in model space.
                            // Because of the negation, its neighbour is posY - 1, and row 0 always
                            // gets this face.
                            if (posY > 0)
                            {
                                type_next = Solid.DataList[Entity.Data.SolidData[(int)Entity.SolidType[posX, posY - 1, posZ]].ID].Kind;
                            }
                            else { type_next = 9; }
                            if (type_next == 0 || type_next == 9)
                            {
                                // A solid with ID 51 takes the texture rectangle for this face
                                // from the next SolidData entry, at its SolidType value plus 1, so
                                // that entry must exist. Its V coordinates also run Bottom at +Z
                                // and Top at -Z, the reverse of the other branch.
                                if (so.ID == 51)
                                {
                                    Solid sn = Entity.Data.SolidData[Entity.SolidType[posX, posY, posZ] + 1];
                                    // The corner positions match the other branch exactly, so the
                                    // two branches differ only in texture source and V direction.
                                    VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                            new Vector3(vx + 0.5f, -vy + 0.5f, vz + 0.5f),
                                            Vector3.Up,
                                            new Vector2(sn.Left, sn.Bottom)));
                                    VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                            new Vector3(vx - 0.5f, -vy + 0.5f, vz + 0.5f),
                                            Vector3.Up,
                                            new Vector2(sn.Right, sn.Bottom)));

                                    VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                            new Vector3(vx + 0.5f, -vy + 0.5f, vz - 0.5f),
                                            Vector3.Up,
                                            new Vector2(sn.Left, sn.Top)));
                                    VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                            new Vector3(vx - 0.5f, -vy + 0.5f, vz - 0.5f),
                                            Vector3.Up,
                                            new Vector2(sn.Right, sn.Top)));

                                    IndiceStream_Core_Solid.Add(solidOffset + 3);
                                    IndiceStream_Core_Solid.Add(solidOffset + 2);
                                    IndiceStream_Core_Solid.Add(solidOffset + 1);

                                    IndiceStream_Core_Solid.Add(solidOffset);
                                    IndiceStream_Core_Solid.Add(solidOffset + 1);
                                    IndiceStream_Core_Solid.Add(solidOffset + 2);
                                }
                                else
                                {
                                    VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                            new Vector3(vx + 0.5f, -vy + 0.5f, vz + 0.5f),
                                            Vector3.Up,
                                            new Vector2(so.Left, so.Top)));
                                    VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                            new Vector3(vx - 0.5f, -vy + 0.5f, vz + 0.5f),
                                            Vector3.Up,
                                            new Vector2(so.Right, so.Top)));

                                    VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                            new Vector3(vx + 0.5f, -vy + 0.5f, vz - 0.5f),
                                            Vector3.Up,
                                            new Vector2(so.Left, so.Bottom)));
                                    VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                            new Vector3(vx - 0.5f, -vy + 0.5f, vz - 0.5f),
                                            Vector3.Up,
                                            new Vector2(so.Right, so.Bottom)));

                                    IndiceStream_Core_Solid.Add(solidOffset + 3);
                                    IndiceStream_Core_Solid.Add(solidOffset + 2);
                                    IndiceStream_Core_Solid.Add(solidOffset + 1);

                                    IndiceStream_Core_Solid.Add(solidOffset);
                                    IndiceStream_Core_Solid.Add(solidOffset + 1);
                                    IndiceStream_Core_Solid.Add(solidOffset + 2);
                                }
                                // The offset advance sits after both branches so that either one
                                // accounts for its four vertices.
                                solidOffset += 4;
                            }
                            // The Down face at -vy - 0.5 checks posY + 1, the voxel below it in
                            // model space, up to the entity's last row, Voxels_Y - 1.
                            if (posY < Entity.Voxels_Y - 1)
                            {
                                type_next = Solid.DataList[Entity.Data.SolidData[(int)Entity.SolidType[posX, posY + 1, posZ]].ID].Kind;
                            }
                            else { type_next = 9; }
                            if (type_next == 0 || type_next == 9)
                            {
                                // Corners are listed from x - 0.5 first, the reverse of the Up
                                // face, which flips the winding. Each corner still gets the same
                                // texture coordinates by position, so the texture lies on this
                                // plane as on the top face: x + 0.5 takes Left and z + 0.5 takes
                                // Top.
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy - 0.5f, vz + 0.5f),
                                        Vector3.Down,
                                        new Vector2(so.Right, so.Top)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy - 0.5f, vz + 0.5f),
                                        Vector3.Down,
                                        new Vector2(so.Left, so.Top)));

                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx - 0.5f, -vy - 0.5f, vz - 0.5f),
                                        Vector3.Down,
                                        new Vector2(so.Right, so.Bottom)));
                                VertexStream_Core_Solid.Add(new VertexPositionNormalTexture(
                                        new Vector3(vx + 0.5f, -vy - 0.5f, vz - 0.5f),
                                        Vector3.Down,
                                        new Vector2(so.Left, so.Bottom)));

                                IndiceStream_Core_Solid.Add(solidOffset + 3);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);

                                IndiceStream_Core_Solid.Add(solidOffset);
                                IndiceStream_Core_Solid.Add(solidOffset + 1);
                                IndiceStream_Core_Solid.Add(solidOffset + 2);

                                solidOffset += 4;
                            }
                        }
                    }
                }
            }

            // A chunk with no visible faces ends with empty arrays here, not null.
            Vertices_Core_Solid = VertexStream_Core_Solid.ToArray();
            Indices_Core_Solid = IndiceStream_Core_Solid.ToArray();

            // The next build or constructor starts its indices at 0 and relies on these lists
            // being empty.
            VertexStream_Core_Solid.Clear();
            IndiceStream_Core_Solid.Clear();
        }
        #endregion
    }
}
