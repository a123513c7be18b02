/*
 * Holds one static golden-bullet flag that is shared across all scripts.
 */
using UnityEngine;

public class golden_effect_controller : MonoBehaviour {
	public static bool is_golden_bullet;
}
