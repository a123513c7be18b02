/*
 * Turns the assigned upper body toward the game object tagged Player.
 */
using UnityEngine;

public class enemy_aim : MonoBehaviour {
	public Transform upper_body;

	public void player_find()
	{
		upper_body.LookAt (GameObject.FindGameObjectWithTag ("Player").transform);
	}
}
