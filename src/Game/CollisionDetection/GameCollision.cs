/*
 * One collision: its kind, plus the unit acting as killer and the unit acting as victim. For
 * own-trail hits, one unit fills both roles.
 */
using Assets.Classes.Game.Units;

namespace Assets.Classes.Game.CollisionDetection
{
    public class GameCollision
    {
        public GameCollision()
        {
            
        }

        public GameCollision(GameCollisionType type, Unit killer, Unit victim)
        {
            Type = type;
            Killer = killer;
            Victim = victim;
        }

        public GameCollisionType Type { get; set; }
        public Unit Killer { get; set; }
        public Unit Victim { get; set; }
    }
}
