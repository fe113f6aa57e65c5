/*
 * Deals area damage at the damager's own position. It plays the optional particles and sound, then
 * damages every collider on the "zombie" layer within a radius-1 circle cast by the given amount,
 * through the ZombieController that Mortar assigns in Start.
 */
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class MortarDamager : MonoBehaviour
    {
        public ZombieController ZombieController { get; set; }

        [SerializeField]
        private ParticleSystem _particleStystem;

        private AudioSource audioSource;

        public void StartDamage(float damage)
        {
            audioSource = GetComponent<AudioSource>();
            if (_particleStystem != null)
            {
                _particleStystem.Play();
            }           
            if(audioSource != null)
            {
                audioSource.Play();
            }
            // The missile moves this object to its landing point before calling, so the circle is
            // centred where the shell came down.
            var hits = Physics2D.CircleCastAll(transform.position, 1, Vector3.forward, 1, LayerMask.GetMask("zombie"));
            foreach (var hit in hits)
            {
                var zombie = hit.collider.gameObject.GetComponent<Zombie>();
                ZombieController.AttackZombie(zombie, damage);
            }
        }

    }
}
