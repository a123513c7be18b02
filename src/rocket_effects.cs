/*
 * Spawns the explosion prefab at this object's position with no rotation, and separately switches
 * on the hit-effect object.
 */
using UnityEngine;

public class rocket_effects : MonoBehaviour {
	public GameObject explosion_prefab;
	public GameObject hit_effect;

	public void show_explosion()
	{
		Instantiate (explosion_prefab, transform.position, Quaternion.identity);
	}

	public void Active()
	{
		hit_effect.SetActive (true);
	}
}
