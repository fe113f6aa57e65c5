/*
 * Editor-created asset that holds one automatic weapon's data: name, sprite, type, linked
 * AutomaticWeapon, the day it becomes available, base damage and reload time, and damage and cost
 * multipliers.
 */
using UnityEngine;

namespace HamsterZombies.Scriptables
{
    [CreateAssetMenu(fileName = "AutomaticWeapon", menuName = "Weapons")]
    public class AutomaticWeaponObject : ScriptableObject
    {
        public string weaponName;
        public Sprite sprite;
        public Model.WeaponType weaponType;
        public Common.AutomaticWeapon automaticWeapon;
        public int requiredDay;
        public float baseDamage;
        public float baseReloadTime;
        public float damageIncreaseMultiplier;
        public float costIncraseMultiplier;
    }
}
