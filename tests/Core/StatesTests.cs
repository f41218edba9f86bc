/*
 * Defines a menu state marked as the entry state, a UI play state with show and hide animations,
 * and a translation that finishes only when told. The test then drives GameStates through these:
 * the entry state on start, a switch that the translation holds until it completes, and a direct
 * switch back.
 */
using Assets.Classes.Core.States;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    [EntryState]
    public class TestMenuState : GameState<TestMenuState>
    {
        /// <summary>
        /// Starts as "none" so the test can see that entering the state replaced it with a null
        /// model.
        /// </summary>
        public object Model = "none";

        public override void OnGameStateEnter(object model)
        {
            Model = model;
        }
    }

    public class TestPlayState : UIState<TestPlayState>
    {
        public object Model;
        public bool Shown;

        public override void OnGameStateEnter(object model)
        {
            Model = model;
            PlayShowAnimation(0.2f);
        }

        public override void OnGameStateLeave()
        {
            PlayHideAnimation();
        }

        protected override void OnShowAnimationComplete()
        {
            Shown = true;
        }
    }

    public class TestTranslation : GameStateTranslation
    {
        public object Model;

        public override void OnTranslationBegin(object model)
        {
            Model = model;
        }

        public void Complete()
        {
            OnTranslationComplete();
        }
    }

    public class StatesTests
    {
        [Fact]
        public void EntryStateThenSwitchThroughTranslation()
        {
            GameObject root = new GameObject("States");
            // The root is kept inactive while the states are attached and parented, so all of them
            // are in place when its components activate.
            root.SetActive(false);
            GameStates states = root.AddComponent<GameStates>();
            TestMenuState menu = new GameObject("Menu").AddComponent<TestMenuState>();
            menu.transform.SetParent(root.transform, false);
            TestPlayState play = new GameObject("Play").AddComponent<TestPlayState>();
            play.transform.SetParent(root.transform, false);
            play.Canvas = new GameObject("Canvas");
            play.Canvas.transform.SetParent(play.transform, false);
            play.Canvas.SetActive(false);
            TestTranslation translation = new GameObject("Translation").AddComponent<TestTranslation>();
            root.SetActive(true);
            EngineHost.RunFrame();

            Assert.True(GameState<TestMenuState>.Instance.IsEnabled);
            // The entry state is entered with a null model.
            Assert.Null(menu.Model);

            states.SetTranslation<TestMenuState, TestPlayState>(translation);
            states.EnableState<TestPlayState>("run");
            // While the translation runs neither state is enabled, and the model has gone to the
            // translation first.
            Assert.False(menu.IsEnabled);
            Assert.False(play.IsEnabled);
            Assert.Equal("run", translation.Model);

            // Completing the translation enables the target state with the same model and makes it
            // the current state.
            translation.Complete();
            Assert.True(play.IsEnabled);
            Assert.Equal("run", play.Model);
            Assert.Same(play, states.CurrentState);

            // UI state: its canvas is shown, and completion comes after the animation time.
            Assert.True(play.Canvas.activeSelf);
            EngineHost.RunFrames(60);
            Assert.True(play.Shown);
            // Once the show animation is done, the canvas is at full y scale.
            Assert.Equal(1, play.Canvas.transform.localScale.y, 4);

            // No translation is set for the way back.
            states.EnableState<TestMenuState>();
            Assert.True(menu.IsEnabled);
            EngineHost.RunFrames(60);
            // Leaving the state plays the hide animation, which brings the canvas y scale down to
            // 0.
            Assert.Equal(0, play.Canvas.transform.localScale.y, 4);
            Object.Destroy(root);
        }
    }
}
