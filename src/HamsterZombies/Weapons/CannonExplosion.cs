/*
 * Plays a three-stage explosion at a target point. Each stage turns on and plays one particle
 * system, then deals the given damage to zombies within a 0.5-unit circle around that system's
 * position. The stages run 0.1 s apart. Two seconds after the last stage the object deactivates
 * itself, which returns it to Cannon's pool. Cannon starts a run through ShootExplosives.
 */
using System.Collections;
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class CannonExplosion : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem explosion1;

        [SerializeField]
        private ParticleSystem explosion2;

        [SerializeField]
        private ParticleSystem explosion3;

        public void ShootExplosives(ZombieController zombieController, Vector3 target, Quaternion rotation, float damage)
        {
            // Moving the root first places the child particle systems, and so each CastDamage
            // centre, relative to the target.
            transform.position = target;
            transform.rotation = rotation;
            // A reused explosion drops its running sequence, whose final hide would stop this one.
            StopAllCoroutines();
            StartCoroutine(Explode(zombieController, damage));
        }

        private IEnumerator Explode(ZombieController zombieController, float damage)
        {
            explosion1.gameObject.SetActive(true);
            explosion1.Play();
            // Each stage passes its own particle system's world position, so a stage with an
            // offset child hits a shifted area.
            CastDamage(zombieController, explosion1.transform.position, damage);
            yield return new WaitForSeconds(0.1f);

            explosion2.gameObject.SetActive(true);
            explosion2.Play();

            CastDamage(zombieController, explosion2.transform.position, damage);

            yield return new WaitForSeconds(0.1f);

            explosion3.gameObject.SetActive(true);
            explosion3.Play();

            CastDamage(zombieController, explosion3.transform.position, damage);

            // The full sequence lasts about 2.2 s: 0.1 + 0.1 + 2.
            yield return new WaitForSeconds(2f);

            gameObject.SetActive(false);
        }

        private void CastDamage(ZombieController zombieController, Vector3 position, float damage)
        {
            // Collects every collider on the "zombie" layer that a radius-0.5 circle cast from the
            // stage position hits.
            var hits = Physics2D.CircleCastAll(position, 0.5f, Vector3.forward, 1f, LayerMask.GetMask("zombie"));
            foreach (var hit in hits)
            {
                // A collider without a Zombie component gives null, and AttackZombie ignores null.
                // A zombie hit by several stages takes damage once per stage.
                var zom = hit.collider.gameObject.GetComponent<Zombie>();
                zombieController.AttackZombie(zom, damage);
            }
        }
    }
}
