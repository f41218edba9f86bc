/*
 * Pools SpriteRenderer objects using the same scheme as the image pool. Awake creates the template
 * plus ImagesCount-1 inactive copies. Spawning is limited per frame, and despawned sprites are
 * deactivated over several frames by a coroutine. Spawned sprites come back active and are removed
 * from the free list. Despawned ones are reparented under the pool and listed as free at once.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Classes.Core;
using System.Linq;
using UnityEngine;

namespace Assets.Classes.Game.Sound.Spectrum.Sprites
{
    public class SpectrumSpritesPool : SingletonEntity<SpectrumSpritesPool>
    {

        /// <summary>
        /// Includes the template, so the default 100 means the template plus 99 copies.
        /// </summary>
        public int ImagesCount = 100;
        public int MaxImagesSpawnPerFrame = 15;
        public int MaxImagesDeactivatesPerFrame = 10;

        public SpriteRenderer ImageTemplate;

        public List<SpriteRenderer> FreeImages { get; private set; }

        private int spawnsThisFrame = 0;
        private int deactivesThisFrame = 0;

        public SpriteRenderer SpawnImage()
        {
            // Counted before the check, so refused calls count too; Update resets it.
            spawnsThisFrame++;

            if (spawnsThisFrame > MaxImagesSpawnPerFrame)
            {
                return null;
            }

            SpriteRenderer image = FreeImages.FirstOrDefault();

            if (image != null)
            {
                image.gameObject.SetActive(true);
                FreeImages.Remove(image);
                return image;
            }


            // An empty free list produces a new sprite beyond ImagesCount, not parented to the
            // pool.
            image = Instantiate(ImageTemplate.gameObject).GetComponent<SpriteRenderer>();
            image.gameObject.SetActive(true);
            return image;
        }

        public void DespawnImages(IEnumerable<SpriteRenderer> images)
        {
            foreach (var image in images)
            {
                image.transform.SetParent(this.transform, false);
                // The sprite is free immediately and can be spawned again before it is
                // deactivated.
                FreeImages.Add(image);
            }

            StartCoroutine(DeactivateImagesContiniusly(images));
        }

        IEnumerator DeactivateImagesContiniusly(IEnumerable<SpriteRenderer> images)
        {
            foreach (var i in images)
            {
                deactivesThisFrame++;

                // Past the cap, the loop waits for the end of the frame, which spreads the work to
                // about MaxImagesDeactivatesPerFrame sprites per frame.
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
            FreeImages = new List<SpriteRenderer>();

            // The template is also listed as free, so it can be handed out like any copy.
            FreeImages.Add(ImageTemplate);
            ImageTemplate.gameObject.SetActive(false);

            for (int i = 0; i < ImagesCount - 1; i++)
            {
                SpriteRenderer img = Instantiate(ImageTemplate.gameObject).GetComponent<SpriteRenderer>();
                img.transform.SetParent(this.transform, false);
                img.gameObject.SetActive(false);

                FreeImages.Add(img);
            }

        }

    }
}
