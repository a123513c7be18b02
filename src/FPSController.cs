/*
 * A MonoBehaviour with no fields or methods, so adding it changes no behaviour.
 */
using UnityEngine;

public class FPSController : MonoBehaviour {
}
