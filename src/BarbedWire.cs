/*
 * Acts as a timed barrier. Use turns on the nav obstacle and the collider and restarts the clock.
 * Update then shrinks the fill bar from full to empty over Data.UseTime and removes the weapon
 * from the field.
 */
using UnityEngine;
using HamsterZombies.Zombies;
using MoreMountains.NiceVibrations;
using HamsterZombies;
using HamsterZombies.Weapons.Manuals;

public class BarbedWire : ManualWeapon
{
    [SerializeField]
    private Transform _Fillbar;
    [SerializeField]
    private NavMeshObstacle2D _MeshObstacle;
    [SerializeField]
    private BoxCollider2D _Collider;
    private float _Time;

    private Vector3 _FillbarScale;

    private void Update()
    {
        _FillbarScale.x = 1 - _Time / Data.UseTime;
        _Fillbar.localScale = _FillbarScale;

        if (_Time >= Data.UseTime)
        {
            // Pushing the clock far negative keeps the removal from repeating on later frames.
            _Time = -9999;
            Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, false);
        }
        _Time += Time.deltaTime;
    }

    public override void Use()
    {
        base.Use();
        _FillbarScale = Vector3.one;
        _Time = 0;
        _MeshObstacle.enabled = true;
        _Collider.enabled = true;
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        Zombie zombie = col.gameObject.GetComponent<Zombie>();
        if (zombie != null && zombie.AttackCooldown <= 0)
        {
            // Each contact with a zombie that has no cooldown costs half a second of life. With
            // UseTime 10, two contacts leave the bar at 1 - (t + 1) / 10.
            _Time += 0.5f;
            _FillbarScale.x = 1 - _Time / Data.UseTime;
            _Fillbar.localScale = _FillbarScale;
            zombie.AttackCooldown += 0.7f;
        }
    }
}
