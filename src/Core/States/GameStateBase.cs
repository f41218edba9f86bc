using UnityEngine;

namespace Assets.Classes.Core.States
{
    public class GameStateBase : MonoBehaviour
    {
        /// <summary>
        /// Set by GameStates around the enter and leave calls, so overrides need not call the base.
        /// </summary>
        public bool IsEnabled { get; private set; }

        internal void Enter(object model)
        {
            IsEnabled = true;
            OnGameStateEnter(model);
        }

        internal void Leave()
        {
            IsEnabled = false;
            OnGameStateLeave();
        }

        public virtual void OnGameStateEnter(object model)
        {
        }

        public virtual void OnGameStateLeave()
        {
        }
    }
}
