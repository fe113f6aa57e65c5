/*
 * Automatic weapon that fires only when the zombie controller reports zombies in a band around
 * this weapon's height, and then only plays the shot animation and sound. Damage comes from two
 * places: LaserDamage, which attacks every zombie in the same band, and the hurt box trigger,
 * which StartLaser and EndLaser switch on and off. Those three private methods are not called from
 * this class.
 */
using HamsterZombies.Common;
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class Laser : AutomaticWeapon
    {
        #region Serializeable variables
        [SerializeField]
        private Collider2D hurtBox;
        #endregion

        protected override void Start()
        {
            base.Start();
        }

        protected override void Shoot()
        {
            // The band is centred on transform.position.y with a 0.4 argument; LaserDamage uses
            // the same query.
            var zombiesInRange = zombieController.GetZombiesInRange(transform.position.y, 0.4f);

            // Returns before resetting time, so an empty band leaves time unchanged and the weapon
            // tries again on the next call.
            if (zombiesInRange == null || zombiesInRange.Count == 0)
                return;

            if (animator != null)
            {
                animator.SetTrigger("shoot");
            }
            if (audioSource != null)
            {
                audioSource.Play();
            }

            time = 0;
        }

        private void StartLaser()
        {
            hurtBox.enabled = true;
        }

        private void EndLaser()
        {
            hurtBox.enabled = false;
        }

        /// <summary>
        /// Queries the band again at the moment of damage instead of reusing Shoot's list, so
        /// zombies that left or entered in between are handled correctly. Null entries are skipped.
        /// </summary>
        private void LaserDamage()
        {
            var zombiesInRange = zombieController.GetZombiesInRange(transform.position.y, 0.4f);
            if (zombiesInRange == null || zombiesInRange.Count == 0)
                return;

            foreach (Zombie zombie in zombiesInRange)
            {
                if (zombie != null)
                {
                    zombieController.AttackZombie(zombie, CalculateDamage());
                }
            }
        }

        /// <summary>
        /// Any collider tagged "zombie" that touches the enabled hurt box takes one CalculateDamage
        /// hit when it enters.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D col)
        {
            if(col.gameObject.tag.Equals("zombie"))
            {
                var zombie = col.GetComponent<Zombie>();
                zombieController.AttackZombie(zombie, CalculateDamage());
            }
        }
    }
}
