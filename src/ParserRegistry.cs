using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

public static class ParserRegistry
{
    public static List<VoxelScanBuffer> List = new List<VoxelScanBuffer>();
    private static int bufferIndex = 0,
                      stepIndex = 0;
    /// <summary>
    /// At most 1000 steps per call. The buffer index is static, so the next call resumes at the
    /// same buffer.
    /// </summary>
    public static void Update()
    {
        int steps = 0;
        // An empty list returns immediately.
        if (List.Count <= 0) return;

        // The list may have shrunk since the last call, so the position wraps to the start.
        if (bufferIndex >= List.Count)
        {
            bufferIndex = 0;
        }

        for (; bufferIndex < List.Count; bufferIndex++)
        {
            if (!List[bufferIndex].Active) continue;
            // Each active buffer is handled once: it is deactivated, its old Count is saved in
            // Complete, and Count is advanced toward Total. The step count starts at 0 for each
            // buffer, so none is left over from a buffer that ran out of steps or left the list.
            List[bufferIndex].Active = false;
            List[bufferIndex].Complete = List[bufferIndex].Count;
            stepIndex = 0;
            for (; stepIndex < List[bufferIndex].Total; stepIndex++)
            {
                List[bufferIndex].Count++;
                if (List[bufferIndex].Count == List[bufferIndex].Total)
                {
                    stepIndex = 0;
                    break;
                }
                steps++;
                if (steps == 1000) return;
            }
            if (stepIndex == List[bufferIndex].Total)
            {
                stepIndex = 0;
            }
        }
    }
}
