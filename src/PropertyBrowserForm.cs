/*
 * A window for looking through the game's GUI elements and editing whichever one is selected in a
 * property grid, with the edits applied straight to the objects the game draws. On load, lstGUI
 * lists the first three element names and LoadLayout applies any saved layout. Each list's
 * selection fills the lists below it with the item's children and components, and points the grid
 * at that item. A 33 ms timer turns the game's input bindings off while this window has focus.
 * Closing the window writes the layout to UI.xml and turns the bindings back on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using System.Xml;

/// <summary>
/// This form is a property grid window to edit the UI Positioning and size.
/// The window is used internal, so editing the values  will update the in engine UI as well.
/// </summary>
public sealed class PropertyBrowserForm : Form
{
    /// <summary>
    /// Shows the object picked most recently in any list; edits go straight to that live object.
    /// </summary>
    private System.Windows.Forms.PropertyGrid pgdItem;
    private System.Windows.Forms.ListBox lstGUI;
    private System.Windows.Forms.ListBox lstItems;
    private System.Windows.Forms.Timer tmrUpdate;
    private System.Windows.Forms.ListBox lstItems_Sub1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ListBox lstItems_Sub2;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.ListBox lstItems_Sub3;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.ListBox lstItems_Sub4;
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Last seen value of ContainsFocus, so SetActive is only called when focus actually changes;
    /// starts false.
    /// </summary>
    private bool hasFocus;

    /// <summary>
    /// Creates the form and initializes all components.
    /// </summary>
    public PropertyBrowserForm()
    {
        this.InitializeComponent();
    }
    #region Event handling stuff 
    /// <summary>
    /// Event occures when the element in lstGUI was changed.
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">Event Args</param>
    private void lstGUI_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Every list below this one is cleared, since items picked under the previous element no
        // longer belong.
        this.lstItems.Items.Clear();
        this.lstItems_Sub1.Items.Clear();
        this.lstItems_Sub2.Items.Clear();
        this.lstItems_Sub3.Items.Clear();
        this.lstItems_Sub4.Items.Clear();

        // Only the visor of player index 0 is searched.
        for (int i = 0; i < UpdateScheduler.Players[0].Visor.Items.Count; i++)
        {
            // Matches the enum value of ElementId against the list position, which holds because
            // Load adds values 0, 1 and 2 in order.
            if ((int)UpdateScheduler.Players[0].Visor.Items[i].ElementId == this.lstGUI.SelectedIndex)
            {
                this.lstItems.Items.Add(UpdateScheduler.Players[0].Visor.Items[i]);
            }
        }

        // The grid shows the atlas entry for the element as a whole, not one of its items.
        this.pgdItem.SelectedObject = GuiRenderer.AtlasEntries[this.lstGUI.SelectedIndex];
    }
    /// <summary>
    /// Event occures when the element in lstItems was changed.
    /// </summary>
    /// <param name="sender">Objekt da es ausgelöst hat.</param>
    /// <param name="e">Event Daten.</param>
    private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only the lists below lstItems are cleared; its own selection stays.
        this.lstItems_Sub1.Items.Clear();
        this.lstItems_Sub2.Items.Clear();
        this.lstItems_Sub3.Items.Clear();
        this.lstItems_Sub4.Items.Clear();

        GuiRenderer.GuiElement item = (GuiRenderer.GuiElement)this.lstItems.SelectedItem;
        // Null when nothing is selected; the lists then stay empty and the grid keeps its previous
        // object.
        if (item == null) { return; }

        if (item.Children != null)
        {
            // Children go one level down, while components always go to Sub4, so Sub4 shows the
            // components of the deepest item picked.
            for (int i = 0; i < item.Children.Count; i++) { this.lstItems_Sub1.Items.Add(item.Children[i]); }
        }
        if (item.Components != null)
        {
            for (int i = 0; i < item.Components.Count; i++) { this.lstItems_Sub4.Items.Add(item.Components[i]); }
        }
        this.pgdItem.SelectedObject = this.lstItems.SelectedItem;
    }
    /// <summary>
    /// Event occures when the element in lstItem_Sub1 was changed.
    /// </summary>
    /// <param name="sender">Objekt da es ausgelöst hat.</param>
    /// <param name="e">Event Daten.</param>
    private void lstItems_Sub1_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.lstItems_Sub2.Items.Clear();
        this.lstItems_Sub3.Items.Clear();
        this.lstItems_Sub4.Items.Clear();

        // Cast assumes every child added to Sub1 is a GuiElement.
        GuiRenderer.GuiElement item = (GuiRenderer.GuiElement)this.lstItems_Sub1.SelectedItem;
        if (item == null) { return; }

        if (item.Children != null)
        {
            for (int i = 0; i < item.Children.Count; i++) { this.lstItems_Sub2.Items.Add(item.Children[i]); }
        }
        if (item.Components != null)
        {
            for (int i = 0; i < item.Components.Count; i++) { this.lstItems_Sub4.Items.Add(item.Components[i]); }
        }
        this.pgdItem.SelectedObject = this.lstItems_Sub1.SelectedItem;
    }
    /// <summary>
    /// Event occures when the element in lstItem_Sub2 was changed.
    /// </summary>
    /// <param name="sender">Objekt da es ausgelöst hat.</param>
    /// <param name="e">Event Daten.</param>
    private void lstItems_Sub2_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.lstItems_Sub3.Items.Clear();
        this.lstItems_Sub4.Items.Clear();

        GuiRenderer.GuiElement item = (GuiRenderer.GuiElement)this.lstItems_Sub2.SelectedItem;
        if (item == null) { return; }

        if (item.Children != null)
        {
            for (int i = 0; i < item.Children.Count; i++) { this.lstItems_Sub3.Items.Add(item.Children[i]); }
        }
        if (item.Components != null)
        {
            for (int i = 0; i < item.Components.Count; i++) { this.lstItems_Sub4.Items.Add(item.Components[i]); }
        }
        this.pgdItem.SelectedObject = this.lstItems_Sub2.SelectedItem;
    }
    /// <summary>
    /// Event occures when the element in lstItem_Sub3 was changed.
    /// </summary>
    /// <param name="sender">Objekt da es ausgelöst hat.</param>
    /// <param name="e">Event Daten.</param>
    private void lstItems_Sub3_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Children of a Sub3 item are not listed; only its components are shown, which ends the
        // drill-down at this depth.
        this.lstItems_Sub4.Items.Clear();

        GuiRenderer.GuiElement item = (GuiRenderer.GuiElement)this.lstItems_Sub3.SelectedItem;
        if (item == null) { return; }

        if (item.Components != null)
        {
            for (int i = 0; i < item.Components.Count; i++) { this.lstItems_Sub4.Items.Add(item.Components[i]); }
        }
        this.pgdItem.SelectedObject = this.lstItems_Sub3.SelectedItem;
    }
    /// <summary>
    /// Event occures when the element in lstItem_Sub4 was changed.
    /// </summary>
    /// <param name="sender">Objekt da es ausgelöst hat.</param>
    /// <param name="e">Event Daten.</param>
    private void lstItems_Sub4_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Sub4 holds components, so the grid edits the chosen component.
        this.pgdItem.SelectedObject = this.lstItems_Sub4.SelectedItem;
    }
    /// <summary>
    /// Event occures when the window has loaded all elements.
    /// </summary>
    /// <param name="sender">Objekt da es ausgelöst hat.</param>
    /// <param name="e">Event Daten.</param>
    private void frmUI_PropertyGrid_Load(object sender, EventArgs e)
    {
        // The count 3 must match the loop in SaveLayout, because list positions index
        // AtlasEntries.
        for (int i = 0; i < 3; i++)
        {
            this.lstGUI.Items.Add(Enum.GetName(typeof(GuiRenderer.Element), i));
        }
        // The layout is loaded only after the list is filled, so a saved file overrides the
        // default atlas values.
        this.LoadLayout();
    }
    /// <summary>
    /// Event occures when the window is closed: the ui positioning is saved.
    /// </summary>
    /// <param name="sender">Objekt da es ausgelöst hat.</param>
    /// <param name="e">Event Daten.</param>
    private void frmUI_PropertyGrid_FormClosed(object sender, FormClosedEventArgs e)
    {
        this.SaveLayout();
        // Turns the bindings back on in case the window closed while it still had focus.
        InputManager.Bindings.SetActive(true);
    }
    /// <summary>
    /// Raised every new tick to update the properties live ingame.
    /// </summary>
    /// <param name="sender">Objekt da es ausgelöst hat.</param>
    /// <param name="e">Event Daten.</param>
    private void tmrUpdate_Tick(object sender, EventArgs e)
    {
        // The game's keyboard filter takes the key messages of every window of the thread, so it
        // is off while this window holds the focus, and the grid gets the keys typed into it.
        if (this.ContainsFocus != this.hasFocus)
        {
            // Example: a click into the grid makes ContainsFocus true, so bindings go off; moving
            // focus back to the game turns them on again.
            this.hasFocus = this.ContainsFocus;
            InputManager.Bindings.SetActive(!this.hasFocus);
        }
        if (this.lstItems.SelectedItem != null)
        {
            // An exact type check, so subclasses of GUI_Image are not matched. Setting IsVisible
            // on every tick keeps the selected image shown even if the game hides it.
            if (this.lstItems.SelectedItem.GetType() == typeof(GuiRenderer.GUI_Image))
            {
                ((GuiRenderer.GUI_Image)this.lstItems.SelectedItem).IsVisible = true;
            }
        }
    }
    #endregion
    /// <summary>
    /// Saves the current ui positioning to a xml file.
    /// </summary>
    public void SaveLayout()
    {
        // Overwrites any existing UI.xml. A null encoding writes UTF-8.
        XmlTextWriter xml = new XmlTextWriter(BlockadeGame.CurrentDirectory + @"\UI.xml", null);
        
        xml.Indentation = 4;
        xml.Formatting = Formatting.Indented;

        xml.WriteStartDocument();
        xml.WriteStartElement("UI"); // Start <UI>

        // One Element per atlas entry, in index order and without an index attribute; LoadLayout
        // restores them by position alone.
        for (int i = 0; i < 3; i++)
        {
            xml.WriteStartElement("Element");

            xml.WriteAttributeString("X", GuiRenderer.AtlasEntries[i].X().ToString());
            xml.WriteAttributeString("Y", GuiRenderer.AtlasEntries[i].Y().ToString());

            xml.WriteAttributeString("Width", GuiRenderer.AtlasEntries[i].W().ToString());
            xml.WriteAttributeString("Height", GuiRenderer.AtlasEntries[i].H().ToString());

            xml.WriteEndElement();
        }

        xml.WriteEndElement(); // End <UI>
        xml.WriteEndDocument();

        // Close flushes the writer and releases the file; without it the file can be left
        // incomplete or locked.
        xml.Close();
    }
    /// <summary>
    /// Loads the ui positions from a file and applies these on the current ui.
    /// </summary>
    public void LoadLayout()
    {
        // With no file, the atlas keeps its current values.
        if (!FileUtil.FileExists(BlockadeGame.CurrentDirectory + @"\UI.xml")) { return; }

        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

        doc.Load(BlockadeGame.CurrentDirectory + @"\UI.xml");

        // Selects the root UI element of the document.
        System.Xml.XmlNodeList basenodes = doc.SelectNodes("UI");

        // Position counter shared across all children, so the nth Element is applied to atlas
        // entry n.
        int element = 0;

        foreach (System.Xml.XmlNode node in basenodes)
        {
            foreach (System.Xml.XmlNode childnode in node.ChildNodes)
            {                 
                // A missing attribute or non-numeric text throws here, and entries already set
                // stay changed.
                GuiRenderer.AtlasEntries[element].X(Convert.ToInt32(childnode.Attributes.GetNamedItem("X").InnerText));
                GuiRenderer.AtlasEntries[element].Y(Convert.ToInt32(childnode.Attributes.GetNamedItem("Y").InnerText));
                GuiRenderer.AtlasEntries[element].W(Convert.ToInt32(childnode.Attributes.GetNamedItem("Width").InnerText));
                GuiRenderer.AtlasEntries[element].H(Convert.ToInt32(childnode.Attributes.GetNamedItem("Height").InnerText));

                element++;
            }
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // components owns the timer, so disposing it also stops the ticks.
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls and wires the event handlers. The timer is enabled here, so ticks start
    /// once the message loop runs, about 30 per second.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.pgdItem = new System.Windows.Forms.PropertyGrid();
        this.lstGUI = new System.Windows.Forms.ListBox();
        this.lstItems = new System.Windows.Forms.ListBox();
        this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
        this.lstItems_Sub1 = new System.Windows.Forms.ListBox();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.lstItems_Sub2 = new System.Windows.Forms.ListBox();
        this.label5 = new System.Windows.Forms.Label();
        this.lstItems_Sub3 = new System.Windows.Forms.ListBox();
        this.label6 = new System.Windows.Forms.Label();
        this.lstItems_Sub4 = new System.Windows.Forms.ListBox();
        this.SuspendLayout();
        // 
        // pgdItem
        // 
        this.pgdItem.HelpVisible = false;
        this.pgdItem.Location = new System.Drawing.Point(362, 4);
        this.pgdItem.Name = "pgdItem";
        this.pgdItem.Size = new System.Drawing.Size(260, 512);
        this.pgdItem.TabIndex = 0;
        // 
        // lstGUI
        // 
        this.lstGUI.FormattingEnabled = true;
        this.lstGUI.Location = new System.Drawing.Point(12, 30);
        this.lstGUI.Name = "lstGUI";
        this.lstGUI.ScrollAlwaysVisible = true;
        this.lstGUI.Size = new System.Drawing.Size(169, 485);
        this.lstGUI.TabIndex = 1;
        this.lstGUI.SelectedIndexChanged += new System.EventHandler(this.lstGUI_SelectedIndexChanged);
        // 
        // lstItems
        // 
        this.lstItems.FormattingEnabled = true;
        this.lstItems.Location = new System.Drawing.Point(187, 30);
        this.lstItems.Name = "lstItems";
        this.lstItems.ScrollAlwaysVisible = true;
        this.lstItems.Size = new System.Drawing.Size(169, 82);
        this.lstItems.TabIndex = 2;
        this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
        // 
        // tmrUpdate
        // 
        this.tmrUpdate.Enabled = true;
        this.tmrUpdate.Interval = 33;
        this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
        // 
        // lstItems_Sub1
        // 
        this.lstItems_Sub1.FormattingEnabled = true;
        this.lstItems_Sub1.Location = new System.Drawing.Point(187, 130);
        this.lstItems_Sub1.Name = "lstItems_Sub1";
        this.lstItems_Sub1.ScrollAlwaysVisible = true;
        this.lstItems_Sub1.Size = new System.Drawing.Size(169, 82);
        this.lstItems_Sub1.TabIndex = 3;
        this.lstItems_Sub1.SelectedIndexChanged += new System.EventHandler(this.lstItems_Sub1_SelectedIndexChanged);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(12, 14);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(50, 13);
        this.label1.TabIndex = 4;
        this.label1.Text = "Elements";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(184, 14);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(32, 13);
        this.label2.TabIndex = 5;
        this.label2.Text = "Items";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(187, 114);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(69, 13);
        this.label3.TabIndex = 6;
        this.label3.Text = "Sub Items (1)";
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(187, 215);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(69, 13);
        this.label4.TabIndex = 8;
        this.label4.Text = "Sub Items (2)";
        // 
        // lstItems_Sub2
        // 
        this.lstItems_Sub2.FormattingEnabled = true;
        this.lstItems_Sub2.Location = new System.Drawing.Point(187, 231);
        this.lstItems_Sub2.Name = "lstItems_Sub2";
        this.lstItems_Sub2.ScrollAlwaysVisible = true;
        this.lstItems_Sub2.Size = new System.Drawing.Size(169, 82);
        this.lstItems_Sub2.TabIndex = 7;
        this.lstItems_Sub2.SelectedIndexChanged += new System.EventHandler(this.lstItems_Sub2_SelectedIndexChanged);
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(187, 316);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(69, 13);
        this.label5.TabIndex = 10;
        this.label5.Text = "Sub Items (3)";
        // 
        // lstItems_Sub3
        // 
        this.lstItems_Sub3.FormattingEnabled = true;
        this.lstItems_Sub3.Location = new System.Drawing.Point(187, 332);
        this.lstItems_Sub3.Name = "lstItems_Sub3";
        this.lstItems_Sub3.ScrollAlwaysVisible = true;
        this.lstItems_Sub3.Size = new System.Drawing.Size(169, 82);
        this.lstItems_Sub3.TabIndex = 9;
        this.lstItems_Sub3.SelectedIndexChanged += new System.EventHandler(this.lstItems_Sub3_SelectedIndexChanged);
        // 
        // label6
        // 
        this.label6.AutoSize = true;
        this.label6.Location = new System.Drawing.Point(187, 417);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(69, 13);
        this.label6.TabIndex = 12;
        this.label6.Text = "Sub Items (4)";
        // 
        // lstItems_Sub4
        // 
        this.lstItems_Sub4.FormattingEnabled = true;
        this.lstItems_Sub4.Location = new System.Drawing.Point(187, 433);
        this.lstItems_Sub4.Name = "lstItems_Sub4";
        this.lstItems_Sub4.ScrollAlwaysVisible = true;
        this.lstItems_Sub4.Size = new System.Drawing.Size(169, 82);
        this.lstItems_Sub4.TabIndex = 11;
        this.lstItems_Sub4.SelectedIndexChanged += new System.EventHandler(this.lstItems_Sub4_SelectedIndexChanged);
        // 
        // frmUI_PropertyGrid
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(634, 522);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.lstItems_Sub4);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.lstItems_Sub3);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.lstItems_Sub2);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.lstItems_Sub1);
        this.Controls.Add(this.lstItems);
        this.Controls.Add(this.lstGUI);
        this.Controls.Add(this.pgdItem);
        this.Name = "frmUI_PropertyGrid";
        this.Text = "UI_PropertyGrid";
        this.Load += new System.EventHandler(this.frmUI_PropertyGrid_Load);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmUI_PropertyGrid_FormClosed);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
