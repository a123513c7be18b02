/*
 * Plays the hit clip, the fire clip or an indexed voice-line clip as a one-shot on this object's
 * AudioSource; an index outside mans_left_clips throws.
 */
using UnityEngine;

public class interactive_sound : MonoBehaviour {
	public AudioClip hit_clip;
	public AudioClip fire_clip;
	public AudioClip[] mans_left_clips;

	public void player_hit()
	{
		GetComponent<AudioSource> ().PlayOneShot (hit_clip);
	}

	public void play_fire_sound()
	{
		GetComponent<AudioSource> ().PlayOneShot (fire_clip);
	}

	public void play_mans_left(int index)
	{
		GetComponent<AudioSource> ().PlayOneShot (mans_left_clips [index]);
	}
}
