/*
 * Holds a public mode, Main or Pause, that starts at Main for other scripts to read.
 */
using UnityEngine;

public class InGameGUI : MonoBehaviour {
	public enum Modes { Main, Pause }
	public Modes Mode = Modes.Main;
}
