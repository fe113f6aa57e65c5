/*
 * Fires the cannon at the zombie nearest the gate. Each shot aims the barrel at that zombie. It
 * then takes the next explosion from a small rotating pool, activates it and starts its damage
 * sequence at the target's position. The pool is built once in Start, so Shoot depends on Start
 * having run first.
 */
using System.Collections.Generic;
using HamsterZombies.Common;
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class Cannon : AutomaticWeapon
    {
        [SerializeField]
        private int explosionsPoolCount = 3;

        [SerializeField]
        private CannonExplosion cannonExplosionPrefab;

        [SerializeField]
        private Transform rotatorBarrel;

        /// <summary>
        /// Rotating pool: each shot takes an explosion from the front and puts it back at the end,
        /// so the explosions are used in turn.
        /// </summary>
        private Queue<CannonExplosion> explosionsQueue = new Queue<CannonExplosion>();

        protected override void Start()
        {
            base.Start();
            // Each pooled explosion is a child of the cannon and stays inactive until fired. Shoot
            // needs at least one entry, because Queue.Dequeue throws on an empty queue.
            for (int i = 0; i < explosionsPoolCount; i++)
            {
                var ex = Instantiate(cannonExplosionPrefab, transform);
                ex.gameObject.SetActive(false);
                explosionsQueue.Enqueue(ex);
            }
        }

        protected override void Shoot()
        {
            base.Shoot(); 
            var target = zombieController.GetClosestTarget();
            // With no living target the method returns before the timer reset below, so time keeps
            // running.
            if (target == null || !target.Alive)
            {
                return;
            }
            // The barrel is aimed before the explosion starts, so the rotation handed over is
            // already the aimed one.
            Aim(rotatorBarrel, target.transform.position);

            // Rotation can reuse an explosion still running its sequence when shots come faster
            // than it finishes; the new sequence then replaces the old one.
            var explosion = explosionsQueue.Dequeue();
            explosion.gameObject.SetActive(true);
            explosion.ShootExplosives(zombieController, target.transform.position, rotatorBarrel.rotation, CalculateDamage());
            explosionsQueue.Enqueue(explosion);

            time = 0;
        }
    }
}
