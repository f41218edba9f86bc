/*
 * Draws an audio spectrum as a row of UI image bars, each stretched vertically to one value from a
 * spectrum generator chosen by preset. Start finds the generator and the bar width, then a
 * coroutine spawns the bars over several frames. Bars come from SpectrumImagesPool when pooling is
 * on; otherwise the template is instantiated. Update applies color and height only after all bars
 * are spawned, and OnDestroy hands pooled bars back. The template image itself serves as the first
 * bar and is never returned to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Foundation.Extensions;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Assets.Classes.Game.Sound.Spectrum.Images
{
	public class SpectrumImageRenderer : SpectrumRendererBase
	{

		public float ImagesOffset = 1f;
		public bool IsEnabled = true;

		public bool FromPool = true;

		public Image TemplateImage;

		public SpectrumGeneratorBase.SpectrumMeshGeneratorPreset Preset;
		public bool InitialyDisabled = false;
		public float MinScale = 0.1f;

		/// <summary>
		/// -1 means use the generator's SLenght; Start lowers larger values to SLenght.
		/// </summary>
		public int CustomLenght = -1;
		public float CustomMultiplier = 1f;


		public List<Image> Images { get; private set; }
		public SpectrumImagesGenerator Generator { get; private set; }

		public int ImagesCount
		{
			get { return CustomLenght != -1 ? CustomLenght : Generator.SLenght; }
		}

		private float awakeTime;
		/// <summary>
		/// Update skips scaling until the coroutine sets this.
		/// </summary>
		private bool isAllImagesSpawned;


		private void PositionateImage(Image i, float lx, float width)
		{
			i.rectTransform.anchoredPosition = new Vector2(lx, 0f);
			i.rectTransform.sizeDelta = new Vector3(width, i.rectTransform.sizeDelta.y);
			i.color = Color;
		}

		private Image CreateImage(float lx, float width)
		{

			Image img;

			if(!FromPool)
				img = Instantiate(TemplateImage);
			else
			{
				img = SpectrumImagesPool.Instance.SpawnImage();
				if (img == null)
				{
					return null;
				}
			}

			// Copying the template's scale replaces whatever scale a reused pooled image had.
			img.rectTransform.localScale = TemplateImage.rectTransform.localScale;

			Image i = img.GetComponent<Image>();
			// Passing false keeps local layout values, so the anchored position set next is
			// relative to this renderer.
			i.rectTransform.SetParent(transform, false);
			PositionateImage(i, lx, width);

			return i;
		}

		private float CalculateImageWidth()
		{

            float parentWidth = Mathf.Abs(transform.rectTransform().sizeDelta.x);
            // Example: a width of 400, 40 bars and an offset of 1 give bars 9 wide. Abs keeps the
            // width positive when the offset is larger than a slot.
            float result = (parentWidth / ImagesCount) - ImagesOffset;

			return Mathf.Abs(result);
		}

		private IEnumerator GenerateImages(float w)
		{

			// Rotation is cleared while the bars are laid out and restored afterwards, and while
			// waiting for the next frame.
			var oldRotation = transform.rotation;
			transform.rotation = Quaternion.identity;

			int lenght = ImagesCount;
			float x = 0f;
			int failedSpawns = 0;
			int passes = 0;
			this.Images = new List<Image>();

			// The template is bar 0 at x 0, which is why the loop starts at index 1.
			PositionateImage(this.TemplateImage, 0, w);
			this.Images.Add(this.TemplateImage);

			for (int i = 1; i < lenght; i++)
			{
				passes++;

				// x stays 0, so bar i sits at i*(offset+w); with w 9 and offset 1, bar 3 is at 30.
				Image img = CreateImage((x + ImagesOffset + w) * i, w);

				if (img == null) img = CreateImage((x + ImagesOffset + w) * i, w);

				if (img == null)
				{
					// A failed spawn repeats the same index in the next frame, so the bars stay
					// contiguous.
					i--;
					failedSpawns++;
					transform.rotation = oldRotation;
					yield return null;
					oldRotation = transform.rotation;
					transform.rotation = Quaternion.identity;
				}
				else
				{
					Images.Add(img);

					// failedSpawns counts failed frames over the whole run and is checked only
					// after a success. Once it passes 90, the next successful spawn ends
					// generation early.
					if (failedSpawns > 90)
					{
						Debug.Log("Failed to create an image in 90 frames. skipped");
						break;
					}
				}

				// Caps the loop at about 300 passes, so generation ends even if the pool keeps
				// failing.
				if (passes > 300)
				{
					Debug.Log("Too many loops detected!");
					break;
				}
			}

			// Set even after an early break, so Update works with however many bars exist.
			isAllImagesSpawned = true;
			float calcTime = Time.realtimeSinceStartup - awakeTime;
			transform.rotation = oldRotation;

			// IsEnabled set to false keeps Update hiding the bars after they spawn.
			if (this.InitialyDisabled)
			{
				IsEnabled = false;
				foreach (var s in Images)
				{
					s.enabled = false;
				}
			}

		}

		private void Awake()
		{
			Image img = GetComponent<Image>();
			// Hides the renderer object's own Image, so only the bars are drawn.
			if (img != null) img.enabled = false;
		}

		private void Start()
		{

			if (!SpectrumManager.Instance.IsSpectrumSupported)
			{
				enabled = false;
				Destroy(gameObject);
				return;
			}

			// Falls back to instantiating the template when no pool exists.
			if(FromPool) FromPool = SpectrumImagesPool.IsExist;

			Generator = SpectrumManager.Instance.GetImageGeneratorByPreset(Preset);

			awakeTime = Time.realtimeSinceStartup;


			if (CustomLenght > Generator.SLenght)
			{
				CustomLenght = Generator.SLenght;
			}


			float w = CalculateImageWidth();
			StartCoroutine(GenerateImages(w));

		}

		private void Update()
		{

			// Every frame, each bar's visibility is set from IsEnabled, so toggling that field
			// shows or hides the whole row.
			if (!IsEnabled)
			{
				for (int i = 0; i < Images.Count; i++)
				{
					Images[i].enabled = false;
				}
			}
			else
			{
				for (int i = 0; i < Images.Count; i++)
				{
					Images[i].enabled = true;
				}
			}


			// A nearly transparent color skips scaling, and the bars keep their last heights.
			if(Math.Abs(Color.a) < 0.001f)
				return;


			if (!isAllImagesSpawned)
				return;

			float[] data = Generator.CurrentData;

			if (data == null)
				return;

			if (!data.Any())
				return;
			
			// Bars beyond the data length keep their current height.
			for (int i = 0; i < this.Images.Count; i++)
			{
				if (data.Length > i)
				{

					Image s = this.Images[i];
					if (s.color != Color)
						s.color = Color;

					// Example: with a multiplier of 1 and MinScale 0.1, a value of 0.05 gives 0.1
					// and a value of 3 gives 2.
					float target = Mathf.Clamp(data[i] * CustomMultiplier * 1f, MinScale, 2f);
					s.transform.SetScaleY(target);
				}

			}
		}

		void OnDestroy()
		{
			// Only pooled bars are returned; the template is left out.
			if (FromPool && SpectrumImagesPool.IsExist && SpectrumManager.Instance.IsSpectrumSupported)
			{
				SpectrumImagesPool.Instance.DespawnImages(Images.Where(image => !image.Equals(TemplateImage)));
			}
		}
	}
}
