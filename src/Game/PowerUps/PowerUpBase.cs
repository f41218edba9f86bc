using Assets.Classes.Core.Events;
using Assets.Classes.Game.CollisionDetection;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.PowerUps
{
    /// <summary>
    /// A pick-up on the field. Collecting it applies its kind to the unit and despawns it; the
    /// despawn is broadcast from OnDestroy, after the collision pass is over.
    /// </summary>
    public class PowerUpBase : MonoBehaviour
    {
        public const string PowerUpDespawnedEN = "PowerUpDespawned";

        public float CollisionRadius = 0.2f;

        public bool CanCollect { get; private set; }

        public Circle CollisionCircle
        {
            get
            {
                Vector3 position = transform.position;
                return new Circle(position.x, position.y, CollisionRadius);
            }
        }

        public virtual void Collect(Unit unit)
        {
            CanCollect = false;
            Destroy(gameObject);
        }

        private void Awake()
        {
            CanCollect = true;
        }

        private void OnDestroy()
        {
            GameMessenger.Broadcast(PowerUpDespawnedEN, this);
        }
    }
}
