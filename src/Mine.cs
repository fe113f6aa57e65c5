/*
 * Arms on Use. It plays the placement effects, then polls every 0.2 seconds for colliders on the
 * zombie layer within 0.5 units. On the first contact it damages every zombie found by the
 * weapon's damage, hides its sprite, and plays the explosion with sound and vibration. It then
 * removes itself from the field twice, with true at once and with false after the explosion's
 * duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HamsterZombies.Zombies;
using HamsterZombies;
using HamsterZombies.Weapons.Manuals;
using HamsterZombies.Common;
using MoreMountains.NiceVibrations;

public class Mine : ManualWeapon
{
    public ParticleSystem explosionParticles;
    public SpriteRenderer mineSprite;

    public override void Use()
    {
        if (placementParticles != null)
        {
            placementParticles.Play();
        }

        if (animator != null)
        {
            animator.SetTrigger("use");
        }

        // The search runs as a coroutine, so Use returns at once while the mine waits for zombies.
        StartCoroutine(FindZombiesInRange());
    }

    IEnumerator FindZombiesInRange()
    {
        while (true)
        {
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 0.5f, Vector3.forward, 0.01f, LayerMask.GetMask("zombie"));

            if (hits.Length > 0)
            {
                if (audioSource != null)
                {
                    audioSource.Play();
                }

                foreach (RaycastHit2D hit in hits)
                {
                    Zombie zombie = hit.collider.gameObject.GetComponent<Zombie>();

                    zombieController.AttackZombie(zombie, weaponData.Damage);

                }

                mineSprite.gameObject.SetActive(false);
                var duration = explosionParticles.main.duration;
                explosionParticles.gameObject.SetActive(true);
                explosionParticles.Play();

                VibrationsManager.HandleVibrations(HapticTypes.MediumImpact);
                Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, true);

                // Waiting on the nested coroutine holds the loop until the delayed removal has
                // run.
                yield return StartCoroutine(DelayRemoveFromField(duration));
            }
            yield return new WaitForSeconds(0.2f); // search for zombies every 0.2 second
        }
    }

    IEnumerator DelayRemoveFromField(float time)
    {
        yield return new WaitForSeconds(time);
        Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, false);
    }
}
