/*
 * Drives the Windows Forms tool windows against live game state: the property browser lists the
 * visor's GUI elements and items, lets typed keys through the input filter and keeps grid edits in
 * UI.xml, and the texture editor steps through atlas regions. Each test reads private controls by
 * name and closes its form in finally.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlmeDor;
using Xunit;

public class ToolFormTests
{
    public ToolFormTests() { GameHost.Start(); }

    /// <summary>
    /// Reads a form's private field by name, so the strings passed must match the form's field
    /// names exactly.
    /// </summary>
    static T Control<T>(Form form, string name) { return GameHost.Field<T>(form, name); }

    [Fact]
    public void PropertyBrowserListsTheCurrentScreensElementsAndShowsTheSelectedOne()
    {
        HomeScreen home = new HomeScreen(GameHost.Player, GeometryBuilder.AccentColor);
        GameHost.Player.Visor = home;
        PropertyBrowserForm form = new PropertyBrowserForm();
        try
        {
            form.Show();
            ListBox elements = Control<ListBox>(form, "lstGUI");
            ListBox items = Control<ListBox>(form, "lstItems");
            PropertyGrid grid = Control<PropertyGrid>(form, "pgdItem");
            Assert.Equal(3, elements.Items.Count);
            // The enum value is used as the list index, so this relies on lstGUI listing elements
            // in enum order.
            elements.SelectedIndex = (int)GuiRenderer.Element.ControlDeck;
            Assert.Equal(home.Items.Count, items.Items.Count);
            items.SelectedIndex = 1;
            Assert.Same(home.Items[1], grid.SelectedObject);
            Assert.Equal(home.Items[1].Y, (float)grid.SelectedGridItem.Parent.GridItems["Y"].Value);
        }
        finally
        {
            form.Close();
            File.Delete(Path.Combine(GameHost.Directory, "UI.xml"));
        }
    }

    [Fact]
    public void BrowserGetsTheKeysTypedIntoItAndKeepsAnEntrySetInItsGridInUIXml()
    {
        IMessageFilter filter = InputManager.Bindings;
        GuiRenderer.AtlasEntry deck = GuiRenderer.AtlasEntries[(int)GuiRenderer.Element.ControlDeck];
        PropertyBrowserForm form = new PropertyBrowserForm();
        try
        {
            form.Show();
            Control<ListBox>(form, "lstGUI").SelectedIndex = (int)GuiRenderer.Element.ControlDeck;
            PropertyGrid grid = Control<PropertyGrid>(form, "pgdItem");
            grid.Focus();
            // Pumps the message loop briefly so the focus change is handled before the key message
            // is filtered.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
            // A key-down for '4' addressed to the grid; the filter returning false lets it reach
            // the grid instead of consuming it.
            Message typed = Message.Create(grid.Handle, 0x100, (IntPtr)'4', (IntPtr)1);
            Assert.False(filter.PreFilterMessage(ref typed));

            GridItem top = grid.SelectedGridItem.Parent.GridItems["Top"];
            top.PropertyDescriptor.SetValue(grid.SelectedObject, top.PropertyDescriptor.Converter.ConvertFromString("44"));
            form.Close();
            // The matching key-up is sent after the form is closed, and this time the filter
            // consumes it.
            Message released = Message.Create(IntPtr.Zero, 0x101, (IntPtr)'4', (IntPtr)unchecked((int)0xC0000001));
            Assert.True(filter.PreFilterMessage(ref released));

            // Y is zeroed before reopening, so reading 44 shows the value came back from UI.xml,
            // not from memory.
            deck.Y(0);
            form = new PropertyBrowserForm();
            form.Show();
            Assert.Equal(44, deck.Y());
        }
        finally
        {
            deck.Y(0);
            form.Close();
            File.Delete(Path.Combine(GameHost.Directory, "UI.xml"));
        }
    }

    [Fact]
    public void TextureEditorStepsToTheNextAtlasTexture()
    {
        TextureEditorForm form = new TextureEditorForm();
        try
        {
            form.Show();
            Assert.Equal("Texture - None", form.Text);
            Assert.NotEmpty(GameAssets.AtlasRegions);
            Control<Button>(form, "m_Set_TexTool_Frame_Right").PerformClick();
            Assert.Equal("Texture - 0", form.Text);
            Assert.Equal("TEX FORMAT: COLOR", Control<Label>(form, "m_Label_Format").Text);
            System.Drawing.Bitmap shown = GameHost.Field<System.Drawing.Bitmap>(form, "m_Bitmap_00");
            Assert.Equal(GameAssets.AtlasRegions[0].Texture.Width, shown.Width);

            Control<VScrollBar>(form, "m_Set_TexTool_Transparency").Value = 8;
            // Transparency 8 is expected to show as red channel 128 on the alpha palette button.
            Assert.Equal(128, Control<Button>(form, "m_Palette_Alpha").BackColor.R);
        }
        finally
        {
            form.Close();
        }
    }
}
