/*
 * Describes one automatic weapon through its saved levels and base stats, and derives its cost,
 * damage, reload time and ascend cost from them.
 */
using HamsterZombies.Utils;
using System;
using UnityEngine;

namespace HamsterZombies.Model
{
    [Serializable]
    public class WeaponData
    {
        public WeaponType weaponType;
        public int weaponLevel = 0;
        public int ascendLevel = 0;//prestige
        public int requiredDay;
        public float baseDamage;
        public float baseReloadTime; //seconds
        public float costIncreaseMultiplier;
        public float damageIncreaseMultiplier;

        /// <summary>
        /// For a non-Manual type with enum value 1 and no ascends: floor(0.8 * 1.4^4) = floor(3.07)
        /// = 3, plus 30 gives 33. Manual adds 15 instead of 30.
        /// </summary>
        public float BaseCost => Mathf.Floor( 0.8f * Mathf.Pow( (int)weaponType * 1.4f + 4f * (ascendLevel * 0.45f), 4f)) + ( weaponType == WeaponType.Manual ? 15 : 30);
        public float Damage => baseDamage * ((weaponLevel + 1) * damageIncreaseMultiplier) + baseDamage * 50 * ascendLevel;
        /// <summary>
        /// Each level multiplies the reload time by 0.996 minus 0.003 per ascend; with no ascends,
        /// level 100 gives about 0.67 of the base.
        /// </summary>
        public float ReloadTime => baseReloadTime * Mathf.Pow(.996f - ascendLevel * .003f, weaponLevel);
        public UInt64 UpgradeCost => (UInt64)Math.Ceiling(BaseCost * Math.Pow(costIncreaseMultiplier, weaponLevel * 0.8f));
        public UInt64 AscendCost => (UInt64)(BaseCost * Mathf.Pow(costIncreaseMultiplier, 37f));

        public override string ToString()
        {
            return string.Format("{0}, lvl : {1}", weaponType.Readable(), weaponLevel);
        }
    }
}
