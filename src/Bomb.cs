/*
 * Explodes as soon as it is used. It vibrates, damages each collider found on the zombie layer
 * within radius 1 by the weapon's damage, hides the sprite and plays the explosion particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HamsterZombies.Zombies;
using HamsterZombies;
using HamsterZombies.Weapons.Manuals;

public class Bomb : ManualWeapon
{

    #region Private props

    [SerializeField]
    private ParticleSystem exsplosionParticle;

    [SerializeField]
    private SpriteRenderer sprite;

    #endregion

    public override void Use()
    {
        base.Use();

        float radius = 1f;


        VibrationsManager.HandleVibrations(MoreMountains.NiceVibrations.HapticTypes.MediumImpact);
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, radius, Vector3.forward, 1f, LayerMask.GetMask("zombie"));

        foreach (RaycastHit2D hit in hits)
        {
            Zombie zombie = hit.collider.gameObject.GetComponent<Zombie>();

            zombieController.AttackZombie(zombie, weaponData.Damage);

        }

        sprite.gameObject.SetActive(false);
        var duration = exsplosionParticle.main.duration;
        exsplosionParticle.gameObject.SetActive(true);
        exsplosionParticle.Play();

        // This is called once here with true, and again from DelayUsed with false three seconds
        // later, after the explosion has had time to play.
        Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, true);

        StartCoroutine(DelayUsed(3.0f));
    }

    IEnumerator DelayUsed(float time)
    {
        yield return new WaitForSeconds(time);

              
        Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, false);
    }
}
