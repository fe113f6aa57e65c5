/*
 * Places one automatic weapon per configured type under weaponsSpace and keeps them in step with
 * the saved PlayerState. It copies fixed stats from the scriptable config onto each saved weapon
 * record and shows a weapon only while its level is above 0. Upgrade and ascend spend money,
 * change levels and add journal progress. FieldAutomaticWeapons, indexed by WeaponType, is the
 * shared state: InstatiateWeapons fills or refreshes it, StartLevelAllWeapons starts what it
 * holds, ClearMap destroys and empties it, and InvalidateWeapons re-syncs visibility after levels
 * change.
 */
using HamsterZombies.Common;
using HamsterZombies.Hamsters;
using HamsterZombies.Model;
using HamsterZombies.Scriptables;
using HamsterZombies.UI;
using HamsterZombies.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HamsterZombies
{
    public class AutomaticWeaponManager : MonoBehaviour
    {
        private List<AutomaticWeaponObject> orderedWeaponObjects;
        [SerializeField] private List<AutomaticWeaponObject> automaticWeaponObjects;
        [SerializeField] private HamsterSuitsController suitsController;
        [SerializeField] private Transform weaponsSpace;

        /// <summary>
        /// The list is sorted by the integer value of weaponType on first access and then cached,
        /// so later edits to the serialized list are not picked up.
        /// </summary>
        public List<AutomaticWeaponObject> AutomaticWeaponObjects
            => orderedWeaponObjects ?? (orderedWeaponObjects = automaticWeaponObjects.OrderBy(a => (int) a.weaponType).ToList());

        public EnumArray<AutomaticWeapon, WeaponType> FieldAutomaticWeapons { get; private set; } = new EnumArray<AutomaticWeapon, WeaponType>();

        public void InvalidateWeapons()
        {
            // This assumes array slot i holds the weapon whose WeaponType has integer value i,
            // because the slot index is cast back to WeaponType for the level lookup.
            for (var i = 0; i < FieldAutomaticWeapons.Count; i++)
            {
                var fieldWeapon = FieldAutomaticWeapons.Array[i];
                if (fieldWeapon != null)
                    fieldWeapon.gameObject.SetActive(PlayerState.GameState.Weapons[(WeaponType) i].weaponLevel > 0);
            }
        }

        public void UpgradeWeapon(WeaponType type)
        {
            var cost = PlayerState.GameState.Weapons[type].UpgradeCost;
            var money = PlayerState.GameState.Money;

            // Equal cost is affordable: with cost 100 and money 100 the purchase goes through and
            // leaves 0.
            if (cost <= money)
            {
                PlayerState.GameState.Money -= cost;
                PlayerState.GameState.Weapons[type].weaponLevel += 1;

                // A weapon at level 0 was created hidden, so the first upgrade shows it and
                // applies the suit. The slot must already be filled by InstatiateWeapons.
                if (!FieldAutomaticWeapons[type].gameObject.activeInHierarchy)
                {
                    FieldAutomaticWeapons[type].gameObject.SetActive(true);
                    FieldAutomaticWeapons[type].SetupSuit(suitsController.GetSuitSprite(PlayerState.Suits.SelectedSuit));
                }

                // The hint fires only on the purchase that takes the standard shooter from 0 to 1,
                // before any ascend, and only while ResetDamageBonus equals 1.
                if(type == WeaponType.StandardShooter && 
                    PlayerState.GameState.Weapons[type].weaponLevel == 1 &&
                    PlayerState.GameState.Weapons[type].ascendLevel == 0 &&
                    PlayerState.ResetDamageBonus == 1)
                {
                    HintsController.Instance.ShowAutomaticWeaponsHint();
                }

                GameGrind.Journal.Increment("It's all about getting stronger", 1);
                GameGrind.Journal.Increment("Feeling powerful already?", 1);
            }
        }

        public void AscendWeapon(WeaponType type)
        {
            var cost = PlayerState.GameState.Weapons[type].AscendCost;
            var money = PlayerState.GameState.Money;

            if (cost <= money)
            {
                PlayerState.GameState.Money -= cost;
                PlayerState.GameState.Weapons[type].ascendLevel += 1;
                // Ascending resets the level to 0 but leaves the field object active;
                // InvalidateWeapons is what hides weapons at level 0.
                PlayerState.GameState.Weapons[type].weaponLevel = 0;

                GameGrind.Journal.Increment("Whole new power level", 1);
                GameGrind.Journal.Increment("Divine-level powers", 1);
            }
        }

        public void InstatiateWeapons()
        {
            foreach (var automaticWeaponObject in AutomaticWeaponObjects)
            {
                // The returned value is used, so this works whether WeaponData is a class or a
                // struct.
                var weaponData = SetupPlayerWeapon(automaticWeaponObject, PlayerState.GameState.Weapons[automaticWeaponObject.weaponType]);
                var fieldWeapon = FieldAutomaticWeapons[weaponData.weaponType];

                // The slot is null on the first build or after ClearMap. Otherwise the existing
                // instance is refreshed in place and keeps its active state.
                if(fieldWeapon == null)
                {
                    SetupWeaponOnMap(automaticWeaponObject, weaponData);
                }
                else
                {
                    fieldWeapon.SetupWeapon(weaponData);
                    fieldWeapon.SetupSuit(suitsController.GetSuitSprite(PlayerState.Suits.SelectedSuit));
                }
            }
        }

        public void StartLevelAllWeapons()
        {
            FieldAutomaticWeapons.ForEachNotNull(w => w.StartLevel());
        }

        public void ClearMap()
        {
            FieldAutomaticWeapons.ForEachNotNull(w => Destroy(w?.gameObject));
            // Clearing the slots lets the next InstatiateWeapons spawn new instances instead of
            // reaching for destroyed ones.
            FieldAutomaticWeapons.Clear();
        }

        private WeaponData SetupPlayerWeapon(AutomaticWeaponObject weaponObject, WeaponData weaponData)
        {
            weaponData.requiredDay = weaponObject.requiredDay;
            weaponData.baseDamage = weaponObject.baseDamage;
            weaponData.baseReloadTime = weaponObject.baseReloadTime;
            weaponData.costIncreaseMultiplier = weaponObject.costIncraseMultiplier;
            weaponData.damageIncreaseMultiplier = weaponObject.damageIncreaseMultiplier;

            return weaponData;
        }

        private void SetupWeaponOnMap(AutomaticWeaponObject weaponObject, WeaponData weaponData)
        {
            var weapon = UnityEngine.Object.Instantiate(weaponObject.automaticWeapon);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent rather than its world placement.
            weapon.transform.SetParent(weaponsSpace.transform, false);
            // Weapons at level 0 are still created but start hidden, so the first upgrade only has
            // to activate them.
            weapon.gameObject.SetActive(weaponData.weaponLevel > 0);

            weapon.SetupWeapon(weaponData);
            weapon.SetupSuit(suitsController.GetSuitSprite(PlayerState.Suits.SelectedSuit));
            FieldAutomaticWeapons[weaponObject.weaponType] = weapon;
        }
    }
}
