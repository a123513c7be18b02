/*
 * Runs a first-launch tutorial as a chain of UI panels: each public step method hides one panel,
 * shows the next and saves a higher step number under the PlayerPrefs key "tut". The static
 * is_tut_running flag stays true from Start until complete_tut, which also deactivates this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorial : MonoBehaviour {

	public static bool is_tut_running = false;

	public GameObject move_tut_panel;
	public GameObject zoom_btn_panel;
	public GameObject shoot_tut_panel;
	public GameObject switch_tut_panel;
	public GameObject map_tut_panel;

	public Text zoom_text;

	private int count;
	private string[] text = {"Good job now zoom again"
		,"Well Done Zoom one more time"
		,"Great zoom Again"};
	// Use this for initialization
	void Start () {

		// PlayerPrefs returns 0 for a missing key, so this runs on first launch only, since the
		// key is then set to 1.
		if(PlayerPrefs.GetInt("tut") == 0)
		{
			switch_tut_panel.SetActive (true);
			PlayerPrefs.SetInt ("tut", 1);

			is_tut_running = true;
		}

	}

	public void move_tut()
	{
		PlayerPrefs.SetInt ("tut", 3);
		move_tut_panel.SetActive (false);
		zoom_btn_panel.SetActive (true);
	}

	public void change_text()
	{
		// Each call shows the next of the three messages; once count reaches 3, the text stays
		// unchanged.
		if(count == 0)
		{
			zoom_text.text = text[count];
			count++;

		}
		else if(count == 1)
		{
			zoom_text.text = text[count];
			count++;
		}
		else if(count == 2)
		{
			zoom_text.text = text[count];
			count++;
		}
	}

	public void Zoom_tut()
	{
		PlayerPrefs.SetInt ("tut", 4);
		zoom_btn_panel.SetActive (false);
		shoot_tut_panel.SetActive (true);
	}
	public void swicth_tut()
	{
		PlayerPrefs.SetInt ("tut", 2);
		switch_tut_panel.SetActive (false);
		move_tut_panel.SetActive (true);
	}
	public void map_tut()
	{
		PlayerPrefs.SetInt ("tut", 5);
		map_tut_panel.SetActive (true);
		shoot_tut_panel.SetActive (false);
	}
	public void complete_tut()
	{
		PlayerPrefs.SetInt ("tut", 6);
		shoot_tut_panel.SetActive (false);
		is_tut_running = false;
		this.gameObject.SetActive (false);

	}
}
