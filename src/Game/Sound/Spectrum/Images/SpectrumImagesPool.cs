/*
 * Keeps a pool of inactive UI images for spectrum bars, all created in Awake, and hands them out
 * at a limited rate per frame. SpawnImage returns null once more than MaxImagesSpawnPerFrame
 * requests have been made in a frame. Otherwise it reuses a free image, or instantiates a new one
 * when none is left. Despawning reparents images under the pool and marks them free at once, while
 * a coroutine deactivates them over several frames. Update resets both per-frame counters.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Classes.Core;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Assets.Classes.Game.Sound.Spectrum.Images
{
    public class SpectrumImagesPool : SingletonEntity<SpectrumImagesPool>
    {

        /// <summary>
        /// Includes the template: Awake makes ImagesCount-1 copies, so the default 100 means the
        /// template plus 99 copies.
        /// </summary>
        public int ImagesCount = 100;
        public int MaxImagesSpawnPerFrame = 15;
        public int MaxImagesDeactivatesPerFrame = 10;

        public Image ImageTemplate;

        public List<Image> FreeImages { get; private set; }

        /// <summary>
        /// Counts refused calls too; Update resets it.
        /// </summary>
        private int spawnsThisFrame = 0;
        private int deactivesThisFrame = 0;

        public Image SpawnImage()
        {
            spawnsThisFrame++;

            if (spawnsThisFrame > MaxImagesSpawnPerFrame)
            {
                // Null tells the caller to try again in a later frame.
                return null;
            }

            Image image = FreeImages.FirstOrDefault();

            if (image != null)
            {
                image.gameObject.SetActive(true);
                FreeImages.Remove(image);
                return image;
            }


            // A new image is created beyond ImagesCount and has no parent until the caller sets
            // one.
            image = Instantiate(ImageTemplate.gameObject).GetComponent<Image>();
            image.gameObject.SetActive(true);
            return image;
        }

        public void DespawnAll()
        {
            // Returns the pooled bars of every renderer in the scene, except each renderer's
            // template.
            SpectrumImageRenderer[] renderers = GameObject.FindObjectsOfType<SpectrumImageRenderer>();

            foreach(var r in renderers.Where(imageRenderer => imageRenderer.FromPool))
            {
                var images = r.Images.Where(image => image != r.TemplateImage);

                DespawnImages(images);
            }
        }

        public void DespawnImages(IEnumerable<Image> images)
        {
            foreach (var image in images)
            {
                image.transform.SetParent(this.transform, false);
                // The image is free immediately, so SpawnImage can hand it out before the
                // coroutine reaches it.
                FreeImages.Add(image);
            }

            StartCoroutine(DeactivateImagesContiniusly(images));
        }

        IEnumerator DeactivateImagesContiniusly(IEnumerable<Image> images)
        {
            foreach (var i in images)
            {
                deactivesThisFrame++;

                // Past the cap, the loop waits for the end of the frame, which spreads the work to
                // about MaxImagesDeactivatesPerFrame images per frame.
                if (deactivesThisFrame > MaxImagesDeactivatesPerFrame)
                {
                    yield return new WaitForEndOfFrame();
                }

                // An image spawned again before its turn stays active.
                if (FreeImages.Contains(i))
                    i.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            spawnsThisFrame = 0;
            deactivesThisFrame = 0;
        }

        private void Awake()
        {
            FreeImages = new List<Image>();

            // The template is itself the first free image, and it is hidden until it is spawned.
            FreeImages.Add(ImageTemplate);
            ImageTemplate.gameObject.SetActive(false);

            for (int i = 0; i < ImagesCount - 1; i++)
            {
                Image img = Instantiate(ImageTemplate.gameObject).GetComponent<Image>();
                img.transform.SetParent(this.transform, false);
                img.gameObject.SetActive(false);

                FreeImages.Add(img);
            }

        }

    }
}
