/*
 * Two static blueprint lists shared across the program, both starting empty.
 */
using System.Collections.Generic;
using AlmeDor;

public static class Blueprints
{
    public static List<Blueprint> LoadedBlueprints = new List<Blueprint>();
    public static List<Blueprint> AvailableBlueprints = new List<Blueprint>();
}
