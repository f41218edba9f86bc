/*
 * A singleton holding a UI Text; Start calls Refresh, whose body is empty.
 */
using Assets.Classes.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Classes.Game.Sound.Spectrum
{
	public class SpectrumDevString : SingletonEntity<SpectrumDevString>
	{

		public Text Text;

		public void Refresh()
		{
		}

		void Start()
		{
			Refresh();
		}

	}
}
