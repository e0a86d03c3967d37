using System.IO;
using System.Windows.Forms;
using AlmeDor;
using Xunit;

public class ToolFormTests
{
    public ToolFormTests() { GameHost.Start(); }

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
    public void SaveLayoutThenLoadLayoutRestoresAMovedEntry()
    {
        PropertyBrowserForm form = new PropertyBrowserForm();
        GuiRenderer.AtlasEntry deck = GuiRenderer.AtlasEntries[(int)GuiRenderer.Element.ControlDeck];
        try
        {
            deck.X(33); deck.Y(44); deck.W(55); deck.H(66);
            form.SaveLayout();
            deck.X(0); deck.Y(0); deck.W(0); deck.H(0);
            form.LoadLayout();
            Assert.Equal(new[] { 33, 44, 55, 66 }, new[] { deck.X(), deck.Y(), deck.W(), deck.H() });
        }
        finally
        {
            deck.X(0); deck.Y(0); deck.W(0); deck.H(0);
            form.Dispose();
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
            Assert.Equal(128, Control<Button>(form, "m_Palette_Alpha").BackColor.R);
        }
        finally
        {
            form.Close();
        }
    }
}
