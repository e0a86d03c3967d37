/*
 * Pairs an integer ID with a shared list of gas definitions, each holding a name, a one-byte code
 * and a description. The parsers in this document look up Solid entries as Solid.DataList[ID], and
 * this struct has the same layout.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeDor
{
    public struct Gas
    {
        public int ID;
        public struct GasDefinition
        {
            public string Name;
            public byte Code;
            public string Description;

            public GasDefinition(String name, byte code, string description)
            {
                Name = name;
                Code = code;
                Description = description;
            }
        }

        public Gas(int id) { ID = id; }

        /// <summary>
        /// Static, so one list serves every Gas value, and it starts empty.
        /// </summary>
        public static List<GasDefinition> DataList = new List<GasDefinition>();
    }
}
