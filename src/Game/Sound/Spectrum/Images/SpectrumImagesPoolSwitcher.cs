/*
 * Each call to Switch flips the referenced pool's GameObject between active and inactive, based on
 * its own active flag.
 */
using Assets.Classes.Core;

namespace Assets.Classes.Game.Sound.Spectrum.Images
{
    public class SpectrumImagesPoolSwitcher : SingletonEntity<SpectrumImagesPoolSwitcher>
    {
        public SpectrumImagesPool Pool;

        public void Switch()
        {
            Pool.gameObject.SetActive(!Pool.gameObject.activeSelf);
        }
    }
}
