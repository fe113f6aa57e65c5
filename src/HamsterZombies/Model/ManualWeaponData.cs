/*
 * Describes one manual weapon through its saved level, ascend level and count plus its base stats,
 * and derives its count cap, costs, damage and use time from them.
 */
using HamsterZombies.Utils;
using System;
using UnityEngine;

namespace HamsterZombies.Model
{
    public class ManualWeaponData
    {
        public ManualWeaponType weaponType;
        public int weaponLevel = 0;
        public int ascendLevel = 0;//prestige
        public int count = 0;
        public int requiredDay;
        public float baseDamage;
        public float baseUseTime;
        public float upgradeCostIncraseMultiplier;
        public ulong baseUpgradeCost;


        /// <summary>
        /// Lets the owned count grow with level, divided by twice the enum value, and caps it at
        /// 10. A weapon whose enum value is 2 gets ceil(9 / 4) = 3 at level 9.
        /// </summary>
        public int maxCount => Mathf.Min(10, (int)Math.Ceiling(weaponLevel / (2f * (int)weaponType)));
        /// <summary>
        /// Cost grows geometrically with level: with base 100 and multiplier 2, level 0 costs 200
        /// and level 1 costs 400.
        /// </summary>
        public ulong UpgradeCost => (UInt64)Math.Ceiling(baseUpgradeCost * Math.Pow(upgradeCostIncraseMultiplier, weaponLevel + 1));
        public ulong AscendCost => (UInt64)(baseUpgradeCost * Mathf.Pow(upgradeCostIncraseMultiplier, 75f));
        /// <summary>
        /// Base 8 at level 7 with one ascend gives 8 * 8 / 8 + 8 * 15 = 128.
        /// </summary>
        public float Damage => baseDamage * ((weaponLevel + 1) / 8f) + baseDamage * 15 * ascendLevel;
        public float UseTime => baseUseTime + weaponLevel * 1.5f;
        public override string ToString()
        {
            return string.Format("{0}, lvl : {1}, count : {2}", weaponType.Readable(), weaponLevel, count);
        }
    }
}
