/*
 * A singleton that holds the scene's image spectrum generators, and enables or looks them up by
 * preset. IsSpectrumSupported returns true unconditionally.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Game.Sound.Spectrum.Images;
using UnityEngine;

namespace Assets.Classes.Game.Sound.Spectrum
{
    public class SpectrumManager : SingletonEntity<SpectrumManager>
    {
		public bool IsSpectrumSupported
		{
			get
			{
				return true;
			}
		}

		public List<SpectrumImagesGenerator> ImageGenerators;

		public void EnableImageGeneratorWithPreset(SpectrumGeneratorBase.SpectrumMeshGeneratorPreset p)
		{

            if (!IsSpectrumSupported)
                return;

			foreach (var generator in ImageGenerators)
			{
				// Generators matching p are enabled and all others disabled; more than one can
				// match.
				generator.enabled = generator.Preset == p;
			}

		}

		public SpectrumImagesGenerator GetImageGeneratorByPreset(SpectrumGeneratorBase.SpectrumMeshGeneratorPreset p)
		{
			// Returns the first match, or null if none matches.
			return ImageGenerators.FirstOrDefault(generator => generator.Preset == p);
		}

		void Awake()
		{

		}

	}

}
