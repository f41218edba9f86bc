/*
 * Plays the sound cues for player death, territory capture and the game-over screens through the
 * shared SoundManager. It also runs the blink effect used when leaving game over for the main
 * menu. Each method maps one game event to one SoundFx assigned on the instance, and the
 * BlinkEffect is assigned there too.
 */
using Assets.Classes.Core;
using Assets.Classes.Core.Effects;
using Assets.Classes.Game.Sound;
using Assets.Classes.Game.Units;

namespace Assets.Classes.Game.Effects
{
    public class IOGameEffects : GameEffectsImplementationBase<IOGameEffects>
    {
        public SoundFx PlayerDieSfx;
        public SoundFx TerritoryCapturedSfx;
        public SoundFx GameOverEnterSfx;
        public SoundFx GameOverWinSfx;
        public SoundFx GameOverPlayShowSfx;
        public BlinkEffect Blink;

        public void PlayerDieEffect(UnitDieReason reason)
        {
            SingletonEntity<SoundManager>.Instance.PlaySfx(PlayerDieSfx);
        }

        public void TerritoryCapturedEffect(int capturedCount)
        {
            SingletonEntity<SoundManager>.Instance.PlaySfx(TerritoryCapturedSfx, 1);
        }

        public void GameOverEnterEffect()
        {
            SingletonEntity<SoundManager>.Instance.PlaySfx(GameOverEnterSfx);
        }

        public void GameOverWinEffect()
        {
            SingletonEntity<SoundManager>.Instance.PlaySfx(GameOverWinSfx, 2);
        }

        public void GameOverPlayShowEffect()
        {
            SingletonEntity<SoundManager>.Instance.PlaySfx(GameOverPlayShowSfx, 1);
        }

        public BlinkEffect GameOverToMainMenuTranslationEffect(float inTime)
        {
            // Hands the caller the BlinkEffect that Play returns, passing inTime through
            // unchanged.
            return Blink.Play(inTime);
        }
    }
}
