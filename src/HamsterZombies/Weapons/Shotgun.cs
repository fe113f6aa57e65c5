/*
 * Automatic weapon that targets the closest zombie for range argument 0.7. It fires a GoldenBig
 * muzzle flash and one pooled projectile per shotgunLocator. It then damages every zombie-layer
 * collider within a radius-1 circle around the target by weaponData.Damage, not CalculateDamage,
 * and pushes each hit zombie 0.5 units along its local Y axis.
 */
using HamsterZombies.Common;
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class Shotgun : AutomaticWeapon
    {
        #region Serializeable variables
        [SerializeField]
        private Transform rotatorBarrel;
        [SerializeField]
        private Transform spawnLocatorMuzzleFlare;
        [SerializeField]
        private Transform[] shotgunLocator;
        #endregion

        protected override void Shoot()
        {
            var zombie = zombieController.GetClosestTarget(0.7f);
            if (zombie == null) return;

            if (animator != null)
            {
                animator.SetTrigger("shoot");
            }

            var targetPos = zombie.transform.position;

            Fire();
            // The circle is centred on the target position captured earlier, so the whole group
            // near the target is hit, not only the closest zombie.
            var hits = Physics2D.CircleCastAll(targetPos, 1, Vector3.forward, 1, LayerMask.GetMask("zombie"));

            Aim(rotatorBarrel != null ? rotatorBarrel.transform : transform, targetPos);
            const float 
                pushDistance = .5f;

            foreach (var hit in hits)
            {
                var zomb = hit.collider.gameObject.GetComponent<Zombie>();
                // Translate works in the zombie's local space, so the zombie's own rotation
                // decides the world direction of the push.
                zomb.transform.Translate(0, pushDistance, 0);
                zombieController.AttackZombie(zomb, weaponData.Damage);
            }

            if(audioSource != null)
            {
                audioSource.Play();
            }

            time = 0f;
        }

        protected override void Aim(Transform rotationTransfom, Vector3 targetPosition)
        {
            base.Aim(rotationTransfom, targetPosition);
            spawnLocatorMuzzleFlare.LookAt(targetPosition);
            spawnLocatorMuzzleFlare.Rotate(0, -90, 0);
        }

        private void Fire()
        {
            EffectsPool.PlaceObject(EffectsPool.Instance.effectsPoolPack[EffectType.GoldenBig].MuzzleFire, spawnLocatorMuzzleFlare.position, spawnLocatorMuzzleFlare.rotation);

            for (var i = 0; i < shotgunLocator.Length; i++)
            {
                var projectile = EffectsPool.Instance.effectsPoolPack[EffectType.GoldenBig].ProjectileBomb;
                EffectsPool.PlaceObject(projectile, shotgunLocator[i].position, shotgunLocator[i].rotation);
                // Each projectile is pushed along its locator's right axis with a random force
                // between the configured minimum and maximum. The effect type is always GoldenBig.
                projectile.AddForce(shotgunLocator[i].right * UnityEngine.Random.Range(GameConfig.ProjectileMinPower, GameConfig.ProjectileMaxPower));
            }
        }
    }
}
