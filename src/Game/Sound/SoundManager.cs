/*
 * Plays one-shot sound effects on one of three audio sources and keeps a mute flag in the game
 * database. PlaySfx picks the source by channel index. It returns early when muted or when the
 * clip is missing, and otherwise sets pitch and a scaled volume before playing.
 */
using System;
using Assets.Classes.Core;
using Assets.Classes.Core.Storage;
using UnityEngine;

namespace Assets.Classes.Game.Sound
{
	/// <summary>
	/// A clip paired with a base volume; PlaySfx scales that volume by 0.65.
	/// </summary>
	[Serializable]
	public class SoundFx
	{

		public AudioClip Clip;
		public float Volume;
	}

	public class SoundManager : SingletonEntity<SoundManager>
	{

		public AudioSource SfxSource, SfxSourceChanell2, SfxSourceChanell3;


	    public bool IsMuted
	    {
		    get
		    {
			    IGameDatabase db = RoseGame.Instance.Database;
			  
			    // The first read stores false, so the key exists from then on.
			    if (!db.ContainsKey("SoundMuted"))
			    {
				    db.SetBool("SoundMuted", false);
				    return false;
			    }

			    return db.GetBool("SoundMuted");
		    }
		    set
		    {
			    IGameDatabase db = RoseGame.Instance.Database;
			    db.SetBool("SoundMuted", value);
		    }
	    }


		public void SwitchMuted()
		{
			IsMuted = !IsMuted;
		}

		public void StopAllSounds()
		{
			SfxSource.Stop();
			SfxSourceChanell2.Stop();
			SfxSourceChanell3.Stop();
		}

		public void PlaySfx(SoundFx sfx, int changell = 0, float pitch = -1f)
		{

			if (IsMuted)
				return;

			AudioSource playOn = SfxSource;
			// Any channel other than 1 or 2, negative values included, plays on SfxSource.
			if (changell == 1) playOn = SfxSourceChanell2;
			if (changell == 2) playOn = SfxSourceChanell3;

			if (sfx.Clip == null)
			{
				Debug.LogWarning("PlaySfx: clip not initialized");
				return;
			}

			// A pitch of zero or less, like the default -1, resets to 1, so a pitch set by an
			// earlier call does not carry over.
			playOn.pitch = (pitch > 0f) ? pitch : 1f;

			// For example, Volume 1 plays at 0.65. The volume is set on the shared source rather
			// than per clip.
			playOn.volume = sfx.Volume * 0.65f;
			playOn.PlayOneShot(sfx.Clip);
		}


		private void Awake()
		{
			
		}

		private void Start()
		{

			
		}
	}



}
