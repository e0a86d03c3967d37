/*
 * Per-entity state shared with the parser classes: the solid material table they look up,
 * references to the seven scan parsers, and the per-face solid counts those parsers write. It has
 * no methods, so every field is set from outside. Only the Objects and Thrusters lists are created
 * here, as empty lists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace AlmeDor
{
    public class EntityData
    {
        public Texture2D[] Textures_Solids;

        /// <summary>
        /// Each cell of these three-dimensional arrays holds its own array, so cells may differ in
        /// length or stay null.
        /// </summary>
        public PrimaryVertexElement[, ,][] Vertices_Tween_Lateral_Liquid,
            Vertices_Tween_Vertical_Liquid, Vertices_Tween_Longitudinal_Liquid;

        public int[, ,][] Indices_Tween_Lateral_Liquid,
            Indices_Tween_Vertical_Liquid, Indices_Tween_Longitudinal_Liquid;

        public bool LoopFlip;
        
        public BlockChunk[, ,] Chunk;

        public List<ActorBase> Objects = new List<ActorBase>();
        public List<Thruster> Thrusters = new List<Thruster>();

        /// <summary>
        /// The parsers index this with the cast value of E.SolidType at a voxel, then use the
        /// entry's ID to index Solid.DataList.
        /// </summary>
        public Solid[] SolidData;
        public Liquid[] LiquidData;
        public Gas[] GasData;

        public Vector3 COM_Adj_Target, COM_Adj_MoveLeft, COM_Adj_MoveRight,
            COM_Adj_MoveForward, COM_Adj_MoveBackward, COM_Adj_MoveUp, COM_Adj_MoveDown,
            COM_Adj_YawLeft, COM_Adj_YawRight,
            COM_Adj_RollLeft, COM_Adj_RollRight,
            COM_Adj_PitchUp, COM_Adj_PitchDown;

        public bool Deactivating, Saving, Modified;

        public int DeactivateParser_X, DeactivateParser_Y, DeactivateParser_Z;

        public Entity_Parser_CenterOfMass Parser_COM;
        public Entity_Parser_EdgeCount_West Parser_ECW;
        public Entity_Parser_EdgeCount_East Parser_ECE;
        public Entity_Parser_EdgeCount_North Parser_ECN;
        public Entity_Parser_EdgeCount_South Parser_ECS;
        public Entity_Parser_EdgeCount_Top Parser_ECT;
        public Entity_Parser_EdgeCount_Bottom Parser_ECB;

        /// <summary>
        /// The center-of-mass parser fills these, and each edge parser overwrites its own face's
        /// count when it finishes a layer.
        /// </summary>
        public int Solid_WestCount, Solid_EastCount, Solid_NorthCount,
            Solid_SouthCount, Solid_TopCount, Solid_BottomCount;
    }
}
