/*
 * Persistent player statistics, read and written straight through the game database, plus a
 * per-session game counter held only in memory.
 */
using System.Globalization;
using Assets.Classes.Core;
using Assets.Classes.Core.Storage;

namespace Assets.Classes.Game.IOMain
{
    public static class IOGameData
    {
        public static IGameDatabase Database
        {
            get { return RoseGame.Instance.Database; }
        }

        public static int GamesPlayed
        {
            get { return Database.GetInt("GamesPlayed"); }
            set { Database.SetInt("GamesPlayed", value); }
        }

        /// <summary>
        /// A static auto property, so it starts at 0 in each process and is never saved.
        /// </summary>
        public static int GamesPlayedInThisSession { get; set; }

        /// <summary>
        /// Stored as an invariant string, since the database keeps no floats.
        /// </summary>
        public static float BestTerritory
        {
            get
            {
                // When no best has been saved yet, it counts as 0.
                if (!Database.ContainsKey("BestTerritory"))
                    return 0f;

                return float.Parse(Database.GetString("BestTerritory"), CultureInfo.InvariantCulture);
            }
            // The "R" format writes a string that parses back to the same float.
            set { Database.SetString("BestTerritory", value.ToString("R", CultureInfo.InvariantCulture)); }
        }
    }
}
