using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Audio
{
	/// <summary>
	/// Plays the sound effect of a game action: the clip named after the action, when there is one.
	/// </summary>
	public class AudioController : Singleton<AudioController>
	{
		public void PlaySFXForAction(string action, float volume = 1f)
		{
			AudioClip clip = Resources.Load<AudioClip>(action);
			if (clip != null)
			{
				this.GetOrAddComponent<AudioSource>().PlayOneShot(clip, volume);
			}
		}
	}
}
