using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

public static class Physics
{
    public static List<FocusState> Tracks = new List<FocusState>();
    private static int sortIteratorFirst = 0,
                      sortIteratorSecond = 0;
    /// <summary>
    /// At most 1000 steps per call. The track iterator is static, so the next call resumes at the
    /// same track index.
    /// </summary>
    public static void UpdateTracks()
    {
        int globalSteady = 0;
        // An empty list returns immediately.
        if (Tracks.Count <= 0) return;

        // The list may have shrunk since the last call, so the position wraps to the start.
        if (sortIteratorFirst >= Tracks.Count)
        {
            sortIteratorFirst = 0;
        }

        for (; sortIteratorFirst < Tracks.Count; sortIteratorFirst++)
        {
            if (!Tracks[sortIteratorFirst].IsEnabled) continue;
            // Each enabled track is handled once: it is disabled, its old Row is saved in Column,
            // and Row is advanced toward Index. The step count starts at 0 for each track, so none
            // is left over from a track that ran out of steps or left the list.
            Tracks[sortIteratorFirst].IsEnabled = false;
            Tracks[sortIteratorFirst].Column = Tracks[sortIteratorFirst].Row;
            sortIteratorSecond = 0;
            for (; sortIteratorSecond < Tracks[sortIteratorFirst].Index; sortIteratorSecond++)
            {
                Tracks[sortIteratorFirst].Row++;
                if (Tracks[sortIteratorFirst].Row == Tracks[sortIteratorFirst].Index)
                {
                    sortIteratorSecond = 0;
                    break;
                }
                globalSteady++;
                if (globalSteady == 1000) return;
            }
            if (sortIteratorSecond == Tracks[sortIteratorFirst].Index)
            {
                sortIteratorSecond = 0;
            }
        }
    }
}
