// Stand-in for CoverShooter's CharacterMotor, from a package that can't be had: only what CharacterHealth uses.
using UnityEngine;

namespace CoverShooter
{
	public class CharacterMotor : MonoBehaviour
	{
		public bool _isInCornerAimState;
		public bool IsAlive = true;

		public void OnHit()
		{
			Debug.Log(gameObject.name + " is hit");
		}

		public void OnDead()
		{
			IsAlive = false;
		}
	}
}
