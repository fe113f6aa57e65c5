/*
 * Player-operated gatling gun. On each mouse press, provided touchScript.UpdateTarget returns true
 * and the manual weapon manager is not in grid placement mode, it aims the gun at shootTarget and
 * tries a shot. The shot counts only when a 2D raycast from the target's position finds a collider
 * on the shooting-area or zombie layers. Then the base shot runs, any zombie hit takes damage,
 * pooled GoldenBig muzzle flash and projectile effects are placed, and a light haptic plays. The
 * Shoot override is empty, so the inherited automatic firing path does nothing here.
 */
using HamsterZombies.Common;
using HamsterZombies.Zombies;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class ManualGatling : AutomaticWeapon
    {
        #region Serializeable variables
        [SerializeField]
        private GameObject gatlingGun;
        [SerializeField]
        private GameObject shootTarget;
        [SerializeField]
        private Transform spawnLocatorMuzzleFlare;
        [SerializeField]
        private Transform spawnLocator;
        [SerializeField]
        private TouchScript touchScript;
        #endregion

        private float tapFillLevel;
        private int raycastLayers;

        /// <summary>
        /// Builds the raycast mask for the "shootingArea" and "zombie" layers once and zeroes time.
        /// </summary>
        private void Start()
        {
            base.Start();
            raycastLayers = LayerMask.GetMask("shootingArea", "zombie");
            time = 0;
        }

        private void Update()
        {
            if (touchScript.UpdateTarget())
            {
                if (Input.GetMouseButtonDown(0) && !Player.Instance.ManualWeaponManager.GridPlacemantMode)
                {
                    var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePosition.z = -1;
                    Aim();
                    ManualShoot();
                }
            }
        }

        /// <summary>
        /// Left empty so that automatic firing does nothing; shots come only from ManualShoot.
        /// </summary>
        protected override void Shoot()
        {
            
        }

        public override void TimePassed(float time)
        {
            base.TimePassed(time);
        }
        /// <summary>
        /// Rotates the gun about Z so its local up axis points at the target. Atan2 gives the angle
        /// from +X, and subtracting 90 converts it; a target straight above gives 90 - 90 = 0. The
        /// flare locator then faces the target with a random jitter that widens with tapFillLevel:
        /// at 0 the offset lies between -1.5 and 1.5 degrees, at 5 between -2.5 and 2.5.
        /// </summary>
        private void Aim()
        {
            var targetPos = shootTarget.transform.position;
            var direction = targetPos - gatlingGun.transform.position;

            direction.Normalize();
            float rotZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            gatlingGun.transform.rotation = Quaternion.Euler(0, 0, rotZ - 90);

            spawnLocatorMuzzleFlare.LookAt(targetPos);
            var tapLevelPower = Random.Range(-1.5f - 0.2f * tapFillLevel, 1.5f + 0.2f * tapFillLevel);
            spawnLocatorMuzzleFlare.Rotate(0 + tapLevelPower, -90 + tapLevelPower, tapLevelPower);
        }

        /// <summary>
        /// Takes the next GoldenBig muzzle flash and projectile from the pool, places them at their
        /// locators, and pushes the projectile along spawnLocator.forward with a random force
        /// between the configured minimum and maximum.
        /// </summary>
        private void Fire()
        {
            EffectsPool.PlaceObject(EffectsPool.Instance.effectsPoolPack[EffectType.GoldenBig].MuzzleFire, spawnLocatorMuzzleFlare.position, spawnLocatorMuzzleFlare.rotation);

            var projectile = EffectsPool.Instance.effectsPoolPack[EffectType.GoldenBig].ProjectileBomb;
            EffectsPool.PlaceObject(projectile, spawnLocator.position, spawnLocator.rotation);
            projectile.AddForce(spawnLocator.forward * Random.Range(GameConfig.ProjectileMinPower, GameConfig.ProjectileMaxPower));
        }

        private void ManualShoot()
        {
            // Casts from shootTarget's position using the layer mask built in Start. If no
            // collider is found, nothing happens.
            var hit = Physics2D.Raycast(shootTarget.transform.position, Vector3.forward, 5, raycastLayers);
            if (hit.collider != null)
            {
                base.Shoot();
                var zombie = hit.collider.GetComponent<Zombie>();
                // A hit on the shooting area with no zombie still plays the effects and the
                // vibration, but deals no damage.
                if (zombie != null)
                {
                    zombieController.AttackZombie(zombie, CalculateDamage());
                }
                Fire();
                VibrationsManager.HandleVibrations(HapticTypes.LightImpact);
            }
        }
    }
}
