/*
 * Forms the base of a visor: it holds the player, cursor, blend modes, tint and GUI items, leaves
 * Update and Draw to subclasses, and moves a tab focus over the items by ZOrder. Tab_Next advances
 * only while TabIndex_Locked is false, then sets it, and wraps back to 0 at TabIndex_Free; e.g.
 * with TabIndex_Free 3 the focus goes 0, 1, 2, 0.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

using AlmeDor.UI;
using AlmeDor.Cursors;
using AlmeDor.Entities;

namespace AlmeDor.UI
{
    /// <summary>
    /// User Interface - Visor Class
    /// </summary>
    public abstract class Visor
    {
        public Player Player;
        public Cursor Cursor;
        public BlendStandard PrimaryBlending;
        public BlendSpecial SecondaryBlending;
        public List<GuiRenderer.GuiElement> Items;
        public Color MainTint;
        public bool Close = false,
                    Closing = false,
                    Disposing = false,
                    TabIndex_Locked = false;
        public int TabIndex_Free = 0,
                   TabIndex_Current = 0;

        // I included this inheritance for different Visor designs
        public abstract void Update();
        public abstract void Draw();

        /// <summary>
        /// Deallocate Data from this Visor
        /// </summary>
        public void Dispose()
        {
            Disposing = false;
            Player = null;
            Cursor = null;
            // Items is emptied before the reference is dropped; the tab methods read Items, so
            // they need it non-null.
            Items.Clear();
            Items = null;
        }

        /// <summary>
        /// Selects an Item
        /// </summary>
        public void Tab_Select()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // Enables every item whose ZOrder equals TabIndex_Current and disables the rest,
                // so several items can share one tab stop.
                if (Items[i].ZOrder == TabIndex_Current)
                {
                    Items[i].IsEnabled = true;
                }
                else
                {
                    Items[i].IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Locks the Tab Index and Changes to the Next Item
        /// </summary>
        public void Tab_Next()
        {
            if (TabIndex_Locked == true)
            {
                return;
            }

            TabIndex_Locked = true;
            TabIndex_Current++;
            // TabIndex_Free marks one past the last tab stop, and reaching it wraps to 0.
            if (TabIndex_Current == TabIndex_Free)
            {
                TabIndex_Current = 0;
            }
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ZOrder == TabIndex_Current)
                {
                    Items[i].IsEnabled = true;
                }
                else
                {
                    Items[i].IsEnabled = false;
                }
            }
        }
    }
}
