/*
 * Holds one static end-of-game flag that is shared across all scripts.
 */
using UnityEngine;

public class game_data : MonoBehaviour {
	public static bool is_game_end;
}
