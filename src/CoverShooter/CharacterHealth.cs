/*
 * Tracks a character's health: it regenerates each late frame up to MaxHealth and drops through
 * Deal, which OnHitEdit forwards to. A hit is ignored if the character is already dead or its
 * CharacterMotor reports corner aiming. Otherwise it subtracts the damage, messages the motor's
 * OnHit and an object tagged interactive_sound, and sends OnDead at zero. restore_health refills
 * to MaxHealth.
 */
using UnityEngine;

namespace CoverShooter
{
    public class CharacterHealth : MonoBehaviour 
    {
        /// <summary>
        /// Each flag latches once its threshold line has played, so each line plays at most once
        /// per Start; restore_health does not clear them.
        /// </summary>
        private bool below_70_played = false;
        private bool below_30_played = false;
        private bool below_10_played = false;
        private bool below_85_played = false;

        [Tooltip("Current health of the character.")]
        [Range(0f, 100f)]
        public float Health = 100;

        [Tooltip("Max health to regenerate to.")]
        [Range(0f, 100f)]
        public float MaxHealth = 100;

        [Tooltip("Amount of health regenerated per second.")]
        public float Regeneration;

        private void Start()
        {
	        below_70_played = false;
			below_30_played = false;
			below_10_played = false;
			below_85_played = false;
        }
		
        private void LateUpdate()
        {
	        // At 5 per second and a 0.02 s frame this adds 0.1; a dead character does not regenerate.
	        Health = Mathf.Clamp(Health + (Health > 0f ? Regeneration * Time.deltaTime : 0f), 0f, MaxHealth);
        }
		
		public void OnHitEdit(float damage)
		{
			Deal(damage);
		}


        // Call to deal damage to character.
        public void Deal(float amount)
        {
            if (Health <= 0f) return;   // already dead, nothing to do here

			// player takes no damage while aiming from a wall corner
			if(gameObject.GetComponent<CharacterMotor>()._isInCornerAimState) return;

            // Damage is not clamped here, so Health can go negative until LateUpdate clamps it to
            // 0.
            Health -= amount;

            // sounds and hit reaction
			if(GameObject.FindGameObjectWithTag("interactive_sound") != null)
			{
				GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("player_hit");
			}
			
			gameObject.GetComponent<CharacterMotor>().SendMessage("OnHit");
			
			// The checks are independent, so one big hit can cross several thresholds: 100 minus
			// 75 leaves 25, sending 8, 5 and 6 in that order.
			if(Health < 85f && !below_85_played)
			{
				if(GameObject.FindGameObjectWithTag("interactive_sound") != null)
				{
					GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_mans_left", 8);
				}
				below_85_played = true;
			}
			if(Health < 70f && !below_70_played)
			{
				if(GameObject.FindGameObjectWithTag("interactive_sound") != null)
				{
					GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_mans_left", 5);
				}
				below_70_played = true;
			}
			if(Health < 30f && !below_30_played)
			{
				if(GameObject.FindGameObjectWithTag("interactive_sound") != null)
				{
					GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_mans_left", 6);
				}
				below_30_played = true;
			}
			if(Health < 10f && !below_10_played)
			{
				if(GameObject.FindGameObjectWithTag("interactive_sound") != null)
				{
					GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_mans_left", 7);
				}
				below_10_played = true;
			}
            // The early return on Health <= 0 means OnDead is sent only on the hit that crosses
            // zero.
            if (Health <= 0f)    // killed the character
            {
                SendMessage("OnDead");
            }
        }
		
		public void restore_health()
		{
			Health = MaxHealth;
		}
    }
}
