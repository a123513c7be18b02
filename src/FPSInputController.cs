/*
 * Watches a UI slider each frame while the in-game GUI is in Main mode, and toggles the gun zoom
 * through GunHanddle whenever the slider crosses 0.05, also sending fade_in to the object tagged
 * fade. The called flag remembers which side of the threshold was last handled, so each crossing
 * toggles the zoom exactly once.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent (typeof (FPSController))]

public class FPSInputController : MonoBehaviour {
	GunHanddle gunHanddle;
	public float TouchSensMult = 0.05f;
	float native_width = 1280;
	float native_height = 800;
	public TouchScreenVal touchShoot;
	public TouchScreenVal touchZoom;
	public Texture2D ImgButton;
	public Slider zoom_slider;

	InGameGUI gui_script;
	store store_script;

	bool called = false;
	float rx;
	float ry;

	public GUIStyle zoom_btn;
	public Rect zoom_btnR;
	public GUIStyle shoot_btn;
	public Rect shoot_btnR;

	void Start(){
		Screen.lockCursor = false;
		gui_script = GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<InGameGUI>();


		store_script = GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<store> ();	

		// These are scale factors against a 1280x800 layout; a 1920x1200 screen gives 1.5 for
		// both.
		rx = Screen.width/native_width; //calculate ratio for x
		ry = Screen.height/native_height; // calculate ratio for y (scales UI properly)
	}

	void Awake () {
		gunHanddle = GetComponent<GunHanddle>();
	}
	
	void Update () {

		if (gui_script.Mode != InGameGUI.Modes.Main) {

			return;
		}

		if (zoom_slider.value >= 0.05f && !called) {
			zoom_pressed ();
			GameObject.FindGameObjectWithTag ("fade").SendMessage ("fade_in");
			called = true;
		} else if (zoom_slider.value < 0.05f && called) {
			zoom_pressed ();	
			GameObject.FindGameObjectWithTag ("fade").SendMessage ("fade_in");
			called = false;
		}



	}

	public void shoot_pressed(){

		if (PlayerPrefs.GetInt ("tut") == 3) {

		}

	}

	public void zoom_pressed(){
		gunHanddle.Zoom ();
	}



}
