/*
 * Does nothing on boss levels. Elsewhere it runs the base Use and then calls UseNuke on the zombie
 * controller.
 */
using UnityEngine;
using HamsterZombies.Zombies;
using MoreMountains.NiceVibrations;
using HamsterZombies;
using HamsterZombies.Weapons.Manuals;

public class Nuke : ManualWeapon
{
    public override void Use()
    {
        if (zombieController.IsBossLevel)
            return;
        base.Use();
        zombieController.UseNuke(); 
    }
}
