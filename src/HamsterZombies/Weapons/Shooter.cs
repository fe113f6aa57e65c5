/*
 * Automatic weapon that acts when the closest target for range argument 1 exists and is alive. It
 * damages the target at once, turns the barrel toward it (or the whole weapon if no barrel is
 * set), plays the animation and sound, and fires pooled muzzle flash and projectile effects of the
 * configured type. Damage is applied directly through AttackZombie, not by the projectile.
 */
using HamsterZombies.Common;
using UnityEngine;
using System;

namespace HamsterZombies.Weapons
{
    public class Shooter : AutomaticWeapon
    {
        #region Serializeable variables
        [SerializeField]
        private Transform rotatorBarrel;
        [SerializeField]
        private Transform spawnLocatorMuzzleFlare;
        [SerializeField]
        private Transform spawnLocator;
        [SerializeField]
        private EffectType shootEffect;
        #endregion

        protected override void Shoot()
        {
            var zombie = zombieController.GetClosestTarget(1f);
            // With no target, or a dead one, time is left unchanged and the weapon tries again on
            // the next call.
            if (zombie != null && zombie.Alive)
            {
                zombieController.AttackZombie(zombie, CalculateDamage());
                // Aim must run before Fire, because Fire reads the flare locator's rotation, which
                // Aim sets.
                Aim(rotatorBarrel != null ? rotatorBarrel.transform : transform, zombie.transform.position);
                if (animator != null)
                {
                    animator.SetTrigger("shoot");
                }
                if (audioSource != null)
                {
                    audioSource.Play();
                }

                Fire();
                time = 0f;
            }
        }


        /// <summary>
        /// After the base rotation, the flare locator is pointed at the target and then turned -90
        /// degrees about its Y axis.
        /// </summary>
        protected override void Aim(Transform rotationTransfom, Vector3 targetPosition)
        {
            base.Aim(rotationTransfom, targetPosition);
            spawnLocatorMuzzleFlare.LookAt(targetPosition);
            spawnLocatorMuzzleFlare.Rotate( 0, -90, 0);
        }

        private void Fire()
        {
            EffectsPool.PlaceObject(EffectsPool.Instance.effectsPoolPack[shootEffect].MuzzleFire, spawnLocatorMuzzleFlare.position, spawnLocatorMuzzleFlare.rotation);

            var projectile = EffectsPool.Instance.effectsPoolPack[shootEffect].ProjectileBomb;
            EffectsPool.PlaceObject(projectile, spawnLocator.position, spawnLocator.rotation);
            // UnityEngine.Random is written in full because System is also imported and has its
            // own Random.
            projectile.AddForce(spawnLocator.forward * UnityEngine.Random.Range(GameConfig.ProjectileMinPower, GameConfig.ProjectileMaxPower));
        }
    }
}
