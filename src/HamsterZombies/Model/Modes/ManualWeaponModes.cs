/*
 * Adds tables for starting counts and buy locks of each manual weapon, filled from the serialized
 * counts and buyLock arrays. Each table is built on its first read through the inherited
 * FillEnumArray and then cached. A missing array leaves the table at the values EnumArray starts
 * with, and later edits to the arrays are not picked up.
 */
using HamsterZombies.Hamsters;
using UnityEngine;

namespace HamsterZombies.Model.Modes
{
    [System.Serializable]
    public class ManualWeaponModes : WeaponModes<ManualWeaponType>
    {
        [SerializeField]
        private int[] counts;
        [SerializeField]
        private bool[] buyLock;

        EnumArray<int, ManualWeaponType> weaponCounts;
        EnumArray<bool, ManualWeaponType> buyLocks;
        
        public EnumArray<int, ManualWeaponType> WeaponCounts
        {
            get
            {
                if (weaponCounts == null)
                {
                    weaponCounts = new EnumArray<int, ManualWeaponType>();
                    FillEnumArray(counts, weaponCounts);

                }
                return weaponCounts;
            }
        }

        public EnumArray<bool, ManualWeaponType> BuyLocks
        {
            get
            {
                if (buyLocks == null)
                {
                    buyLocks = new EnumArray<bool, ManualWeaponType>();
                    FillEnumArray(buyLock, buyLocks);

                }
                return buyLocks;
            }
        }
    }
}
