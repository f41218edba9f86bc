/*
 * Pops the game-over score outline in by scaling it from zero to full size with ShowEase.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Game.UI.UIGameOver
{
    public class UIGameOverScoreOutline : MonoBehaviour
    {
        public float ShowTime = 0.3f;
        public Ease ShowEase = Ease.OutBack;

        private Tweener showTween;

        public void SetHided()
        {
            if (showTween != null)
            {
                showTween.Kill();
                showTween = null;
            }
            transform.localScale = Vector3.zero;
        }

        public void Show()
        {
            // Show resets through SetHided, so every show starts from zero scale and any earlier
            // pop is killed.
            SetHided();
            showTween = transform.DOScale(Vector3.one, ShowTime).SetEase(ShowEase);
        }
    }
}
