/*
 * Holds, in static properties, the level list and the level chosen to play.
 */
using Assets.Scripts.Models;
using System.Collections.Generic;

namespace Assets.Scripts
{
    public static class ApplicationManager
    {
        public static List<Level> Levels { get; set; }

        public static Level CurrentLevel { get; set; }
    }
}
