/*
 * Automatic weapon that fires pooled missiles at the closest target the zombie controller returns
 * for range argument 1. Start creates missilesPoolCount inactive missiles as children and gives
 * the zombie controller to the shared damager. Each shot takes the front missile, resets its scale
 * and position, launches it with the computed damage, and puts it back at the end of the queue. It
 * then places a muzzle flash of the configured effect type.
 */
using HamsterZombies.Common;
using System.Collections.Generic;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class Mortar : AutomaticWeapon
    {
        #region Serializeable variables
        [SerializeField]
        private int missilesPoolCount  = 8;
        [SerializeField]
        private Transform spawnLocatorMuzzleFlare;
        [SerializeField]
        private EffectType shootEffect;
        #endregion
        public MissleScript missilePrefab;
        public MortarDamager damager;

        private Queue<MissleScript> missiles = new Queue<MissleScript>();

        protected override void Start()
        {
            base.Start();
            damager.ZombieController = zombieController;
            for (int i = 0; i < missilesPoolCount; i++)
            {
                var missile = Instantiate(missilePrefab, transform);
                missile.gameObject.SetActive(false);
                missiles.Enqueue(missile);
            }
        }

        protected override void Shoot()
        {
            if (animator != null)
            {
                animator.SetTrigger("shoot");
            }
            // The shoot animation trigger fires even when no target is found. Only with a target
            // does a missile launch and time reset.
            var targetZombie = zombieController.GetClosestTarget(1f);
            if (targetZombie != null)
            {
                // Missiles are reused round-robin. With the default of 8, the ninth shot
                // relaunches the first missile and cuts short its earlier flight if it is still in
                // the air. A pool count of 0 makes Dequeue throw.
                var missile = missiles.Dequeue();
                missile.gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                missile.gameObject.SetActive(true);
                // The launch point is a fixed offset from the weapon's position.
                missile.gameObject.transform.position = transform.position + new Vector3(0.182f, 0.28f, 0);
                missile.ShootMissle(missile.transform.position, targetZombie.transform.position, damager, CalculateDamage());
                missiles.Enqueue(missile);
                Fire();
                time = 0f;
            }
        }

        private void Fire()
        {
            EffectsPool.PlaceObject(EffectsPool.Instance.effectsPoolPack[shootEffect].MuzzleFire, spawnLocatorMuzzleFlare.position, spawnLocatorMuzzleFlare.rotation);
        }
    }
}
