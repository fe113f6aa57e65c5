/*
 * One slot in the manual weapons list. InitializeWeaponSlot binds it to a weapon asset and must
 * run before Display, since every refresh looks up PlayerState.GameState.ManualWeapons by
 * WeaponType. Each Display call updates the upgrade, ascend and use buttons from the weapon's
 * data. It also shows the required-day panel while the weapon is not yet reachable. Upgrade and
 * use presses go to Player.Instance.ManualWeaponManager, and the buttons refresh at once instead
 * of waiting for the next Display.
 */
using System.Collections.Generic;
using HamsterZombies.Model;
using HamsterZombies.Scriptables;
using HamsterZombies.Utils;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class ManualWeaponUpgradeButton : IntervalDisplay
    {
        public Text weaponName;
        public Image weaponImage;
        public Text damage;
        public Text level;

        public Button upgradeButton;
        public Button ascendButton;
        public Text upgradeCost;
        public Text ascendCost;
        public Image ascendLevel;

        public Button useButton;
        public Text useCount;

        public Text maxPerLevel;

        public RectTransform requiredPanel;
        public Text requiredDay;

        [SerializeField]
        private List<Sprite> ascendBadges;
        
        /// <summary>
        /// Stays int.MaxValue until the slot is initialised, so until then the required-day check
        /// treats any weapon as not yet reached.
        /// </summary>
        private int requiredDayValue = int.MaxValue;
        private GameModeFilter filter;

        public ManualWeaponType WeaponType
        {
            get; private set;
        }   
            
        void Start()
        {
            upgradeButton.onClick.AddListener(UpgradeAction);
            useButton.onClick.AddListener(UseAction);
        }

        public void InitializeWeaponSlot(ManualWeaponsObject weaponObject)
        {
            WeaponType = weaponObject.weaponType;
            weaponImage.sprite = weaponObject.sprite;
            weaponName.text = weaponObject.weaponName;
            requiredDayValue = weaponObject.requiredDay;
            requiredDay.text = $"Day {weaponObject.requiredDay}";

            // Points the GameModeFilter on the same object at this weapon and re-runs it, so
            // challenge modes can hide or lock the slot.
            filter = GetComponent<GameModeFilter>();
            filter.ManualWeapon = WeaponType;
            filter.Refresh();
        }
        
        public override void Display()
        {
            base.Display();
            RefreshButtons(PlayerState.GameState.ManualWeapons[WeaponType]);

            CheckAvailableDay();
        }

        private void CheckWeaponSpecificCondition(ManualWeaponData weapon)
        {
            if (WeaponType == ManualWeaponType.Wool)
            {
                // Wool also needs no wool ball currently in play, so only one can exist at a time.
                useButton.interactable = weapon.count > 0 && Player.Instance.ManualWeaponManager.CurrentWoolBall == null && weapon.weaponLevel > 0;
            }
            else
            {
                useButton.interactable = weapon.count > 0 && weapon.weaponLevel > 0;
            }
        }

        private void UpgradeAction()
        {
            Player.Instance.ManualWeaponManager.UpgradeWeapon(WeaponType);
            RefreshButtons(PlayerState.GameState.ManualWeapons[WeaponType]);
            VibrationsManager.HandleVibrations(HapticTypes.LightImpact);
        }

        private void UseAction()
        {
            // Does nothing when no charges are left.
            if (PlayerState.GameState.ManualWeapons[WeaponType].count <= 0) return;

            if (WeaponType == ManualWeaponType.Nuke)
            {
                // Nuke fires at once with no placement step and returns before RefreshButtons, so
                // the next Display updates the buttons.
                Player.Instance.ManualWeaponManager.UseNukeWeapon();
                return;
            }
            
            Player.Instance.ManualWeaponManager.StartManualWeaponPlacement(WeaponType);
            RefreshButtons(PlayerState.GameState.ManualWeapons[WeaponType]);
        }

        private void RefreshButtons(ManualWeaponData weapon)
        {
            // Example: a cost of 500 with 499 money leaves the button disabled.
            upgradeButton.interactable = weapon.UpgradeCost <= PlayerState.GameState.Money; 
            CheckWeaponSpecificCondition(weapon);
            
            useCount.text = $"Use\n{weapon.count}";
            upgradeCost.text = weapon.UpgradeCost.Compact();
            damage.text = PlayerState.CalculateDamage(weapon.Damage).ToString("#.#");
            level.text = weapon.weaponLevel.ToString();
            
            maxPerLevel.text = $"{weapon.maxCount} per day";
            
            // Below GameConfig.AscendLevel the slot offers upgrades. At or above it, the ascend
            // button takes their place.
            upgradeButton.gameObject.SetActive(weapon.weaponLevel < GameConfig.AscendLevel);
            ascendButton.gameObject.SetActive(weapon.weaponLevel >= GameConfig.AscendLevel);
            // activeInHierarchy also needs every parent to be active, so the ascend cost text is
            // refreshed only while the slot is visible.
            if (ascendButton.gameObject.activeInHierarchy)
            {
                ascendCost.text = weapon.AscendCost.Compact();
            }
        }

        private void CheckAvailableDay()
        {
            if (!PlayerState.GameState.DefaultGame)
            {
                requiredPanel.gameObject.SetActive(false);
                return;
            }
            
            // Applies only in the default game. The panel shows while the weapon's day is still
            // ahead and the weapon has neither levels nor ascension. Example: required day 5,
            // current day 3 and level 0 show it; on day 5 it hides.
            requiredPanel.gameObject.SetActive(requiredDayValue > PlayerState.GameState.Day &&
                                               PlayerState.GameState.ManualWeapons[WeaponType].weaponLevel <= 0 &&
                                               !(PlayerState.GameState.ManualWeapons[WeaponType].ascendLevel > 0));
        }
    }
}
