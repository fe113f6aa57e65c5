/*
 * Shows one automatic weapon row in the upgrade list: damage, level, an upgrade or ascend button
 * with its cost, an ascend badge and a required-day panel. InitializeWeaponSlot fixes which
 * WeaponType the row stands for and sets up its GameModeFilter. The Display and SlowDisplay
 * overrides then read that weapon's WeaponData from PlayerState. Clicks go to
 * AutomaticWeaponManager, and the buttons are refreshed right after the call returns.
 */
using System;
using System.Collections.Generic;
using HamsterZombies.Model;
using HamsterZombies.Scriptables;
using HamsterZombies.Utils;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

namespace HamsterZombies.UI
{
    public class WeaponUpgradeButton : IntervalDisplay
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
        public RectTransform requiredPanel;
        public Text requiredDay;

        [SerializeField] private List<Sprite> ascendBadges;

        private GameModeFilter filter;
        
        /// <summary>
        /// Starts at Int32.MaxValue, so until InitializeWeaponSlot sets the weapon's day, the
        /// required-day check treats that day as not yet reached.
        /// </summary>
        private int requiredDayValue = Int32.MaxValue;
        public WeaponType WeaponType { get; private set; }

        private void Start()
        {
            upgradeButton.onClick.AddListener(UpgradeAction);
            ascendButton.onClick.AddListener(AscendAction);
        }

        public void InitializeWeaponSlot(
            AutomaticWeaponObject weaponObject)
        {
            WeaponType = weaponObject.weaponType;
            weaponImage.sprite = weaponObject.sprite;
            weaponName.text = weaponObject.weaponName;
            requiredDayValue = weaponObject.requiredDay;

            requiredDay.text = $"Day {weaponObject.requiredDay}";
            
            // Expects a GameModeFilter on the same GameObject.
            filter = GetComponent<GameModeFilter>();

            filter.AutomaticWeapon = WeaponType;
            filter.Refresh();
        }

        public override void Display()
        {
            // In both null cases a warning is logged and the row is left as it was.
            if (PlayerState.GameState.Weapons == null)
            {
                Debug.LogWarning("Null weapons");
                return;
            }

            var weapon = PlayerState.GameState.Weapons[WeaponType];

            if (weapon == null)
            {
                Debug.LogWarning($"Null weapon : " + WeaponType.Readable());
                return;
            }

            CheckAvailableDay();
            RefreshButtons(weapon);
        }

        public override void SlowDisplay()
        {
            base.SlowDisplay();
            
            var weapon = PlayerState.GameState?.Weapons?[WeaponType];

            if (weapon == null)
            {
                Debug.LogWarning($"Null weapon : " + WeaponType.Readable());
                return;
            }

            // Levels beyond the badge list reuse the last badge: ascend level 7 with four badges
            // shows badges[3].
            var maxValueIndex = Mathf.Min(weapon.ascendLevel, ascendBadges.Count - 1);
            ascendLevel.sprite = ascendBadges[maxValueIndex];
        }

        private void UpgradeAction()
        {
            Player.Instance.AutomaticWeaponManager.UpgradeWeapon(WeaponType);
            RefreshButtons(PlayerState.GameState.Weapons[WeaponType]);
            
            // Only upgrades give a light haptic, routed through VibrationsManager; ascending gives
            // none.
            VibrationsManager.HandleVibrations(HapticTypes.LightImpact);
        }

        private void AscendAction()
        {
            Player.Instance.AutomaticWeaponManager.AscendWeapon(WeaponType);
            RefreshButtons(PlayerState.GameState.Weapons[WeaponType]);
        }

        private void RefreshButtons(WeaponData weapon)
        {
            upgradeButton.interactable = weapon.UpgradeCost <= PlayerState.GameState.Money;

            upgradeCost.text = weapon.UpgradeCost.Compact();

            // Shows the PlayerState-adjusted damage divided by the adjusted reload time, with at
            // most one decimal. If these come back as 12 and 0.5 the text is "24"; 5 and 2 give
            // "2.5".
            damage.text =
                (PlayerState.CalculateDamage(weapon.Damage) * (1 / PlayerState.CalculateReloadTime(weapon.ReloadTime)))
                .ToString("#.#");
            level.text = $"{weapon.weaponLevel}";

            // Exactly one of the two buttons is active: below GameConfig.AscendLevel the row
            // offers upgrades, and at or above it, ascending.
            upgradeButton.gameObject.SetActive(weapon.weaponLevel < GameConfig.AscendLevel);
            ascendButton.gameObject.SetActive(weapon.weaponLevel >= GameConfig.AscendLevel);

            // Tests activeInHierarchy, so the ascend cost and its interactable state update only
            // while the whole row is visible.
            if (ascendButton.gameObject.activeInHierarchy)
            {
                var cost = PlayerState.GameState.Weapons[WeaponType].AscendCost;
                var money = PlayerState.GameState.Money;
                ascendButton.interactable = cost <= money;

                ascendCost.text = weapon.AscendCost.Compact();
            }
        }

        private void CheckAvailableDay()
        {
            // The requirement panel shows only for a weapon neither owned nor ascended before its
            // day. Required day 5 on day 3 at level 0 shows it; level 1 on day 3 hides it.
            requiredPanel.gameObject.SetActive(requiredDayValue > PlayerState.GameState.Day &&
                                               PlayerState.GameState.Weapons[WeaponType].weaponLevel <= 0 &&
                                               !(PlayerState.GameState.Weapons[WeaponType].ascendLevel > 0));
        }
    }
}
