using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Core.States
{
    /// <summary>
    /// A state drawn on its own canvas. Its animations scale the canvas: "Show" grows it to full
    /// size, any other name ("Hide", "Hided") shrinks it to nothing.
    /// </summary>
    public class UIState<T> : GameState<T> where T : GameStateBase
    {
        public GameObject Canvas;
        public float HideAnimationTime = 0.3f;

        private Tweener animationTweener;

        protected void SetCanvasActive(bool active)
        {
            Canvas.SetActive(active);
        }

        /// <summary>
        /// Jumps to the named pose (applied on the next tween tick).
        /// </summary>
        protected void PlayAnimation(string animationName)
        {
            PlayAnimation(animationName, 0);
        }

        protected virtual void PlayShowAnimation(float animationLenght)
        {
            SetCanvasActive(true);
            Canvas.transform.localScale = Vector3.zero;
            PlayAnimation("Show", animationLenght).OnComplete(OnShowAnimationComplete);
        }

        protected virtual void PlayHideAnimation()
        {
            PlayAnimation("Hide", HideAnimationTime);
        }

        protected virtual void OnShowAnimationComplete()
        {
        }

        private Tweener PlayAnimation(string animationName, float time)
        {
            // Killing does not complete, so an interrupted show never calls OnShowAnimationComplete.
            if (animationTweener != null)
            {
                animationTweener.Kill();
            }

            animationTweener = Canvas.transform.DOScale(animationName == "Show" ? Vector3.one : Vector3.zero, time);
            return animationTweener;
        }
    }
}
