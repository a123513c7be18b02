// Does the host's part, as Unity would: builds one scene in code, runs frames of 1/60 s through the engine
// stand-in's Host, presses the UI as a player would and prints what each job did.
using System;
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;

class Program
{
	static Animator animator;
	static string state = "";
	static int frames;

	static GameObject Make(string name, string tag = "Untagged", bool active = true)
	{
		var made = new GameObject(name) { tag = tag };
		made.SetActive(active);
		return made;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	// The soldier's animator controller is an asset: its part is played here from the parameters that the
	// soldier sets, each state left after ten frames so that the soldier's end-of-state checks run.
	static void Run(int count)
	{
		for (int i = 0; i < count; i++)
		{
			string next = animator.GetBool("Idle") ? "idle_1" : animator.GetBool("attack") ? "shooting_state" : animator.GetBool("hide") ? "crouch_state"
				: animator.GetBool("being_hit") ? "hit_state" : "running";
			if (next != state)
				Console.WriteLine("soldier: " + next);
			// Because of short-circuiting, frames is only incremented when the state has not
			// changed. It also counts during running and idle_1, but those names never end in
			// "_state".
			if (next != state || ++frames > 10 && next.EndsWith("_state"))
			{
				animator.Play(state = next == state ? "leaving" : next);
				frames = 0;
			}
			Host.Frame(1f / 60);
		}
	}

	static void Main()
	{
		// Seeds the random generator so every run prints the same values.
		UnityEngine.Random.InitState(1);
		var camera = Make("camera", "MainCamera").AddComponent<Camera>();
		var gui = Make("ingamegui", "ingamegui").AddComponent<InGameGUI>();
		gui.gameObject.AddComponent<store>();
		var fade_group = Make("fade", "fade").AddComponent<CanvasGroup>();
		// The fade starts fully transparent, so the printed alpha shows only what zooming changes.
		fade_group.alpha = 0;
		fade_group.gameObject.AddComponent<fade>();
		var sounds = Make("interactive_sound", "interactive_sound").AddComponent<interactive_sound>();
		sounds.gameObject.AddComponent<AudioSource>();
		sounds.hit_clip = Clip("player_hit");
		sounds.fire_clip = Clip("fire");
		// Nine clips, named mans_left_0 to mans_left_8.
		sounds.mans_left_clips = new AudioClip[9];
		for (int i = 0; i < 9; i++)
			sounds.mans_left_clips[i] = Clip("mans_left_" + i);
		var alarm = Make("alarm_manager", "alarm_manager");
		alarm.AddComponent<AudioSource>().clip = Clip("alarm");
		alarm.AddComponent<enemy_alarm_manager>();
		var spot = Make("spot").transform;
		spot.position = new Vector3(0, 0, 20);
		// One group holding the single spot at z 20, five units in front of the soldier placed at
		// z 25.
		Make("dest_pos", "dest_pos").AddComponent<dest_positions>().array_class_of_trans = new[] { new class_of_trans { trasn = new[] { spot } } };

		var player = Make("Player", "Player");
		player.AddComponent<SphereCollider>().radius = 1;
		var motor = player.AddComponent<CharacterMotor>();
		var health = player.AddComponent<CharacterHealth>();
		var damage = player.AddComponent<player_damage_controller>();
		damage.blood_overlay = Make("blood_overlay", active: false);
		damage.pos_to_shoot_heli = new[] { Make("head"), Make("chest") };
		// The head and chest points are 0.6 and 0.2 above the player's origin. The rocket later
		// aims at the chest.
		damage.pos_to_shoot_heli[0].transform.position = new Vector3(0, 0.6f, 0);
		damage.pos_to_shoot_heli[1].transform.position = new Vector3(0, 0.2f, 0);
		player.AddComponent<FPSController>();
		var guns = player.AddComponent<GunHanddle>();
		guns.Guns = new[] { Make("rifle"), Make("sniper") };
		guns.FPScamera = camera;
		var input = player.AddComponent<FPSInputController>();
		input.zoom_slider = Make("zoom_slider").AddComponent<Slider>();

		var soldier = Make("soldier");
		soldier.transform.position = new Vector3(0, 0, 25);
		var enemy = soldier.AddComponent<enemy_attacking_1>();
		animator = enemy.anim_controller = soldier.AddComponent<Animator>();
		animator.runtimeAnimatorController.animationClips = new[] { new AnimationClip { name = "run" }, new AnimationClip { name = "fire" } };
		soldier.AddComponent<enemy_aim>().upper_body = Make("upper_body").transform;
		enemy.muzzle = Make("muzzle", active: false).transform;
		enemy.bullet_fire_pos = Make("fire_pos").transform;
		// The fire position is at z 19, one unit nearer the player than the spot.
		enemy.bullet_fire_pos.position = new Vector3(0, 1, 19);
		enemy.bullet_prefab = Make("bullet", active: false);
		enemy.bullet_prefab.AddComponent<SphereCollider>().radius = 0.1f;
		enemy.bullet_prefab.AddComponent<enemy_bullet_mover>();
		// Calls a method named my_spawn_id on the soldier's components with id 0.
		soldier.SendMessage("my_spawn_id", 0);
		// The rocket is kept inactive as a template and is only used through the clone made near
		// the end.
		var rocket = Make("rocket", active: false);
		rocket.AddComponent<SphereCollider>().radius = 0.3f;
		rocket.AddComponent<enemy_bullet_mover>().is_rocket = true;
		var effects = rocket.AddComponent<rocket_effects>();
		effects.explosion_prefab = Make("explosion", "explosion", false);
		effects.hit_effect = Make("rocket_hit_effect", active: false);

		var tut = Make("tutorial").AddComponent<tutorial>();
		tut.switch_tut_panel = Make("switch_panel", active: false);
		tut.move_tut_panel = Make("move_panel", active: false);
		tut.zoom_btn_panel = Make("zoom_panel", active: false);
		tut.shoot_tut_panel = Make("shoot_panel", active: false);
		tut.map_tut_panel = Make("map_panel", active: false);
		tut.zoom_text = Make("zoom_text").AddComponent<Text>();

		// One frame runs before any tutorial state is read, so the printed values are those after
		// the first update.
		Run(1);
		Console.WriteLine("first launch: switch panel " + tut.switch_tut_panel.activeSelf + ", tut " + PlayerPrefs.GetInt("tut") + ", running " + tutorial.is_tut_running);
		// Calls the tutorial's steps in the order a player would press them.
		tut.swicth_tut();
		tut.move_tut();
		// Calls change_text four times, printing the text after each call.
		for (int i = 0; i < 4; i++)
		{
			tut.change_text();
			Console.WriteLine("zoom text: " + tut.zoom_text.text);
		}
		tut.Zoom_tut();
		tut.map_tut();
		Console.WriteLine("stage " + PlayerPrefs.GetInt("tut") + ", map panel " + tut.map_tut_panel.activeSelf + ", shoot panel " + tut.shoot_tut_panel.activeSelf + ", zoom panel " + tut.zoom_btn_panel.activeSelf);
		tut.complete_tut();
		Console.WriteLine("complete: tut " + PlayerPrefs.GetInt("tut") + ", tutorial shown " + tut.gameObject.activeSelf + ", running " + tutorial.is_tut_running);

		Console.WriteLine("gun " + guns.GunIndex + ": rifle " + guns.Guns[0].activeSelf + ", sniper " + guns.Guns[1].activeSelf);
		guns.SwitchGun();
		Console.WriteLine("switched to gun " + guns.GunIndex + ": rifle " + guns.Guns[0].activeSelf + ", sniper " + guns.Guns[1].activeSelf);
		// The slider only takes effect when a frame reads it, so one frame runs before printing.
		input.zoom_slider.value = 0.5f;
		Run(1);
		Console.WriteLine("slider up: field of view " + camera.fieldOfView + ", gun shown " + guns.Guns[1].activeSelf + ", fade alpha " + fade_group.alpha);
		// Together with the frame before, this makes 30 frames, half a second zoomed in.
		Run(29);
		input.zoom_slider.value = 0;
		Run(1);
		Console.WriteLine("slider down: field of view " + camera.fieldOfView + ", gun shown " + guns.Guns[1].activeSelf + ", fade alpha " + fade_group.alpha);
		gui.Mode = InGameGUI.Modes.Pause;
		// Raising the slider while in Pause mode shows whether zoom input is read during a pause.
		input.zoom_slider.value = 0.5f;
		Run(1);
		Console.WriteLine("slider up while paused: field of view " + camera.fieldOfView + " (ignored)");
		// The slider is lowered before returning to Main, so the next frame does not see the
		// raised value.
		input.zoom_slider.value = 0;
		gui.Mode = InGameGUI.Modes.Main;
		input.zoom_pressed();
		guns.ZoomAdjust(-5);
		Console.WriteLine("zoom button and adjust by -5: field of view " + camera.fieldOfView);
		guns.Reload();
		Console.WriteLine("reload: field of view " + camera.fieldOfView + ", gun shown " + guns.Guns[1].activeSelf);

		// The position is kept so it can be compared after the hit and the 15 frames of hit_state.
		float z = soldier.transform.position.z;
		enemy.play_hit_2();
		Run(15);
		Console.WriteLine("hit while running at z " + z + ", running again after its hit_state, at z " + soldier.transform.position.z);
		// Runs one frame at a time until the soldier sets attack, so the spot check below happens
		// on its first shooting frame.
		while (!animator.GetBool("attack"))
			Run(1);
		// Counts as at the spot within 0.2 units.
		Console.WriteLine("at its spot: " + (Vector3.Distance(soldier.transform.position, spot.position) <= 0.2f));
		Run(60);
		enemy.play_hit_2();
		Console.WriteLine("hit while shooting: being_hit " + animator.GetBool("being_hit"));
		Run(60);
		Console.WriteLine("being_hit " + animator.GetBool("being_hit") + "; shots " + enemy_alarm_manager.bullets_count_enemy + ", alarmed " + enemy_alarm_manager.enemy_alarmed);
		Console.WriteLine("health after the soldier's bullets at level 0: " + health.Health);
		// Runs the same soldier at level 8, so the health change can be compared with level 0.
		GameManager.level_no = 8;
		Run(120);
		Console.WriteLine("health after more bullets at level 8: " + health.Health + "; shots " + enemy_alarm_manager.bullets_count_enemy);
		enemy.make_shoot_true();
		Run(60);
		// Counts shots only over the second second after make_shoot_true, leaving the first second
		// for its change to show.
		int shots = enemy_alarm_manager.bullets_count_enemy;
		Run(60);
		Console.WriteLine("make_shoot_true: idle " + animator.GetBool("Idle") + ", shots in the last second " + (enemy_alarm_manager.bullets_count_enemy - shots));
		Console.WriteLine("clip fire: " + enemy_attacking_1.GetAnimationClipFromAnimatorByName(animator, "fire").name);

		// A clone of the inactive template, placed at z 30 and aimed at the chest point. Thirty
		// frames follow, half a second.
		GameObject.Instantiate(rocket, new Vector3(0, 0, 30), Quaternion.identity).GetComponent<enemy_bullet_mover>().target = damage.pos_to_shoot_heli[1].transform.position;
		Run(30);
		Console.WriteLine("rocket: health " + health.Health + ", hit effect " + effects.hit_effect.activeSelf + ", explosion " + (GameObject.FindGameObjectWithTag("explosion") != null));

		health.Deal(30);
		Console.WriteLine("hit for 30: health " + health.Health);
		// Thirty frames at 1/60 s give half a second of regeneration.
		health.Regeneration = 5;
		Run(30);
		Console.WriteLine("half a second of regeneration at 5: health " + health.Health);
		health.restore_health();
		Console.WriteLine("restored: health " + health.Health);
		// The corner aim state is set for a single hit and cleared again before the final hit.
		motor._isInCornerAimState = true;
		health.Deal(50);
		Console.WriteLine("hit while aiming from a corner: health " + health.Health);
		motor._isInCornerAimState = false;
		health.Deal(100);
		Console.WriteLine("final hit: health " + health.Health + ", alive " + motor.IsAlive);
		// Frames run after death before one more hit, to show what damage does then.
		Run(30);
		health.Deal(10);
		Console.WriteLine("hit after death: health " + health.Health);
	}
}
