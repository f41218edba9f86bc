/*
 * A singleton whose public Switch method has an empty body.
 */
using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.Sound.Spectrum
{
	public class SpectrumSwitcher : SingletonEntity<SpectrumSwitcher>
	{

		public void Switch()
		{

		}
	}

}
