/*
 * Shows a sound-on or sound-off sprite on an Image, chosen by SoundManager's muted flag; the
 * sprite is set once at Start, and RefreshStatesGlobal updates every active icon in the scene
 * after the flag changes.
 */
using Assets.Classes.Core;
using Assets.Classes.Game.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Classes.Game.UI
{
    public class UISoundIcon : MonoBehaviour
    {
        public Image Icon;
        public Sprite SoundOnSprite, SoundOffSprite;

        public static void RefreshStatesGlobal()
        {
            foreach (UISoundIcon icon in FindObjectsOfType<UISoundIcon>())
            {
                icon.RefreshState();
            }
        }

        public void RefreshState()
        {
            Icon.sprite = SingletonEntity<SoundManager>.Instance.IsMuted ? SoundOffSprite : SoundOnSprite;
        }

        void Start()
        {
            RefreshState();
        }
    }
}
