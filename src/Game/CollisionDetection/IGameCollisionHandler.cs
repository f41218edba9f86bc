/*
 * Implemented by objects that receive a GameCollision through OnGameCollision.
 */
namespace Assets.Classes.Game.CollisionDetection
{
    public interface IGameCollisionHandler
    {
        void OnGameCollision(GameCollision collision);
    }
}
