/*
 * Shows a menu of option groups in a left column and the options of the selected group in a right
 * column. The constructor places the element and builds one GRAPHICS group of five options, each
 * preset to the current window, render target, full screen or vertical sync setting. Update
 * hit-tests the cursor: Action1 on a group row selects it, and on an option row Action1 steps its
 * choice forward and Action2 steps it back, both wrapping and setting Modified. Draw renders
 * titles, the open group's captions and choices, and the hovered option's description. Apply
 * pushes every option's choice into the game before applying graphics changes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

using AlmeDor.UI;
using AlmeDor.Cursors;

namespace AlmeDor.UI
{
    /// <summary>
    /// User Interface - Options Menu Class
    /// </summary>
    public partial class OptionsMenu : GuiRenderer.GuiElement
    {
        /// <summary>
        /// Structure for a option list
        /// </summary>
        public sealed class OptionGroup
        {
            /// <summary>
            /// Text inside Button
            /// </summary>
            public IDisplayText Title;
            /// <summary>
            /// List of Options
            /// </summary>
            public List<OptionItem> Options = new List<OptionItem>();
            /// <summary>
            /// Which Option is Selected
            /// </summary>
            public int FocusedOption = -1;
            /// <summary>
            /// Which Option is Hovered
            /// </summary>
            public int HoveredOption = -1;

            /// <summary>
            /// Starts with no options; -1 in FocusedOption and HoveredOption means no option is
            /// focused or hovered.
            /// </summary>
            public OptionGroup(IDisplayText caption)
            {
                Title = caption;
            }
        }
        /// <summary>
        /// What an Option Sets when Applied
        /// </summary>
        public enum OptionKind
        {
            /// <summary>
            /// The three resolution kinds read the choice as a WxH string, while Fullscreen and
            /// VSync read only the choice index.
            /// </summary>
            Resolution,
            Resolution_3D,
            Resolution_HUD,
            Fullscreen,
            VSync,
        }
        /// <summary>
        /// Structure for Options
        /// </summary>
        public sealed partial class OptionItem
        {
            public OptionKind Kind;
            public List<string> Choices;
            public IDisplayText Description, Caption;
            
            /// <summary>
            /// Index into Choices; Update wraps it so it stays between 0 and Choices.Count - 1.
            /// </summary>
            public int SelectedChoice = 0;
            public OptionItem(IDisplayText caption, IDisplayText description, OptionKind kind, List<string> choices)
            {
                Caption = caption;
                Kind = kind;
                Choices = choices;
                Description = description;
            }
            /// <summary>
            /// Puts the selected choice where the game reads it, as FileUtil.LoadSettings does: a
            /// "WxH" resolution goes to the window, the 3D targets or the HUD targets, and YES turns
            /// full screen or vertical sync on.
            /// </summary>
            public void Apply()
            {
                // Split runs for every kind: "1280x720" gives 1280 and 720, while "YES" or "NO"
                // gives one part that the toggle cases never read.
                string[] size = Choices[SelectedChoice].Split('x');
                switch (Kind)
                {
                    case OptionKind.Resolution:
                        BlockadeGame.SetResolution(Convert.ToInt32(size[0]), Convert.ToInt32(size[1]));
                        break;
                    case OptionKind.Resolution_3D:
                        // The 3D resolution sizes the targets made by
                        // GeometryBuilder.CreateTargets.
                        GeometryBuilder.CreateTargets(Convert.ToInt32(size[0]), Convert.ToInt32(size[1]));
                        break;
                    case OptionKind.Resolution_HUD:
                        // The HUD resolution sizes the blur targets made by
                        // GeometryBuilder.CreateBlurTargets.
                        GeometryBuilder.CreateBlurTargets(Convert.ToInt32(size[0]), Convert.ToInt32(size[1]));
                        break;
                    case OptionKind.Fullscreen:
                        // Relies on the choices being listed YES then NO, so index 0 turns the
                        // setting on.
                        BlockadeGame.Graphics.IsFullScreen = SelectedChoice == 0;
                        break;
                    case OptionKind.VSync:
                        BlockadeGame.Graphics.SynchronizeWithVerticalRetrace = SelectedChoice == 0;
                        break;
                }
            }
        }
        #region Variables
        /// <summary>
        /// Set whenever a choice is stepped in Update and cleared by Apply.
        /// </summary>
        public bool Modified = false;
        /// <summary>
        /// List of Option Lists
        /// </summary>
        public List<OptionGroup> OptionLists = new List<OptionGroup>();
        /// <summary>
        /// BUTTON_HEIGHT spaces the group rows and OPTION_HEIGHT the option rows in hit-testing,
        /// while Draw spaces both by a literal 32, so rows line up with clicks only while both stay
        /// 32; BUTTON_X also splits the two columns.
        /// </summary>
        int BUTTON_HEIGHT = 32,
            OPTION_HEIGHT = 32,
            BUTTON_X,
            BUTTON_Y,
            BUTTON_WIDTH2,
            BUTTON_HEIGHT2;
        private Player Player;
        private Cursor Cursor;
        /// <summary>
        /// Which Option List is Selected
        /// </summary>
        private int Selected = 0;
        /// <summary>
        /// Recomputed from the cursor at the start of every Update.
        /// </summary>
        private int Hovering = -1;
        #endregion
        #region Methods
        public OptionsMenu(GuiRenderer.Element id, int x, int y, int width, int height, int x2, int y2, int width2, int height2, Cursor cursor, Player player)
        {
            ElementId = id;
            // With an atlas element, x and y are offsets from the atlas entry's position and a
            // zero width or height takes the entry's size; with None, all four are used as given.
            if (ElementId != GuiRenderer.Element.None)
            {
                int entry = (int)ElementId;
                X = GuiRenderer.AtlasEntries[entry].X() + x;
                Y = GuiRenderer.AtlasEntries[entry].Y() + y;
                Width = width == 0 ? GuiRenderer.AtlasEntries[entry].W() : width;
                Height = height == 0 ? GuiRenderer.AtlasEntries[entry].H() : height;
            }
            else
            {
                X = x;
                Y = y;
                Width = width;
                Height = height;
            }
            // x2 and y2 give the top-left of the option column, and width2 and height2 the box for
            // each option string drawn there.
            BUTTON_X = x2;
            BUTTON_Y = y2;
            BUTTON_WIDTH2 = width2;
            BUTTON_HEIGHT2 = height2;
            Cursor = cursor;
            Player = player;
            Tint = GeometryBuilder.HighlightColor;

            // Every option below is added to OptionLists[Count - 1], which is this group.
            OptionLists.Add(new OptionGroup(new EncodedText("GRAPHICS")));

            // Screen Resolution
            string current = BlockadeGame.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth.ToString() + "x" + BlockadeGame.Instance.GraphicsDevice.PresentationParameters.BackBufferHeight.ToString();
            List<string> choices = new List<string>();
            choices.Add("800x600");
            choices.Add("1024x768");
            choices.Add("1152x864");
            choices.Add("1280x720");
            choices.Add("1280x800");
            choices.Add("1280x960");
            choices.Add("1280x1024");
            choices.Add("1360x768");
            choices.Add("1366x768");
            choices.Add("1440x900");
            choices.Add("1600x900");
            choices.Add("1600x1024");
            choices.Add("1600x1200");
            choices.Add("1680x1050");
            choices.Add("1920x1080");
            OptionItem option = new OptionItem(
                new EncodedText("SCREEN RESOLUTION"),
                new EncodedText("SCREEN RESOLUTION"),
                OptionKind.Resolution,
                choices);
            OptionLists[OptionLists.Count - 1].Options.Add(option);
            // Picks the choice equal to the back buffer size; if none matches, SelectedChoice
            // stays 0, so Apply would set 800x600.
            for (int i = 0; i < choices.Count; i++)
            {
                if (choices[i] == current)
                {
                    option.SelectedChoice = i;
                }
            }

            // 3D Resolution
            current = GeometryBuilder.ReferenceWidth.ToString() + "x" + GeometryBuilder.ReferenceHeight.ToString();
            choices = new List<string>();
            choices.Add("800x600");
            choices.Add("1024x768");
            choices.Add("1152x864");
            choices.Add("1280x720");
            choices.Add("1280x800");
            choices.Add("1280x960");
            choices.Add("1280x1024");
            choices.Add("1360x768");
            choices.Add("1366x768");
            choices.Add("1440x900");
            choices.Add("1600x900");
            choices.Add("1600x1024");
            choices.Add("1600x1200");
            choices.Add("1680x1050");
            choices.Add("1920x1080");
            option = new OptionItem(
                new EncodedText("3D RESOLUTION"),
                new EncodedText("RESOLUTION OF IN-GAME GRAPHICS"),
                OptionKind.Resolution_3D,
                choices);
            OptionLists[OptionLists.Count - 1].Options.Add(option);
            // Matched against GeometryBuilder.ReferenceWidth x ReferenceHeight, with the same
            // fallback to index 0 when nothing matches.
            for (int i = 0; i < choices.Count; i++)
            {
                if (choices[i] == current)
                {
                    option.SelectedChoice = i;
                }
            }

            // HUD Resolution
            current = GeometryBuilder.BackBufferWidth.ToString() + "x" + GeometryBuilder.BackBufferHeight.ToString();
            choices = new List<string>();
            choices.Add("800x600");
            choices.Add("1024x768");
            choices.Add("1152x864");
            choices.Add("1280x720");
            choices.Add("1280x800");
            choices.Add("1280x960");
            choices.Add("1280x1024");
            choices.Add("1360x768");
            choices.Add("1366x768");
            choices.Add("1440x900");
            choices.Add("1600x900");
            choices.Add("1600x1024");
            choices.Add("1600x1200");
            choices.Add("1680x1050");
            choices.Add("1920x1080");
            option = new OptionItem(
                new EncodedText("HUD RESOLUTION"),
                new EncodedText("RESOLUTION USED FOR MENUS, USER INTERFACE, ETC."),
                OptionKind.Resolution_HUD,
                choices);
            OptionLists[OptionLists.Count - 1].Options.Add(option);
            // Matched against GeometryBuilder.BackBufferWidth x BackBufferHeight, again falling
            // back to index 0.
            for (int i = 0; i < choices.Count; i++)
            {
                if (choices[i] == current)
                {
                    option.SelectedChoice = i;
                }
            }

            // Full Screen
            choices = new List<string>();
            choices.Add("YES");
            choices.Add("NO");
            option = new OptionItem(
                new EncodedText("FULL SCREEN"),
                new EncodedText("DEFINES WHETHER OR NOT THE GAME IS IN FULLSCREEN"),
                OptionKind.Fullscreen,
                choices);
            OptionLists[OptionLists.Count - 1].Options.Add(option);
            // YES sits at index 0, so full screen maps to 0 and windowed to 1, matching the test
            // in OptionItem.Apply.
            if (BlockadeGame.Graphics.IsFullScreen)
            {
                option.SelectedChoice = 0;
            }
            else
            {
                option.SelectedChoice = 1;
            }

            // Vertical Sync
            choices = new List<string>();
            choices.Add("YES");
            choices.Add("NO");
            option = new OptionItem(
                new EncodedText("VERTICAL SYNC"),
                new EncodedText("DEFINES WHETHER OR NOT THE GAME IS USING VERTICAL SYNC"),
                OptionKind.VSync,
                choices);
            OptionLists[OptionLists.Count - 1].Options.Add(option);
            if (BlockadeGame.Graphics.SynchronizeWithVerticalRetrace)
            {
                option.SelectedChoice = 0;
            }
            else
            {
                option.SelectedChoice = 1;
            }
        }
        public override void Update()
        {
            // Defining Which Option List the Cursor is Hovering
            Hovering = -1;
            // The group column spans Cursor.X from X up to, but not including, BUTTON_X; row i
            // covers Y + 32i up to Y + 32(i + 1), e.g. with Y = 100 a cursor at 140 hovers row 1.
            if (Cursor.X >= X && Cursor.X < BUTTON_X)
            {
                for (int i = 0; i < OptionLists.Count; i++)
                {
                    if (Cursor.Y >= Y + BUTTON_HEIGHT * i && Cursor.Y < Y + BUTTON_HEIGHT * (i + 1))
                    {
                        Hovering = i;
                        // Pressed is the press-once flag, so holding the button selects only once.
                        if (Player.Controls.Action1.Pressed)
                        {
                            Selected = i;
                        }
                        break;
                    }
                }
            }

            // Checking to see if any Option List is Selected
            if (Selected == -1)
            {
                return;
            }

            // Defining Which Option is Hovered
            OptionLists[Selected].HoveredOption = -1;
            // The option column has no right edge: any cursor at or right of BUTTON_X is tested
            // against the rows.
            if (Cursor.X >= BUTTON_X)
            {
                for (int i = 0; i < OptionLists[Selected].Options.Count; i++)
                {
                    // E.g. with BUTTON_Y = 200, a cursor at 265 falls in row 2, which spans 264 to
                    // 295.
                    if (Cursor.Y >= BUTTON_Y + OPTION_HEIGHT * i && Cursor.Y < BUTTON_Y + OPTION_HEIGHT * (i + 1))
                    {
                        OptionLists[Selected].HoveredOption = i;

                        // Action1 steps forward and wraps past the last choice to 0, e.g. choice 1
                        // of 2 becomes 0; if Action2 is also pressed in the same frame the two
                        // steps cancel, but Modified stays set.
                        if (Player.Controls.Action1.Pressed)
                        {
                            Modified = true;
                            OptionLists[Selected].FocusedOption = i;
                            // Increments the Value of the Option
                            OptionLists[Selected].Options[i].SelectedChoice ++;
                            if (OptionLists[Selected].Options[i].SelectedChoice == OptionLists[Selected].Options[i].Choices.Count)
                            {
                                OptionLists[Selected].Options[i].SelectedChoice = 0;
                            }
                        }
                        if (Player.Controls.Action2.Pressed)
                        {
                            Modified = true;
                            OptionLists[Selected].FocusedOption = i;
                            // Decrements the Value of the Option
                            OptionLists[Selected].Options[i].SelectedChoice--;
                            // Stepping back from 0 gives -1, which wraps to the last choice.
                            if (OptionLists[Selected].Options[i].SelectedChoice == -1)
                            {
                                OptionLists[Selected].Options[i].SelectedChoice = OptionLists[Selected].Options[i].Choices.Count - 1;
                            }
                        }
                        break;
                    }
                }
            }
        }
        public override void Draw()
        {
            // Checking if the Transparency is Zero
            if (Tint.A == 0)
            {
                return;
            }

            GeometryBuilder.DiffuseMapParameter.SetValue(GameAssets.BoldFontTexture);

            // When IsVisible is set, this draw uses the tint with every channel, alpha included,
            // inverted, and it clears the flag so the effect lasts one frame.
            if (!IsVisible)
            {
                GeometryBuilder.TintParameter.SetValue(Tint.ToVector4());
            }
            else
            {
                IsVisible = false;
                GeometryBuilder.TintParameter.SetValue(Vector4.One - Tint.ToVector4());
            }
            // Pushes the texture and tint parameter changes to the effect before any string is
            // drawn.
            GeometryBuilder.ActiveEffect.CommitChanges();

            for (int i = 0; i < OptionLists.Count; i++)
            {
                // Group titles use the highlight color, LightBlue when hovered and White when
                // open; option rows use White when focused and LightBlue when hovered.
                Color g = GeometryBuilder.HighlightColor;
                if (Selected == i)
                {
                    for (int j = 0; j < OptionLists[i].Options.Count; j++)
                    {
                        OptionItem option = OptionLists[i].Options[j];
                        g = GeometryBuilder.HighlightColor;
                        if (OptionLists[Selected].FocusedOption == j)
                        {
                            g = Color.White;
                        }
                        else if (OptionLists[Selected].HoveredOption == j)
                        {
                            g = Color.LightBlue;
                        }
                        GuiRenderer.DrawString(BUTTON_X, BUTTON_Y + 32 * j, BUTTON_WIDTH2, BUTTON_HEIGHT2, option.Caption, 30, g);
                        // The current choice is drawn 480 pixels right of its caption on the same
                        // row.
                        GuiRenderer.DrawString(BUTTON_X + 480, BUTTON_Y + 32 * j, BUTTON_WIDTH2, BUTTON_HEIGHT2, new EncodedText(option.Choices[option.SelectedChoice]), 30, g);
                    }
                    g = Color.White;
                }
                else
                {
                    if (Hovering == i)
                    {
                        g = Color.LightBlue;
                    }
                }
                GuiRenderer.DrawString(X, Y + 32 * i, Width, Height, OptionLists[i].Title, 30, g);
            }

            // The description box sits at fixed screen coordinates, not relative to the menu.
            if(Selected != -1 && OptionLists[Selected].HoveredOption != -1)
            {
                // Draw the Overview of the Hovered Option
                GuiRenderer.DrawString(100, 580, 1080, 32,
                    OptionLists[Selected].Options[OptionLists[Selected].HoveredOption].Description, 26, GeometryBuilder.AccentColor);
            }
        }
        /// <summary>
        /// Apply Changes.
        /// </summary>
        public void Apply()
        {
            // Applies every option, changed or not, in list order, then calls
            // Graphics.ApplyChanges once after all of them have been set.
            for (int i = 0; i < OptionLists.Count; i++)
            {
                for (int j = 0; j < OptionLists[i].Options.Count; j++)
                {
                    OptionLists[i].Options[j].Apply();
                }
            }
            BlockadeGame.Graphics.ApplyChanges();
            Modified = false;
        }
        #endregion
    }
}
