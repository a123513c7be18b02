/*
 * Drives the game's scripts through the stub engine. Each test builds its game objects by hand,
 * steps Host.Frame with a fixed time step, and asserts on component fields, static counters and
 * the console log. The constructor resets the stub scene, PlayerPrefs, waiting coroutines and the
 * game's statics, and sends Console output to log. This is needed because xUnit makes a new
 * instance per test, while statics and the stub scene would otherwise carry over. Helpers build a
 * player, an enemy bullet and a soldier with its spot, and Pass pushes an animator through one
 * state.
 */
using System;
using System.IO;
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Collects everything the stub Debug writes, from both Log and LogError, so tests can assert
	/// on exact log text.
	/// </summary>
	StringWriter log = new StringWriter();

	public JobTests()
	{
		Host.Clear();
		Console.SetOut(log);
		Console.SetError(log);
		// These statics belong to game classes and survive between tests, so each is zeroed here;
		// the alarm and bullet counts in the soldier tests therefore start from 0.
		GameManager.level_no = enemy_alarm_manager.enemy_alarmed = enemy_alarm_manager.bullets_count_enemy = 0;
		// A fixed seed makes UnityEngine.Random give the same sequence on every run, for any
		// script that draws from it.
		UnityEngine.Random.InitState(0);
	}

	static GameObject Make(string name, string tag = "Untagged") => new GameObject(name) { tag = tag };

	/// <summary>
	/// Each frame runs Start, the trigger checks, Update, due coroutines and LateUpdate; the
	/// default step is 1/60 s, so 60 frames make one second.
	/// </summary>
	static void Run(int frames, float deltaTime = 1f / 60)
	{
		for (int i = 0; i < frames; i++)
			Host.Frame(deltaTime);
	}

	static CharacterHealth Player()
	{
		// The voice-line object carries its own AudioSource, and its nine clips are named line0 to
		// line8 so the log shows which index was played.
		var sounds = Make("sound", "interactive_sound").AddComponent<interactive_sound>();
		sounds.gameObject.AddComponent<AudioSource>();
		sounds.hit_clip = new AudioClip { name = "hit" };
		sounds.fire_clip = new AudioClip { name = "fire" };
		sounds.mans_left_clips = new AudioClip[9];
		for (int i = 0; i < 9; i++)
			sounds.mans_left_clips[i] = new AudioClip { name = "line" + i };
		var player = Make("Player", "Player");
		player.AddComponent<SphereCollider>().radius = 1;
		player.AddComponent<CharacterMotor>();
		var damage = player.AddComponent<player_damage_controller>();
		damage.blood_overlay = Make("overlay");
		// The overlay starts hidden, so a hit can be seen turning it on.
		damage.blood_overlay.SetActive(false);
		damage.pos_to_shoot_heli = new[] { Make("chest") };
		damage.pos_to_shoot_heli[0].transform.position = new Vector3(0, 0.5f, 0);
		// This is added last because the stub runs Awake as soon as a component is added, so
		// CharacterHealth finds the motor and damage controller already present.
		return player.AddComponent<CharacterHealth>();
	}

	static GameObject Bullet(Vector3 from, Vector3 target, bool is_rocket = false)
	{
		var prefab = Make("bullet", "enemy_bullet");
		// The prefab is made inactive so its own mover never gets Start or Update; only the active
		// clone flies.
		prefab.SetActive(false);
		prefab.AddComponent<SphereCollider>().radius = 0.1f;
		prefab.AddComponent<enemy_bullet_mover>().is_rocket = is_rocket;
		// The clone is active and holds copied components; its target is set after Awake but
		// before its first Start, which waits for the next frame.
		var bullet = GameObject.Instantiate(prefab, from, Quaternion.identity);
		bullet.GetComponent<enemy_bullet_mover>().target = target;
		return bullet;
	}

	static Animator Soldier(Vector3 spot)
	{
		// The soldier needs a full player, a camera tagged MainCamera, an alarm manager whose clip
		// is named alarm, and a dest_positions whose list 0 holds only the given spot.
		Player();
		Make("camera", "MainCamera").AddComponent<Camera>();
		var alarm = Make("alarm", "alarm_manager");
		alarm.AddComponent<AudioSource>().clip = new AudioClip { name = "alarm" };
		alarm.AddComponent<enemy_alarm_manager>();
		var spot_object = Make("spot");
		spot_object.transform.position = spot;
		Make("dest", "dest_pos").AddComponent<dest_positions>().array_class_of_trans = new[] { new class_of_trans { trasn = new[] { spot_object.transform } } };
		var soldier = Make("soldier");
		soldier.transform.position = new Vector3(0, 0, 10);
		var enemy = soldier.AddComponent<enemy_attacking_1>();
		soldier.AddComponent<enemy_aim>().upper_body = soldier.transform;
		enemy.anim_controller = soldier.AddComponent<Animator>();
		enemy.muzzle = Make("muzzle").transform;
		enemy.bullet_fire_pos = spot_object.transform;
		enemy.bullet_prefab = Make("bullet");
		enemy.bullet_prefab.SetActive(false);
		enemy.bullet_prefab.AddComponent<enemy_bullet_mover>();
		// Sends spawn id 0 as a message, which selects list 0 of dest_positions.
		soldier.SendMessage("my_spawn_id", 0);
		return enemy.anim_controller;
	}

	/// <summary>
	/// The stub animator changes state only when Play is called, so one pass holds the state for 8
	/// frames and then switches to another name for 1 frame to mark the state as left.
	/// </summary>
	static void Pass(Animator animator, string state)
	{
		animator.Play(state);
		Run(8);
		animator.Play("leaving");
		Run(1);
	}

	[Fact]
	public void Health_regenerates_up_to_its_max()
	{
		var health = Player();
		// Starting from 50 with 5 per second, one 0.5 s frame gives 52.5; a 100 s frame would go
		// far past the cap, so a result of 100 shows the clamp.
		health.Health = 50;
		health.Regeneration = 5;
		Run(1, 0.5f);
		Assert.Equal(52.5f, health.Health);
		Run(1, 100);
		Assert.Equal(100, health.Health);
	}

	[Fact]
	public void Hits_deal_damage_with_sound_and_voice_lines_once_each_until_death()
	{
		var health = Player();
		var motor = health.GetComponent<CharacterMotor>();
		// While the motor is in corner aim, the 10 damage is ignored and health stays at 100.
		motor._isInCornerAimState = true;
		health.Deal(10);
		Assert.Equal(100, health.Health);
		motor._isInCornerAimState = false;
		// The message carries a float, so it reaches a method that takes one float; 75 damage
		// leaves 25.
		health.SendMessage("OnHitEdit", 75f);
		Assert.Equal(25, health.Health);
		health.Deal(5);
		Assert.True(motor.IsAlive);
		health.Deal(20);
		// The 20 damage takes the remaining 20 and kills; the final 5 finds health at 0 and adds
		// nothing to the log.
		health.Deal(5);
		Assert.False(motor.IsAlive);
		Assert.Equal(0, health.Health);
		string hit = "sound plays hit\nPlayer is hit\n";
		Assert.Equal(hit + "sound plays line8\nsound plays line5\nsound plays line6\n" + hit + hit + "sound plays line7\n", log.ToString());
	}

	[Fact]
	public void Health_is_restored()
	{
		var health = Player();
		health.Deal(20);
		health.restore_health();
		Assert.Equal(100, health.Health);
	}

	[Fact]
	public void The_zoom_slider_zooms_and_fades_once_per_crossing_in_main_mode_only()
	{
		var camera = Make("camera").AddComponent<Camera>();
		var gui = Make("gui", "ingamegui").AddComponent<InGameGUI>();
		gui.gameObject.AddComponent<store>();
		var curtain = Make("fade", "fade").AddComponent<CanvasGroup>();
		curtain.gameObject.AddComponent<fade>();
		var player = Make("Player");
		player.AddComponent<FPSController>();
		var guns = player.AddComponent<GunHanddle>();
		guns.FPScamera = camera;
		guns.Guns = new[] { Make("gun") };
		var input = player.AddComponent<FPSInputController>();
		input.zoom_slider = Make("slider").AddComponent<Slider>();
		// One second at speed 2 takes the curtain alpha from 1 to 0 well before the last frame.
		Run(60);
		Assert.Equal(0, curtain.alpha);
		// Moving the slider off 0 zooms to 20 and fades in once; the next 60 frames neither fade
		// in again nor change the view.
		input.zoom_slider.value = 0.05f;
		Run(1);
		Assert.Equal(20, camera.fieldOfView);
		Assert.Equal(1, curtain.alpha);
		Run(60);
		Assert.Equal(20, camera.fieldOfView);
		Assert.Equal(0, curtain.alpha);
		// Back at 0 the view returns to 60, and in Pause mode a slider move is ignored.
		input.zoom_slider.value = 0;
		Run(1);
		Assert.Equal(60, camera.fieldOfView);
		gui.Mode = InGameGUI.Modes.Pause;
		input.zoom_slider.value = 1;
		Run(1);
		Assert.Equal(60, camera.fieldOfView);
	}

	[Fact]
	public void Guns_start_on_the_first_switch_zoom_adjust_and_reload()
	{
		var camera = Make("camera").AddComponent<Camera>();
		var guns = Make("Player").AddComponent<GunHanddle>();
		guns.FPScamera = camera;
		guns.Guns = new[] { Make("rifle"), Make("sniper") };
		// The first frame leaves only the first gun active.
		Run(1);
		Assert.True(guns.Guns[0].activeSelf && !guns.Guns[1].activeSelf);
		guns.SwitchGun();
		Assert.True(guns.GunIndex == 1 && !guns.Guns[0].activeSelf && guns.Guns[1].activeSelf);
		guns.SwitchGun();
		Assert.Equal(0, guns.GunIndex);
		// Zooming and then adjusting by -5 gives a field of view of 15 and hides the gun; Reload
		// restores 60 and shows the gun again.
		guns.Zoom();
		guns.ZoomAdjust(-5);
		Assert.Equal(15, camera.fieldOfView);
		Assert.False(guns.Guns[0].activeSelf);
		guns.Reload();
		Assert.Equal(60, camera.fieldOfView);
		Assert.True(guns.Guns[0].activeSelf);
	}

	[Fact]
	public void A_soldier_runs_to_its_spot_then_shoots_three_passes_and_crouches_in_turns()
	{
		var animator = Soldier(new Vector3(0, 0, 9));
		// After ten frames the soldier is running, with attack and shoot both set.
		Run(10);
		Assert.True(animator.GetBool("running") && animator.GetBool("attack") && animator.GetBool("shoot"));
		Pass(animator, "shooting_state");
		// One shooting pass raises the alarm once and fires two bullets, and the log shows the
		// alarm before both fire sounds.
		Assert.Equal(1, enemy_alarm_manager.enemy_alarmed);
		Assert.Equal(2, enemy_alarm_manager.bullets_count_enemy);
		Assert.Contains("alarm plays alarm\nsound plays fire\nsound plays fire\n", log.ToString());
		Pass(animator, "shooting_state");
		Assert.True(animator.GetBool("shoot"));
		// After the third shooting pass, shoot and attack are both cleared; a crouch pass sets
		// attack again.
		Pass(animator, "shooting_state");
		Assert.False(animator.GetBool("shoot") || animator.GetBool("attack"));
		Pass(animator, "crouch_state");
		Assert.True(animator.GetBool("attack"));
		// Splitting the log on "alarm plays" gives two pieces, so the alarm sounded exactly once;
		// the absence of "receiver" means every SendMessage found a method.
		Assert.Equal(2, log.ToString().Split("alarm plays").Length);
		Assert.DoesNotContain("receiver", log.ToString());
	}

	[Fact]
	public void A_hit_stops_a_running_soldier_for_its_hit_state_and_only_pulses_while_shooting()
	{
		var animator = Soldier(new Vector3(0, 0, 9));
		var enemy = animator.GetComponent<enemy_attacking_1>();
		Run(1);
		// A hit during the run followed by a hit_state pass clears being_hit; attack stays off for
		// 5 frames and is back by frame 10.
		enemy.play_hit_2();
		Pass(animator, "hit_state");
		Assert.False(animator.GetBool("being_hit"));
		Run(5);
		Assert.False(animator.GetBool("attack"));
		Run(5);
		Assert.True(animator.GetBool("attack"));
		// A later hit sets being_hit within 6 frames, and it clears 8 frames after that.
		enemy.play_hit_2();
		Run(6);
		Assert.True(animator.GetBool("being_hit"));
		Run(8);
		Assert.False(animator.GetBool("being_hit"));
	}

	[Fact]
	public void A_soldier_idles_on_make_shoot_true_and_freezes_when_dead()
	{
		var animator = Soldier(new Vector3(0, 0, 9));
		var enemy = animator.GetComponent<enemy_attacking_1>();
		Run(10);
		// With make_shoot_true in the shooting state, the soldier idles and fires nothing.
		enemy.make_shoot_true();
		animator.Play("shooting_state");
		Run(5);
		Assert.True(animator.GetBool("Idle"));
		Assert.Equal(0, enemy_alarm_manager.bullets_count_enemy);
		enemy.make_shoot_false();
		// The dead_soldier tag keeps Idle set; restoring the tag lets Idle clear within 5 frames.
		enemy.gameObject.tag = "dead_soldier";
		Run(5);
		Assert.True(animator.GetBool("Idle"));
		enemy.gameObject.tag = "Untagged";
		Run(5);
		Assert.False(animator.GetBool("Idle"));
		// Clip lookup matches by name and gives null when no clip has that name.
		animator.runtimeAnimatorController.animationClips = new[] { new AnimationClip { name = "fire" } };
		Assert.Equal("fire", enemy_attacking_1.GetAnimationClipFromAnimatorByName(animator, "fire").name);
		Assert.Null(enemy_attacking_1.GetAnimationClipFromAnimatorByName(animator, "run"));
	}

	[Fact]
	public void A_bullet_flies_to_the_player_and_deals_its_level_damage()
	{
		var health = Player();
		GameManager.level_no = 8;
		// At level 8 a hit costs 3; in its first 1/60 s frame the bullet moves 2.5 units, from z
		// 30 to 27.5.
		var bullet = Bullet(new Vector3(0, 0.5f, 30), new Vector3(0, 0.5f, 0));
		Run(1);
		Assert.Equal(27.5f, bullet.transform.position.z);
		// By the 12th frame in total the bullet is at z 0, within 1.1 (both radii summed) of the
		// player, so the hit costs 3 health, shows the overlay and removes the bullet.
		Run(12);
		Assert.Equal(97, health.Health);
		Assert.True(health.GetComponent<player_damage_controller>().blood_overlay.activeSelf);
		Assert.Null(GameObject.FindGameObjectWithTag("enemy_bullet"));
		// Thirty frames of 1/60 s cover the 0.5 s overlay_time, so the overlay is hidden again.
		Run(30);
		Assert.False(health.GetComponent<player_damage_controller>().blood_overlay.activeSelf);
	}

	[Fact]
	public void Bullet_damage_follows_the_level_and_the_boat()
	{
		var health = Player();
		var mover = Bullet(new Vector3(0, 0.5f, 30), new Vector3(0, 0.5f, 0)).GetComponent<enemy_bullet_mover>();
		// Levels 0, 4 and 9 give 1, 2 and 3 damage, and on_boat gives 100.
		foreach (var (level, damage) in new[] { (0, 1), (4, 2), (9, 3) })
		{
			GameManager.level_no = level;
			mover.define_damage();
			Assert.Equal(damage, mover.damage);
		}
		mover.on_boat = true;
		mover.define_damage();
		Assert.Equal(100, mover.damage);
		Run(20);
		Assert.Equal(97, health.Health);
	}

	[Fact]
	public void A_blocked_bullet_flies_to_the_blocker_and_deals_nothing()
	{
		var health = Player();
		var blocker = Make("wall", "blocker");
		blocker.transform.position = new Vector3(0, 0.5f, 15);
		blocker.AddComponent<SphereCollider>();
		var bullet = Bullet(new Vector3(0, 0.5f, 30), new Vector3(0, 0.5f, 0));
		Run(1);
		// The wall at z 15 lies on the bullet's line, so after one frame the target becomes the
		// wall's position; the bullet ends there and health stays at 100.
		Assert.Equal(blocker.transform.position, bullet.GetComponent<enemy_bullet_mover>().target);
		Run(20);
		Assert.Null(GameObject.FindGameObjectWithTag("enemy_bullet"));
		Assert.Equal(100, health.Health);
	}

	[Fact]
	public void A_bullet_without_a_target_leaves_after_five_seconds()
	{
		// With Vector3.zero as its target the bullet stays at z 30; after 1/60 + 4.9 = 4.92 s it
		// is still present, and a 0.2 s frame takes it past 5 s, when it is gone.
		var bullet = Bullet(new Vector3(0, 0, 30), Vector3.zero);
		Run(1);
		Run(1, 4.9f);
		Assert.NotNull(GameObject.FindGameObjectWithTag("enemy_bullet"));
		Run(1, 0.2f);
		Assert.Null(GameObject.FindGameObjectWithTag("enemy_bullet"));
		Assert.Equal(30, bullet.transform.position.z);
	}

	[Fact]
	public void A_rocket_explodes_on_the_player()
	{
		var health = Player();
		// At level 0 a rocket costs 2 health, one more than a bullet; the explosion prefab is
		// inactive, so the object found by its tag is the active clone.
		var rocket = Bullet(new Vector3(0, 0.5f, 30), new Vector3(0, 0.5f, 0), true);
		var effects = rocket.AddComponent<rocket_effects>();
		effects.explosion_prefab = Make("explosion", "explosion");
		effects.explosion_prefab.SetActive(false);
		effects.hit_effect = Make("hit_effect");
		effects.hit_effect.SetActive(false);
		Run(20);
		Assert.Equal(98, health.Health);
		Assert.True(effects.hit_effect.activeSelf);
		Assert.NotNull(GameObject.FindGameObjectWithTag("explosion"));
		Assert.DoesNotContain("receiver", log.ToString());
	}

	[Fact]
	public void The_tutorial_shows_on_a_first_launch_and_saves_each_stage()
	{
		// A fresh scene has no tut key, so PlayerPrefs gives 0 and the tutorial starts with the
		// switch panel shown.
		var tut = Make("tutorial").AddComponent<tutorial>();
		tut.switch_tut_panel = Make("switch");
		tut.move_tut_panel = Make("move");
		tut.zoom_btn_panel = Make("zoom");
		tut.shoot_tut_panel = Make("shoot");
		tut.map_tut_panel = Make("map");
		tut.zoom_text = Make("text").AddComponent<Text>();
		tut.switch_tut_panel.SetActive(false);
		Run(1);
		Assert.True(tut.switch_tut_panel.activeSelf && tutorial.is_tut_running);
		// Each stage saves its number under tut: 3 after the move stage, 5 after map and 6 on
		// completion.
		tut.swicth_tut();
		tut.move_tut();
		Assert.True(PlayerPrefs.GetInt("tut") == 3 && tut.zoom_btn_panel.activeSelf && !tut.move_tut_panel.activeSelf);
		// After four calls to change_text, the zoom text reads Great zoom Again.
		for (int i = 0; i < 4; i++)
			tut.change_text();
		Assert.Equal("Great zoom Again", tut.zoom_text.text);
		tut.Zoom_tut();
		tut.map_tut();
		Assert.True(PlayerPrefs.GetInt("tut") == 5 && tut.map_tut_panel.activeSelf && !tut.shoot_tut_panel.activeSelf);
		tut.complete_tut();
		Assert.True(PlayerPrefs.GetInt("tut") == 6 && !tutorial.is_tut_running && !tut.gameObject.activeSelf);
		// Host.Clear wipes PlayerPrefs; with tut then set to 2, a new tutorial does not start.
		Host.Clear();
		PlayerPrefs.SetInt("tut", 2);
		tut = Make("tutorial").AddComponent<tutorial>();
		Run(1);
		Assert.False(tutorial.is_tut_running);
	}
}
