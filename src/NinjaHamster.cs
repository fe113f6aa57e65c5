/*
 * Update stays idle until Use has cached the NavMeshAgent2D and set _Ready, so Use must run first.
 * Each frame it retargets when the target is missing or dead and steers the agent toward it. It
 * attacks when within 0.6 units and once _AttackInterval has passed. It removes itself once _Time
 * reaches Data.baseUseTime.
 */
using UnityEngine;
using HamsterZombies.Zombies;
using MoreMountains.NiceVibrations;
using HamsterZombies;
using HamsterZombies.Weapons.Manuals;

/// <summary>
/// Chases the nearest zombie, striking every _AttackInterval seconds; every fifth strike switches it
/// to a one second tornado area attack.
/// </summary>
public class NinjaHamster : ManualWeapon
{
    private Zombie _Target;
    private NavMeshAgent2D _NavMesh;
    private float _AttackTime;
    private float _Time;

    private float _TornadoSize = 1f;
    private float _TornadoTime;
    private float _TornadoDuration = 1f;
    private float _AttackInterval = 0.4f;

    private int _HitCount;
    private int _AttackThreshold = 5;


    private bool _Ready;
    private bool _Spinning;

    private void Update()
    {
        if (_Ready == false)
        {
            return;
        }

        // This covers both a target that has died and one that was never found.
        if (_Target?.Alive == false || _Target == null)
        {
            FindTarget();
        }

        // _TornadoTime grows only while spinning, so a tornado ends after one second of spin. At
        // the 0.4 second interval, that allows about three Tornado calls.
        if(_TornadoTime >= _TornadoDuration)
        {
            _Spinning = false;
            _TornadoTime = 0;
            animator.SetFloat("spinning", -1);
        }

        if (_Target != null)
        {
            _NavMesh.destination = _Target.transform.position;
        }

        if (_NavMesh.remainingDistance <= 0.6f && _AttackTime >= _AttackInterval)
        {
            _AttackTime = 0;

            // After five Strike calls _HitCount is 5, so the next eligible attack resets it and
            // starts spinning instead of striking.
            if(_HitCount >= _AttackThreshold)
            {
                _Spinning = true;
                _HitCount = 0;
                animator.SetFloat("spinning", 1);
            }

            if (_Spinning)
            {
                Tornado();
            }
            else
            {
                Strike();
            }
        }

        if (_Time >= Data.baseUseTime)
        {
            Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, false);
        }

        _Time += Time.deltaTime;
        _AttackTime += Time.deltaTime;

        if (_Spinning)
            _TornadoTime += Time.deltaTime;
    }

    public override void Use()
    {
        base.Use();
        FindTarget();

        _NavMesh = GetComponent<NavMeshAgent2D>();
        // Warp places the agent at the hamster's current position before the agent is enabled, so
        // it starts pathing from where the hamster was dropped.
        _NavMesh.Warp(transform.position);
        _NavMesh.isStopped = false;
        _NavMesh.enabled = true;

        _Ready = true;

        Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, true);
    }

    public void FindTarget()
    {
        _Target = zombieController.GetClosestTarget(1f);

    }

    public void Strike()
    {
        zombieController.AttackZombie(_Target, Data.Damage);
        _HitCount += 1;
    }

    public void Tornado()
    {

        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, _TornadoSize, Vector3.forward, 0.4f, LayerMask.GetMask("zombie"));

        foreach (RaycastHit2D hit in hits)
        {
            Zombie zombie = hit.collider.gameObject.GetComponent<Zombie>();
            if (zombie != null)
            { 
            zombieController.AttackZombie(zombie, Data.Damage);
            }
        }
        // Tornado zeroes the count each time, so strikes after the spin count up from zero again.
        _HitCount = 0;

    }


}
