/*
 * Holds one static level number, shared by every instance and class that reads it.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public static int level_no;
}
