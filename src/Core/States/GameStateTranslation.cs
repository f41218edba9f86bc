/*
 * Base component for a transition between two game states that holds the previous and next state.
 * OnTranslationBegin receives a model and does nothing here, and subclasses call
 * OnTranslationComplete to report completion to GameStates.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Core.States
{
    // Abstract game translation without any visuals
    public class GameStateTranslation : MonoBehaviour
    {
        public GameStateBase PreviousState { get; set; }
        public GameStateBase NextState { get; set; }

        protected virtual void OnTranslationComplete()
        {
            SingletonEntity<GameStates>.Instance.RegisterTranslationComplete(this);
        }

        public virtual void OnTranslationBegin(object model)
        {
            // Empty
        }
    }
}
