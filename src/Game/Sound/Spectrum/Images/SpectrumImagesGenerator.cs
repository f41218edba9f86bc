/*
 * Samples the spectrum each frame and smooths it toward the previous frame. It then publishes the
 * result, multiplied by DataMultiplier, in CurrentData for renderers to read.
 */
using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.Sound.Spectrum.Images
{
	public class SpectrumImagesGenerator : SpectrumGeneratorBase
	{
		public float[] CurrentData { get; private set; }

		public float DataMultiplier = 10f;
		
		private void Update()
		{
			float[] data = GetSpectrumData();
			// Smoothing reads oldData before it is overwritten with this frame's result for the
			// next frame.
			NormalizeSpectrumData(data, oldData);

			for (int i = 0; i < data.Length; i++)
			{
				oldData[i] = data[i];
			}


			for (int i = 0; i < CurrentData.Length; i++)
			{
				if (data.Length > i)
				{
					
					// Example: a smoothed value of 0.03 becomes 0.3 with the default multiplier of
					// 10.
					CurrentData[i] = data[i] * DataMultiplier;
				}
			}

		}

		protected override void Awake()
		{
			base.Awake();
			
			// Sized to SSamplesCount, the same as the sample buffer.
			CurrentData = new float[SSamplesCount];

			for (int i = 0; i < CurrentData.Length; i++)
			{
				CurrentData[i] = 0f;
			}

		}
	}
}
