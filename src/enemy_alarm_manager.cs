/*
 * Keeps static alarm and enemy-bullet counters, and plays its AudioSource once, the first time a
 * check finds enemy_alarmed above zero.
 */
using UnityEngine;

public class enemy_alarm_manager : MonoBehaviour {
	public static int enemy_alarmed;
	public static int bullets_count_enemy;
	bool alarm_played;

	public void check_for_sound()
	{
		if (enemy_alarmed > 0 && !alarm_played) {
			GetComponent<AudioSource> ().Play ();
			alarm_played = true;
		}
	}
}
