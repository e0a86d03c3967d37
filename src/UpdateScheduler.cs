using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Updates every registered entity once per call, flipping a shared phase flag so each entity can
/// tell which alternate frame it is in.
/// </summary>
public static class UpdateScheduler
{
    public static List<GameEntity> Entities = new List<GameEntity>();
    public static List<AlmeDor.Player> Players = new List<AlmeDor.Player>();
    private static int index = 0;
    private static bool phase = false;
    public static void UpdateAll()
    {
        UpdateScheduler.phase = !UpdateScheduler.phase;
        UpdateScheduler.index = 0;
        // Entities added during Update are reached in the same pass because Count is read each
        // time.
        while (UpdateScheduler.index < UpdateScheduler.Entities.Count)
        {
            UpdateScheduler.Entities[UpdateScheduler.index].IsPhaseActive = UpdateScheduler.phase;
            UpdateScheduler.Entities[UpdateScheduler.index].Update();
            UpdateScheduler.index++;
        }
    }
}
