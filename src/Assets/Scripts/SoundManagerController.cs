/*
 * Keeps one persistent sound player: the first instance claims the static slot and survives scene
 * loads, later copies destroy their object, and PlaySound plays one clip from the list by index
 * unless sound is turned off.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts
{
	[RequireComponent(typeof(AudioSource))]
	public class SoundManagerController : MonoBehaviour
	{
		private AudioSource audio;

		public List<AudioClip> Sounds;

		private void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else if (instance != this)
			{
				Destroy(gameObject);
			}

			DontDestroyOnLoad(gameObject);

			audio = GetComponent<AudioSource>();
		}
		public static SoundManagerController instance = null;

		public void PlaySound(int soundIndex)
		{
			if (GameManager.instance.Settings.SoundMode == SoundMode.SoundOff)
			{
				return;
			}

			// The index is used on the list directly; an index past the end throws.
			var clip = Sounds[soundIndex];

			audio.PlayOneShot(clip);

		}
	}
}
