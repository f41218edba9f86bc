/*
 * Base for spectrum renderers; the public Color field is applied to the image renderer's bars.
 */
using UnityEngine;

namespace Assets.Classes.Game.Sound.Spectrum
{
	public class SpectrumRendererBase : MonoBehaviour
	{
		public Color Color;
	}

}
