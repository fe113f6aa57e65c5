/*
 * Base for weapons that fire on their own. Start looks up the animator, the audio source and the
 * ZombieController on the object tagged "controller". TimePassed accumulates elapsed time while a
 * level is in progress and the weapon level is positive. It calls Shoot once the total exceeds the
 * reload time that PlayerState derives. Shoot fires the "shoot" trigger and plays the sound, and
 * Shoot and Aim are virtual for subclasses.
 */
using System.Collections.Generic;
using HamsterZombies.Model;
using HamsterZombies.Utils;
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Common
{
    public abstract class AutomaticWeapon : MonoBehaviour
    {
        [SerializeField]
        protected WeaponData weaponData;

        /// <summary>
        /// Seconds accumulated toward the next shot. StartLevel sets it back to 0.
        /// </summary>
        [SerializeField]
        protected float time;

        protected ZombieController zombieController;
        protected Animator animator;
        protected AudioSource audioSource;

        protected bool reloaded;

        protected virtual void Start()
        {
            animator = GetComponent<Animator>();
            audioSource = GetComponent<AudioSource>();
            GameObject gameController = GameObject.FindGameObjectWithTag("controller");
            if (gameController != null)
            {
                zombieController = gameController.GetComponent<ZombieController>();
            }
        }

        public void SetupWeapon(WeaponData weaponData)
        {
            this.weaponData = weaponData;
        }

        public void SetupSuit(Sprite suitSprite)
        {
            List<GameObject> hamsters = new List<GameObject>();
            // Gathers objects through Tools.GetChildObject with the "hamster" key, then gives each
            // one that has a SpriteRenderer the suit sprite.
            Tools.GetChildObject(transform, "hamster", hamsters);
            foreach (var hamster in hamsters)
            {
                SpriteRenderer renderer = hamster.GetComponent<SpriteRenderer>();
                if (renderer != null)
                {
                    renderer.sprite = suitSprite;
                }
            }
        }

        public void StartLevel()
        {
            time = 0;
        }

        public virtual void TimePassed(float time)
        {
            // Without a controller or weapon data, no time accumulates and the weapon never fires.
            if (zombieController == null || weaponData == null)
            {
                return;
            }
            if (zombieController.LevelInProgress && weaponData.weaponLevel > 0)
            {
                this.time += time;
                // The comparison is strict. With a reload of 2 and 0.5 per call, the totals go
                // 0.5, 1, 1.5, 2, so the fifth call (2.5) is the first to fire.
                if (this.time > CalculateReloadTime())
                {
                    Shoot();
                }
            }
        }

        /// <summary>
        /// Both helpers pass the weapon's base value through PlayerState rather than using it
        /// directly.
        /// </summary>
        protected float CalculateDamage()
        {
            return PlayerState.CalculateDamage(weaponData.Damage);
        }

        protected float CalculateReloadTime()
        {
            return PlayerState.CalculateReloadTime(weaponData.ReloadTime);
        }

        protected virtual void Shoot()
        {
            if (animator != null)
            {
                animator.SetTrigger("shoot");
            }
            if (audioSource != null)
            {
                audioSource.Play();
            }
        }

        protected virtual void Aim(Transform rotationTransfom, Vector3 targetPosition)
        {
            var dir = targetPosition - rotationTransfom.position;
            dir.Normalize();
            // Atan2 measures from +X, and subtracting 90 turns the transform's up axis toward the
            // target. For a target straight above, that gives 90 - 90 = 0.
            var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;
            rotationTransfom.rotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
