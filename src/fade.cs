/*
 * Moves the CanvasGroup alpha toward zero by speed per second each frame, and fade_in sets it back
 * to one.
 */
using UnityEngine;

public class fade : MonoBehaviour {
	public float speed = 2f;

	void Update () {
		GetComponent<CanvasGroup> ().alpha = Mathf.MoveTowards (GetComponent<CanvasGroup> ().alpha, 0f, speed * Time.deltaTime);
	}

	public void fade_in()
	{
		GetComponent<CanvasGroup> ().alpha = 1f;
	}
}
