using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Windows.Forms;
using System.Runtime.InteropServices;

public static partial class SoundSystem
{
    /// <summary>
    /// Windows multimedia command interface. Commands are plain strings, and any reply text goes
    /// into the builder.
    /// </summary>
    [DllImport("winmm.dll")]
    private static extern long mciSendString(string command, System.Text.StringBuilder returnString, int returnLength, IntPtr callback);
    /// <summary>
    /// Shared audio defaults read elsewhere. Music volume starts at half.
    /// </summary>
    public static float MusicVolume = 0.5f;
    public static float SpeedScale = 1f;
    public static float PitchScale = 1f;
    public static int Priority = 1;
    public static int Channels = 2;
    public static int PositionX = 0;
    public static int PositionY = 0;
    public static int PositionZ = 0;
    public static int Pan = 0;
    public static Dictionary<SoundId, SoundEffect> LoadedSounds = new Dictionary<SoundId, SoundEffect>();
    private static bool isInitialized = false;

    /// <summary>
    /// Starts the audio state with no sound loaded. Runs before the world is built.
    /// </summary>
    public static void Run()
    {
        LoadedSounds.Clear();
        isInitialized = true;
    }

    /// <summary>
    /// Per-frame audio upkeep. No sound is loaded or queued, so there is nothing to advance.
    /// </summary>
    public static void Process()
    {
    }

    /// <summary>
    /// Releases the loaded sounds when the program exits.
    /// </summary>
    public static void Shutdown()
    {
        LoadedSounds.Clear();
        isInitialized = false;
    }
}

/// <summary>
/// Key of a loaded sound. No sound is named yet.
/// </summary>
public enum SoundId
{
}
