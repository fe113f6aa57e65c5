/*
 * Turns the per-weapon arrays of levels, ascends and upgrade locks, serialized in the inspector,
 * into EnumArray tables keyed by a weapon enum. Each public table is created on its first read,
 * filled once from its matching array and reused after that.
 */
using HamsterZombies.Hamsters;
using System;
using UnityEngine;

namespace HamsterZombies.Model.Modes
{
    [Serializable]
    public class WeaponModes<WeaponEnum> where WeaponEnum : struct, IConvertible
    {

        [SerializeField]
        private int[] levels;
        [SerializeField]
        private int[] ascends;
        [SerializeField]
        private bool[] upgradeLocks;


        EnumArray<int, WeaponEnum> weaponLevels;
        EnumArray<int, WeaponEnum> ascendLevels;
        EnumArray<bool, WeaponEnum> upgradeLock;
        public EnumArray<int, WeaponEnum> WeaponLevels
        {
            get
            {
                // Null means the table is not built yet. After the first read the same EnumArray
                // is returned, so all callers share it and any change they make.
                if (weaponLevels == null)
                {
                    weaponLevels = new EnumArray<int, WeaponEnum>();
                    FillEnumArray(levels, weaponLevels);
                }
                return weaponLevels;
            }
        }

        public EnumArray<int, WeaponEnum> AscendLevels
        {
            get
            {
                if (ascendLevels == null)
                {
                    ascendLevels = new EnumArray<int, WeaponEnum>();
                    FillEnumArray(ascends, ascendLevels);
                }
                return ascendLevels;
            }
        }
        public EnumArray<bool, WeaponEnum> UpgradeLock
        {
            get
            {
                if (upgradeLock == null)
                {
                    upgradeLock = new EnumArray<bool, WeaponEnum>();
                    FillEnumArray(upgradeLocks, upgradeLock);
                }
                return upgradeLock;
            }
        }

        protected void FillEnumArray<T>(T[] source, EnumArray<T, WeaponEnum> target)
        {
            // A missing array leaves the target with whatever EnumArray holds when it is created.
            if (source == null || target == null)
                return;
            // Copies by position, so array index i maps to Array[i]. An array shorter than the
            // enum leaves the remaining entries untouched.
            for (int i = 0; i < source.Length; i++)
            {
                target.Array[i] = source[i];
            }
        }
    }
}
