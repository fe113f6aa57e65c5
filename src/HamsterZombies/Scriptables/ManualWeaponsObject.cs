/*
 * Editor-created asset that holds one manual weapon's data: name, sprite, type, linked
 * ManualWeapon, required day, footprint size, base damage and use time, and upgrade cost values.
 */
using HamsterZombies.Model;
using HamsterZombies.Weapons.Manuals;
using System;
using UnityEngine;

namespace HamsterZombies.Scriptables
{
    [CreateAssetMenu(fileName = "ManualWeapon", menuName = "ManualWeapons")]
    public class ManualWeaponsObject : ScriptableObject
    {
        public string weaponName;
        public Sprite sprite;
        public ManualWeaponType weaponType;
        public ManualWeapon manualWeapon;
        public int requiredDay;

        /// <summary>
        /// The Inspector limits SizeX and SizeY to 1 through 10, and both default to 1.
        /// </summary>
        [Range(1, 10)]
        public int SizeX = 1;
        [Range(1, 10)]
        public int SizeY = 1;

        public float baseDamage;
        public float baseUseTime;

        public float upgradeCostIncraseMultiplier;
        public ulong baseUpgradeCost;
    }
}
