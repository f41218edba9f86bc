/*
 * Base for game-over offer rows. Show places the row by index and slides it in from the GameOver
 * state's hidden x to its shown x, the hide animation slides it back out, and subclasses hook the
 * end of the show. slideTween is the one running slide, and each method kills it before starting
 * another, so slides never overlap.
 */
using Assets.Classes.Core.States;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.GameStates;
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Game.UI.UIGameOver
{
    public class UIGameOverOffserBase : MonoBehaviour
    {
        public UIGameOverOfferType OffserType;
        public float RowHeight = 160f;
        public float SlideTime = 0.3f;
        public Ease SlideEase = Ease.OutBack;

        private Tweener slideTween;

        public virtual void Show(float delay, int index)
        {
            GameOver gameOver = GameState<GameOver>.Instance;
            RectTransform rect = transform.rectTransform();
            // Rows stack downward: index 2 sits at -320 with RowHeight 160.
            float y = -index * RowHeight;

            KillSlide();
            // Starting at the hidden x makes every show slide in from the same place, even if an
            // earlier slide was cut short.
            rect.anchoredPosition = new Vector2(gameOver.OfferHidedXPosition, y);
            gameObject.SetActive(true);
            slideTween = rect.DOAnchorPos(new Vector2(gameOver.OfferShowedXPosition, y), SlideTime)
                .SetDelay(delay)
                .SetEase(SlideEase)
                .OnComplete(OnShowAnimationComplete);
        }

        public virtual void HideWithoutAnimation()
        {
            KillSlide();
            gameObject.SetActive(false);
        }

        public virtual void OnGameOverHideAnimationStart()
        {
            RectTransform rect = transform.rectTransform();

            KillSlide();
            // Keeps the row's current y and only moves it back to the hidden x; the object stays
            // active.
            slideTween = rect.DOAnchorPos(new Vector2(GameState<GameOver>.Instance.OfferHidedXPosition, rect.anchoredPosition.y), SlideTime);
        }

        /// <summary>
        /// Empty hook that subclasses override to act once the row has slid in.
        /// </summary>
        protected virtual void OnShowAnimationComplete()
        {
        }

        private void KillSlide()
        {
            if (slideTween != null)
            {
                slideTween.Kill();
                slideTween = null;
            }
        }
    }
}
