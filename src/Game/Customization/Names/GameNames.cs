/*
 * Supplies display names for units. The player's name is kept in the game database under a fixed
 * key and falls back to DefaultPlayerName until one is saved. Bots take a name from the BotNames
 * list, and GetNameForUnit chooses between the two by whether the unit is player-controlled.
 */
using System.Collections.Generic;
using Assets.Classes.Core;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.Units;

namespace Assets.Classes.Game.Customization.Names
{
    public class GameNames : SingletonEntity<GameNames>
    {
        private const string PlayerNameKey = "PlayerName";

        public string DefaultPlayerName = "Player";
        public List<string> BotNames = new List<string>();

        public string PlayerName
        {
            get
            {
                var db = RoseGame.Instance.Database;
                // A saved empty string still counts as present, so it is returned instead of the
                // default.
                return db.ContainsKey(PlayerNameKey) ? db.GetString(PlayerNameKey) : DefaultPlayerName;
            }
            set
            {
                RoseGame.Instance.Database.SetString(PlayerNameKey, value);
            }
        }

        public bool ShouldDisplayPlayerName
        {
            // False when the resolved name is null or empty, for example after an empty string was
            // saved; an unsaved name yields DefaultPlayerName instead.
            get { return !string.IsNullOrEmpty(PlayerName); }
        }

        public string GetNameForUnit(Unit unit)
        {
            if (unit.IsControlledByPlayer)
            {
                return PlayerName;
            }

            // Each bot call draws again from BotNames through SimpleRandom; nothing here remembers
            // a name per unit.
            return BotNames.SimpleRandom();
        }
    }
}
