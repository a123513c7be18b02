/*
 * Moves an enemy bullet or rocket in a straight line to a target point at 150 units per second and
 * damages the player on contact. Start sets the damage, points boat shots at a random spot on the
 * player, and retargets the shot at anything that blocks the path. The shot is destroyed when it
 * reaches its point or touches anything but the player.
 */
using UnityEngine;
using System.Collections;


public class enemy_bullet_mover : MonoBehaviour {
	[HideInInspector]public Vector3 target;
	public bool is_rocket;
	GameObject player;
	public bool on_boat;
	bool is_no_damage_bullet;
	public float damage = 2;
	void Awake()
	{
		transform.LookAt (target);
	}

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		if (!is_rocket) {
			define_damage ();
		}
		transform.LookAt (target);
		if (on_boat) {
			target = player.GetComponent<player_damage_controller> ().pos_to_shoot_heli [UnityEngine.Random.Range (0, player.GetComponent<player_damage_controller> ().pos_to_shoot_heli.Length)].transform.position;
		}
		Find_Target ();
	}

	void Find_Target()
	{
		RaycastHit hit;
		// When something other than the player lies on the line to the target, the blocker's
		// position becomes the new target.
		if (Physics.Linecast (transform.position, target, out hit)) {
			if (hit.collider.tag != "Player") {
				target = hit.collider.gameObject.transform.position;
				is_no_damage_bullet = true;
			}
		}
	}



	void Update () {
		if (target != Vector3.zero) {
			if (transform.position == target) {
				if (is_rocket) {
					gameObject.SendMessage ("show_explosion");
					// Range(1, 5) returns 1 to 4, so a rocket that reaches its point deals 4
					// damage one time in four.
					if (UnityEngine.Random.Range (1, 5) == 3 && GameObject.FindGameObjectWithTag ("Player") != null) {
						player.SendMessage ("make_damage", 4f);
					}
				}
				Destroy (gameObject);
				return;
			} else {
				transform.position = Vector3.MoveTowards (transform.position, target, 150f * Time.deltaTime);
				transform.LookAt (target);
			}
		}
		// Every frame starts another 5-second timer, so the first timer destroys the shot 5
		// seconds after its first Update.
		StartCoroutine (destroy_after ());
	}

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag("Player")) {
			if (on_boat) {
				damage = 3;
			}
			other.SendMessage ("make_damage", damage);
			other.SendMessage ("OnHitEdit", damage);
			if (is_rocket) {
				gameObject.SendMessage ("show_explosion");
				gameObject.SendMessage ("Active");
			}

		} else if (other.CompareTag("Untagged")) {
			Destroy (gameObject);
		}else if( other.CompareTag("blocker")){ 
			Destroy (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	public void define_damage()
	{
		if (on_boat) {
			damage = 100;
		} else {
			// Clamped to the range 1 to 3: level_no 4 gives 2, and 8 or more gives 3.
			damage = Mathf.Clamp (GameManager.level_no / 2, 1, 3);
		}
	}

	IEnumerator destroy_after()
	{
		yield return new WaitForSeconds (5f);
		Destroy (gameObject);
	}
}
