using UnityEngine;

// The player's on-screen hit feedback; CharacterHealth deals the damage itself.
public class player_damage_controller : MonoBehaviour {
	public GameObject[] pos_to_shoot_heli;
	public GameObject blood_overlay;
	public float overlay_time = 0.5f;

	public void make_damage(float amount)
	{
		blood_overlay.SetActive (true);
		Invoke ("hide_overlay", overlay_time);
	}

	void hide_overlay()
	{
		blood_overlay.SetActive (false);
	}
}
