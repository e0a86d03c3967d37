/*
 * Exercises RegistrationScreen input. Keys are fed as Windows messages straight into
 * InputManager.Bindings, the program's IMessageFilter, and frames are run so the focused field
 * takes the characters. Other tests fill the fields directly and click Activate, paste from the
 * clipboard into the key field, and click the link that hands a site name to an opener found on
 * PATH. The constructor makes a new screen the visor and runs 31 frames before any click.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlmeDor;
using Xunit;

public class RegistrationTests
{
    Player player;
    RegistrationScreen screen;

    public RegistrationTests()
    {
        GameHost.Start();
        player = GameHost.Player;
        screen = new RegistrationScreen(player);
        player.Visor = screen;
        GameHost.Frames(screen, 31, 0, 0);
    }

    /// <summary>
    /// One frame as the program runs it: the screen updates, then the frame's characters are
    /// cleared from the filter's queue.
    /// </summary>
    void Frame()
    {
        GameHost.Frames(screen, 1, 0, 0);
        // Clearing after the frame keeps a frame's characters from being seen again in a later
        // frame.
        InputManager.Bindings.GetEventQueue().Clear();
    }

    /// <summary>
    /// Hands one key to the program's own filter as Windows Forms hands it (key-down, its
    /// character, key-up), runs the frame, then a frame with no key, as after a release.
    /// </summary>
    void Type(int virtualKey, char character)
    {
        IMessageFilter filter = InputManager.Bindings;
        // 0x100, 0x102 and 0x101 are the Win32 WM_KEYDOWN, WM_CHAR and WM_KEYUP messages. A true
        // result from PreFilterMessage means the filter consumed the message.
        Message down = Message.Create(IntPtr.Zero, 0x100, (IntPtr)virtualKey, (IntPtr)1);
        Message typed = Message.Create(IntPtr.Zero, 0x102, (IntPtr)character, (IntPtr)1);
        // The key-up lParam sets the top two bits, the previous-state and transition flags of a
        // release, along with a repeat count of 1.
        Message up = Message.Create(IntPtr.Zero, 0x101, (IntPtr)virtualKey, (IntPtr)unchecked((int)0xC0000001));
        Assert.True(filter.PreFilterMessage(ref down));
        Assert.True(filter.PreFilterMessage(ref typed));
        Assert.True(filter.PreFilterMessage(ref up));
        Frame();
        Frame();
    }

    void Type(string text)
    {
        // For letters, the upper-case character equals the Windows virtual-key code, so 'a' is
        // sent as key 0x41 with character 'a'.
        foreach (char c in text) Type(char.ToUpperInvariant(c), c);
    }

    [Fact]
    public void TypedKeysReachTheFocusedFieldTabMovesOnAndBackspaceDeletes()
    {
        // The click at (500, 230) focuses the first-name field. Tab then moves to the last name,
        // backspace deletes its last letter, and enter moves on to the email field.
        GameHost.ClickFrame(screen, 500, 230);
        Type("Ann");
        Type(0x09, '\t');
        Type("Lee");
        Type(0x08, (char)8);
        Assert.Equal("Ann", screen.FirstNameField.Text);
        Assert.Equal("Le", screen.LastNameField.Text);
        Type(0x0D, '\r');
        Type("Mail");
        Assert.Equal("Mail", screen.EmailField.Text);
    }

    [Fact]
    public void ActivateWithAMadeUpKeyShowsInvalidAndStaysLite()
    {
        string licence = Path.Combine(GameHost.Directory, "Content", "textures", "Thumbs.db");
        ActivationScreen activate = (ActivationScreen)screen.Items[2];

        screen.FirstNameField.Text = "Ann";
        screen.LastNameField.Text = "Lee";
        screen.EmailField.Text = "a@b.example";
        screen.KeyField.Text = "ABCDEFGHIJKLMNOPQRSTUV";
        // Clicking Activate with a made-up 22-character key sets showResult with keyAccepted
        // false. KeyCipher.isKeyValid stays false, no file appears at the licence path, and the
        // window title still ends in Lite.
        GameHost.ClickFrame(screen, 640, 665);
        Assert.True(GameHost.Field<bool>(activate, "showResult"));
        Assert.False(GameHost.Field<bool>(activate, "keyAccepted"));
        Assert.False(KeyCipher.isKeyValid);
        Assert.False(File.Exists(licence));
        Assert.EndsWith(" Lite", BlockadeGame.Instance.Window.Title);
    }

    [Fact]
    public void PasteIsCutToTheFieldsLength()
    {
        Clipboard.SetText("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789");
        // The 36 clipboard characters are cut to the key field's 26.
        GameHost.ClickFrame(screen, 1090, 410);
        Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ", screen.KeyField.Text);
    }

    [Fact]
    public void LearnMoreHandsTheSiteToTheOpener()
    {
        string folder = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string marker = Path.Combine(folder, "opened");
        string opener = Path.Combine(folder, "www.product-site.example");
        // The opener is a shell script named after the site. Placed first on PATH, it is what the
        // program's launch resolves to, and it writes the name it was run by into the marker file.
        File.WriteAllText(opener, "#!/bin/sh\necho \"$0\" > '" + marker + "'\n");
        Process.Start("chmod", "+x " + opener).WaitForExit();
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
        try
        {
            GameHost.ClickFrame(screen, 1030, 665);
            // The opener runs in another process, so the marker is polled up to 50 times at 100
            // ms, five seconds in all.
            for (int i = 0; i < 50 && !File.Exists(marker); i++) Thread.Sleep(100);
            Assert.Contains("www.product-site.example", File.ReadAllText(marker));
        }
        finally
        {
            // PATH is put back so later code no longer resolves the site name to this script.
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }
}
