/*
 * A MonoBehaviour with a public Switch method whose body is empty.
 */
using UnityEngine;

namespace Assets.Classes.Game.Sound.Spectrum
{
	public class SpectrumActivator : MonoBehaviour
	{

		public void Switch()
		{
		}

	}

}
