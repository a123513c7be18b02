/*
 * Drives an enemy soldier that runs to an assigned point and then loops through shooting and
 * crouching animations while firing bullets at the player. Start looks the point up in
 * dest_positions by spawn id, so my_spawn_id must be called first. Update moves the soldier while
 * is_running is set and calls start_attack once it is within 0.2 units. After that,
 * waiting_end_state and wait_for_anim_start run a two-phase wait: first until the Animator enters
 * current_state_name, then, through check_end_state, until it leaves and the next state is chosen.
 */
using UnityEngine;
using System.Collections;

public class enemy_attacking_1 : MonoBehaviour {
	public bool i_am_alarmed;
	private int mover_pos_number = -1;
	bool once;
	public Animator anim_controller;
	/// <summary>
	/// Only the first three names are used, by index: 0 shooting, 1 crouch, 2 hit.
	/// </summary>
	private string[] states = new string[]{
		"shooting_state",
		"crouch_state",
		"hit_state",
		"idle_1"
	};
	private string current_state_name = string.Empty;
	public GameObject bullet_prefab;
	public Transform bullet_fire_pos;
	public Transform muzzle;
	private Transform cam_transform;
	private int bullet_count;
	private GameObject enemy_alarm_manager_obj;
	private position_distributor pos_distributor;
	private Transform target_transform;
	/// <summary>
	/// While wait_for_anim_start is also set, Update waits for the Animator to enter
	/// current_state_name; once it is cleared, check_end_state waits for the Animator to leave it.
	/// </summary>
	private bool waiting_end_state = false;
	private bool wait_for_anim_start = false;
	private int counter = 0;
	private int my_spawn_id_is = -1;
	private dest_positions attacking_pos_class;
	/// <summary>
	/// Reset by start_attack to 1 or 2; it bounds both the frames spent per shooting pass and the
	/// number of passes.
	/// </summary>
	private int max_shooting_allowed = 5;
	private bool is_running = false;
	private int shoot_counter = 0;
	private int temp_int = 0;
	private Transform player_transform;
	public float speed = 5f;
	private bool golden_bullet_start;
	private Vector3 temp_pos;
	private bool pos_bool = true;
	private int pos_int_count;
	private int frames_in_state;
	/// <summary>
	/// Raised by true_bool and cleared when a bullet fires, so it paces the shots.
	/// </summary>
	private bool wait;
	private RaycastHit hit;
	private bool no_player;
	private int hit_bullet_count;

	[HideInInspector] public bool player_is_near = true;


	void Awake () {
		attacking_pos_class = GameObject.FindGameObjectWithTag ("dest_pos").GetComponent<dest_positions> ();

	}

	void Start () {
		// Indexes array_class_of_trans with my_spawn_id_is, whose default of -1 is not a valid
		// index.
		request_for_next_attacking_pos ();
		player_transform = GameObject.FindGameObjectWithTag ("Player").transform;
		cam_transform = Camera.main.transform;
		enemy_alarm_manager_obj = GameObject.FindGameObjectWithTag("alarm_manager");
	}




	void Update () {

		// Dead soldiers, the golden-bullet effect and game end freeze the soldier for the frame.
		if (gameObject.tag == "dead_soldier") {
			return;
		}


		if (golden_effect_controller.is_golden_bullet) {
			return;
		}
		if (game_data.is_game_end) {
			return;
		}
		if (golden_bullet_start) {
			golden_bullet_start = false;
			start_movement ();
		}
		if (is_running) {
			float step = speed * Time.deltaTime; 
			transform.position = Vector3.MoveTowards (transform.position, target_transform.position, step);
			transform.LookAt (target_transform);
			counter++;
			// Distance is checked only every fifth frame; MoveTowards never overshoots, so the
			// soldier stands on the point until the next check.
			if (counter >= 5) {
				counter = 0;
				var distance = Vector3.Distance (transform.position, target_transform.position);
				if (distance <= 0.2f) {
					is_running = false;
					start_attack ();
				}
			}
		}

		if (waiting_end_state) {
			
			if (wait_for_anim_start) {
				
				if (anim_controller.GetCurrentAnimatorStateInfo (0).IsName (current_state_name)) {
					
					if (!player_is_near) {
						anim_controller.SetBool ("Idle", true);
					} else {
						anim_controller.SetBool ("Idle", false);
					// With max_shooting_allowed 2, the counter goes from 0 to 3 over three frames,
					// and on the fourth frame the else branch clears wait_for_anim_start, handing
					// control to check_end_state.
					if (frames_in_state <= max_shooting_allowed) {
						frames_in_state++;
					} else {
							temp_pos = new Vector3 (cam_transform.position.x + UnityEngine.Random.Range (-max_shooting_allowed, max_shooting_allowed), cam_transform.position.y + UnityEngine.Random.Range (-max_shooting_allowed, max_shooting_allowed), cam_transform.position.z);
							wait_for_anim_start = false;
							frames_in_state = 0;

						if (no_player) {
							gameObject.SendMessage ("player_find");
						}
					}
					


						if (pos_bool) {
							temp_pos = new Vector3(cam_transform.position.x + UnityEngine.Random.Range(-max_shooting_allowed, max_shooting_allowed), cam_transform.position.y + UnityEngine.Random.Range(-max_shooting_allowed, max_shooting_allowed), cam_transform.position.z);
							pos_bool = false;
						}
						// Fires one bullet when wait is raised; the first shot also increments the
						// shared enemy_alarmed count, once per soldier.
						if (wait) {
							wait = false;
							transform.LookAt (player_transform.position);
							if (!golden_effect_controller.is_golden_bullet) {
								anim_controller.speed = 0.7f;
								if (!i_am_alarmed) {
									i_am_alarmed = true;
									enemy_alarm_manager.enemy_alarmed++;
								}
								GameObject bullet = Instantiate (bullet_prefab, bullet_fire_pos.position, Quaternion.identity);
								enemy_alarm_manager.bullets_count_enemy++;
								enemy_alarm_manager_obj.SendMessage ("check_for_sound");
								enemy_bullet_mover bullet_mover = bullet.GetComponent<enemy_bullet_mover> ();
								StartCoroutine (flash_the_muzzel ());
								if ( GameObject.FindGameObjectWithTag("interactive_sound") != null) {
									GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_fire_sound");
								}

								bullet_count++;
								// Integer Random.Range excludes its upper bound, so the index runs
								// from 0 to Length - 1 of pos_to_shoot_heli.
								bullet_mover.target = player_transform.GetComponent<player_damage_controller> ().pos_to_shoot_heli [UnityEngine.Random.Range (0, player_transform.GetComponent<player_damage_controller> ().pos_to_shoot_heli.Length)].transform.position;

							}
						}
						// Scheduled on every frame in the shooting state; true_bool raises wait
						// only while the attack parameter is on, so shooting stops once
						// check_end_state clears it.
						Invoke ("true_bool", 0.005f);
					}
				} else {
					// Until the Animator enters the state, the soldier keeps turning to face the
					// player.
					transform.LookAt (player_transform);
					gameObject.SendMessage ("player_find");
				}
			} else {
				check_end_state ();
			}
		}
	}
	void true_bool()
	{
		if (anim_controller.GetBool ("attack")) {
			wait = true;
		}
	}

	IEnumerator flash_the_muzzel()
	{
		muzzle.gameObject.SetActive (true);
		yield return new WaitForSeconds(0.01f);
		muzzle.gameObject.SetActive (false);
	}

	public void start_attack()
	{
		is_running = false;
		// Integer Random.Range excludes the upper bound, so this gives 1 or 2.
		max_shooting_allowed =UnityEngine.Random.Range(1, 3);
		anim_controller.SetBool ("hide", true);
		anim_controller.SetBool ("attack", true);
		anim_controller.SetBool ("shoot", true);

		waiting_end_state = true;
		wait_for_anim_start = true;
		current_state_name = states [0];
		transform.LookAt (player_transform.position);
		if (temp_int == 0) {
			temp_int = 1;
		} else if (temp_int == 1) {
			temp_int = 0;
		}
	}



	public void check_end_state()
	{
		// Reached only after the Animator has entered current_state_name, so leaving that state
		// marks the end of the animation.
		if (!anim_controller.GetCurrentAnimatorStateInfo (0).IsName (current_state_name)) {

			waiting_end_state = false;
			if (current_state_name == states [0]) {
				shoot_counter++;
				// With a limit of 2, the shooting state replays after the first and second passes,
				// and the third exit switches to crouch; when crouch ends, start_attack restarts
				// the cycle with a new limit.
				if (shoot_counter <= max_shooting_allowed) {
					waiting_end_state = true;
					wait_for_anim_start = true;
					current_state_name = states [0];
				} else {
					shoot_counter = 0;
					anim_controller.SetBool ("shoot", false);
					wait = false;
					anim_controller.SetBool ("attack", false);
					waiting_end_state = true;
					wait_for_anim_start = true;
					current_state_name = states [1];
				}
			} else if (current_state_name == states [1]) {
				start_attack ();
			} else if (current_state_name == states [2]) {
				// After the hit animation, the soldier resumes running toward the same
				// target_transform.
				is_running = true;
				anim_controller.SetBool ("being_hit", false);
			}
		}
	}

	public void move_to_next_pos()
	{
		is_running = true;
		anim_controller.SetBool ("running", true);
		anim_controller.SetFloat ("rand_running", 0);
	}
	public void request_for_next_attacking_pos () {
		next_pos_is (attacking_pos_class.array_class_of_trans [my_spawn_id_is].trasn [0], 1);
	}

	public void next_pos_is(Transform target_transform_is, int next_pos_number)
	{
		target_transform = target_transform_is;
		move_to_next_pos ();
	}

	public void play_hit_2()
	{
		// A running soldier stops and plays the full hit state, then resumes when check_end_state
		// sees it end; otherwise being_hit is held for only 0.2 seconds.
		if (is_running) {
			is_running = false;
			anim_controller.SetBool ("being_hit", true);
			waiting_end_state = true;
			wait_for_anim_start = true;
			current_state_name = states [2];
		} else {
			anim_controller.SetBool ("being_hit", true);
			Invoke ("make_hit_false", 0.2f);
		}
	}

	public void make_hit_false()
	{
		anim_controller.SetBool ("being_hit", false);
	}
	/// <summary>
	/// Searches the controller's clips in order and returns the first whose name matches; returns
	/// null for a null animator, and logs an error and returns null when no clip matches.
	/// </summary>
	internal static AnimationClip GetAnimationClipFromAnimatorByName( Animator animator, string name )
	{
		if( animator == null )
		{
			return null;
		}

		for( int i = 0; i < animator.runtimeAnimatorController.animationClips.Length; ++i )
		{
			if( animator.runtimeAnimatorController.animationClips[ i ].name == name )
			{
				return animator.runtimeAnimatorController.animationClips[ i ];
			}
		}

		Debug.LogError( "Animation clip: " + name + " not found" );
		return null;
	}

	public void stop_movement()
	{
		is_running = false;
	}

	public void start_movement()
	{
	}

	public void release_position()
	{
	}

	public void my_spawn_id(int id)
	{
		my_spawn_id_is = id;
	}

	/// <summary>
	/// Clearing player_is_near makes Update hold the Idle animation instead of shooting;
	/// make_shoot_false turns shooting back on.
	/// </summary>
	public void make_shoot_true()
	{
		player_is_near = false;
	}

	public void make_shoot_false()
	{
		player_is_near = true;
	}
}
