/*
 * Base class for player-placed weapons. It holds the weapon data plus the weapon's grid position
 * and type, and finds the ZombieController through the "controller" tag in Start. On Use it plays
 * the optional placement particles, the "use" animation trigger and the audio.
 */
using HamsterZombies.Model;
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons.Manuals
{
    public class ManualWeapon : MonoBehaviour
    {
        #region Serializeable variables
        [SerializeField]
        protected ManualWeaponData weaponData;
        [SerializeField]
        protected ParticleSystem placementParticles;
        #endregion

        public int PosX { get; set; }
        public int PosY { get; set; }
        public ManualWeaponType Type { get; set; }

        protected ZombieController zombieController;

        protected Animator animator;
        protected AudioSource audioSource;

        /// <summary>
        /// Data exposes the same serialized field that subclasses read as weaponData.
        /// </summary>
        public ManualWeaponData Data { get => weaponData; set => weaponData = value; }

        /// <summary>
        /// Animator and AudioSource are optional, and callers check them for null. zombieController
        /// stays null when no object is tagged "controller".
        /// </summary>
        protected virtual void Start()
        {
            animator = GetComponent<Animator>();
            audioSource = GetComponent<AudioSource>();
            GameObject controller = GameObject.FindGameObjectWithTag("controller");
            if (controller != null)
            {
                zombieController = controller.GetComponent<ZombieController>();
            }
        }

        public virtual void Use()
        {
            if (placementParticles != null)
            {
                placementParticles.Play();
            }
            if (animator != null)
            {
                animator.SetTrigger("use");
            }
            if(audioSource != null)
            {
                audioSource.Play();
            }
        }
    }
}
