/*
 * Pairs an integer ID with a shared list of liquid definitions, each holding a name, a one-byte
 * code and a description. Solid entries are looked up elsewhere in this document as
 * Solid.DataList[ID], and this struct has the same layout.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeDor
{
    public struct Liquid
    {
        public int ID;
        public struct LiquidDefinition
        {
            public string Name;
            public byte Code;
            public string Description;

            public LiquidDefinition(String name, byte code, string description)
            {
                this.Name = name;
                this.Code = code;
                this.Description = description;
            }
        }
        public Liquid(int id) { ID = id; }

        /// <summary>
        /// Static, so every Liquid value sees the same list, and it starts empty.
        /// </summary>
        public static List<LiquidDefinition> DataList = new List<LiquidDefinition>();
    }
}
