/*
 * Plays the power-up music and fades it out on request. fadeTween marks a fade in progress and is
 * shared by both methods.
 */
using Assets.Classes.Core;
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Game.PowerUps
{
    public class PowerUpMusicManager : SingletonEntity<PowerUpMusicManager>
    {
        public AudioSource Source;
        public float Volume = 1f;
        public float FadeOutTime = 0.5f;

        private Tween fadeTween;

        public void StartMusic(float duration)
        {
            // Killing the fade without completing it skips its OnComplete, so a pending Stop
            // cannot cut off the music just started.
            KillFade();

            // The volume is reset because a cancelled fade may have left it lowered.
            Source.volume = Volume;
            Source.Play();
        }

        public void StopMusicWithFade()
        {
            // Does nothing when the music is silent or already fading, so repeated calls keep a
            // single fade.
            if (!Source.isPlaying || fadeTween != null) return;

            fadeTween = DOTween.To(() => Source.volume, value => Source.volume = value, 0f, FadeOutTime)
                .OnComplete(() =>
                {
                    fadeTween = null;
                    Source.Stop();
                });
        }

        private void KillFade()
        {
            if (fadeTween != null)
            {
                fadeTween.Kill(false);
                fadeTween = null;
            }
        }
    }
}
