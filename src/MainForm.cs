/*
 * An empty Windows Forms window titled GP; Dispose frees its component container only when called
 * with disposing true.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class MainForm : Form
{
    private System.ComponentModel.IContainer components = null;

    public MainForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Text = "GP";
    }
}
