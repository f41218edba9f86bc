/*
 * Base for spectrum generators. It owns the sample buffer and the per-bin smoothing state. Its
 * helpers read the audio listener's spectrum, smooth it toward the previous frame, and copy a
 * prefix of the data. Awake destroys the object when the manager reports no spectrum support;
 * otherwise it sizes all three arrays to SSamplesCount. Subclasses call GetSpectrumData, then
 * NormalizeSpectrumData, and keep oldData up to date themselves.
 */
using UnityEngine;

namespace Assets.Classes.Game.Sound.Spectrum
{
	public class SpectrumGeneratorBase : MonoBehaviour
	{
		public int SChanell = 0;
		/// <summary>
		/// The number of bins smoothed; it must not exceed SSamplesCount, since
		/// NormalizeSpectrumData indexes the arrays up to this value.
		/// </summary>
		public int SLenght;
		public FFTWindow SWindow;

		public float SSmoothTime = 0.3f;
		public int SSamplesCount = 256;

		public float XScale = 1f;
		public float YScale = 1f;

		protected float[] oldData;
		protected float[] dataVelocity;
		private float[] dataBuffer;

		public SpectrumMeshGeneratorPreset Preset;

		public enum SpectrumMeshGeneratorPreset
		{
			ForMainMenu, ForGameplay
		}

		protected float[] GetSpectrumData()
		{
			for (int i = 0; i < dataBuffer.Length; i++)
			{
				dataBuffer[i] = 0f;
			}
			// The buffer is filled in place, and the same array is returned every call, so callers
			// must copy anything they keep.
			AudioListener.GetSpectrumData(dataBuffer, SChanell, SWindow);
			return dataBuffer;
		}

		protected void NormalizeSpectrumData(float[] actual, float[] old)
		{
			for (int i = 0; i < SLenght; i++)
			{
				float heigth = actual[i];
				float prevHeigth = old[i];

				// SmoothDamp moves each bin from its previous value toward the new one, keeping a
				// separate velocity per bin.
				float nheigth = Mathf.SmoothDamp(prevHeigth, heigth, ref this.dataVelocity[i], SSmoothTime);

				actual[i] = nheigth;
			}
		}

		protected float[] CutSpectrumData(float[] spectrumData, int lenghtNeeded)
		{
			// A length that is too large is clamped to the data length and logged.
			if (lenghtNeeded > spectrumData.Length)
			{
				lenghtNeeded = spectrumData.Length;
				Debug.Log("lenghtNeeded > spectrumData.Length");
			}

			float[] res = new float[lenghtNeeded];

			for (int i = 0; i < lenghtNeeded; i++)
			{
				res[i] = spectrumData[i];
			}

			return res;
		}

		protected virtual void Awake()
		{
			if (!SpectrumManager.Instance.IsSpectrumSupported)
			{
				Destroy(gameObject);
				return;
			}


			oldData = new float[SSamplesCount];
			dataVelocity = new float[SSamplesCount];
			dataBuffer = new float[SSamplesCount];

			for (int i = 0; i < oldData.Length; i++)
			{
				oldData[i] = 0f;
			}
			for (int i = 0; i < dataVelocity.Length; i++)
			{
				dataVelocity[i] = 0f;
			}
			for (int i = 0; i < dataBuffer.Length; i++)
			{
				dataBuffer[i] = 0f;
			}


		}

	}

}
