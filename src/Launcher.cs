/*
 * Entry point that runs BlockadeGame when all three prerequisite flags are true, optionally
 * opening an editor window beside it. Otherwise it shows a message box listing the missing
 * components. Main runs on a single-threaded apartment thread, which Windows Forms windows and
 * clipboard access require.
 */
using System.Windows.Forms;
using Microsoft.Win32;

static class Launcher
{
    /// <summary>
    /// Windows Installer query that returns the install state of a product, given its product code.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msi.dll", EntryPoint = "MsiQueryProductState")]
    public static extern int MsiQueryProductState(string szProduct);

    [System.STAThread]
    static void Main(string[] args)
    {
        bool doneXNA31 = true;
        bool doneXNA32 = true;
        bool doneDOTNET35 = true;

        RegistryKey installed_versions = Registry.LocalMachine;
        installed_versions = installed_versions.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v3.5");

        if (doneXNA31 && doneXNA32 && doneDOTNET35)
        {
            using (BlockadeGame game = new BlockadeGame())
            {
                // "ui" or "textures" on the command line opens the UI property browser or the
                // texture editor beside the game, once its content is loaded.
                Form tool = null;
                // Application.Idle can fire many times, so the captured tool variable makes the
                // handler create and show the window only on its first run.
                if (args.Length > 0 && (args[0] == "ui" || args[0] == "textures"))
                    Application.Idle += delegate
                    {
                        if (tool != null)
                            return;
                        if (args[0] == "ui")
                            tool = new PropertyBrowserForm();
                        else
                            tool = new TextureEditorForm();
                        tool.Show();
                    };
                game.Run();
            }
        }
        else
        {
            string missingRedistributable = "Error: The following components are missing:";

            if (doneDOTNET35 != true)
                missingRedistributable += "\nMicrosft .NET Framework Redistributable 3.5 SP1";
            if (doneXNA31 != true)
                missingRedistributable += "\nMicrosft XNA Framework Redistributable 3.1";

            MessageBox.Show(missingRedistributable);
        }
    }
}
