using System.Collections.Generic;

namespace Assets.Classes.Core.States
{
    /// <summary>
    /// State machine over the states that are its children: one state is enabled at a time, and a
    /// translation set for a pair of states runs between leaving one and entering the other.
    /// </summary>
    public class GameStates : SingletonEntity<GameStates>
    {
        private readonly Dictionary<KeyValuePair<GameStateBase, GameStateBase>, GameStateTranslation> translations =
            new Dictionary<KeyValuePair<GameStateBase, GameStateBase>, GameStateTranslation>();

        private object translationModel;

        public GameStateBase CurrentState { get; private set; }

        public T GetState<T>() where T : GameStateBase
        {
            return GetComponentInChildren<T>(true);
        }

        /// <summary>
        /// Fills the translation's PreviousState and NextState; switching from TPrevious to TNext
        /// then runs it.
        /// </summary>
        public void SetTranslation<TPrevious, TNext>(GameStateTranslation translation)
            where TPrevious : GameStateBase where TNext : GameStateBase
        {
            translation.PreviousState = GetState<TPrevious>();
            translation.NextState = GetState<TNext>();
            translations[new KeyValuePair<GameStateBase, GameStateBase>(translation.PreviousState, translation.NextState)] = translation;
        }

        /// <summary>
        /// With a translation for the pair, the next state is entered only when the translation
        /// registers its completion, with this model.
        /// </summary>
        public void EnableState<T>(object model = null) where T : GameStateBase
        {
            GameStateBase previous = CurrentState;
            GameStateBase next = GetState<T>();

            if (previous != null)
            {
                previous.Leave();
            }

            CurrentState = null;

            GameStateTranslation translation;
            if (translations.TryGetValue(new KeyValuePair<GameStateBase, GameStateBase>(previous, next), out translation))
            {
                translationModel = model;
                translation.OnTranslationBegin(model);
                return;
            }

            EnterState(next, model);
        }

        public void RegisterTranslationComplete(GameStateTranslation translation)
        {
            object model = translationModel;
            translationModel = null;
            EnterState(translation.NextState, model);
        }

        private void EnterState(GameStateBase state, object model)
        {
            CurrentState = state;
            state.Enter(model);
        }

        private void Start()
        {
            foreach (GameStateBase state in GetComponentsInChildren<GameStateBase>(true))
            {
                if (state.GetType().IsDefined(typeof(EntryStateAttribute), true))
                {
                    EnterState(state, null);
                    return;
                }
            }
        }
    }
}
