/*
 * Dialog that lists the player's damage, attack speed and money bonuses as ActiveBonusPanel rows.
 * ShowBonuses clears the container, adds rows for each collection's activeBonuses and for the
 * items each collection enumerates, then plays Show unless it is refreshing. A row's start button
 * calls Refresh, which runs CloseAction without the Hide animation and rebuilds the rows. Display
 * updates each row's remaining time.
 */
using HamsterZombies.Model;
using HamsterZombies.UI.Panels;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI.Dialog
{
    public class BonusesDialog : IntervalDisplay
    {
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private ActiveBonusPanel bonusObject;
        [SerializeField]
        private Transform bonusesList;
        [SerializeField]
        private Sprite dmgBonusIcon;
        [SerializeField]
        private Sprite moneyBonusIcon;
        [SerializeField]
        private Sprite atkSpeedIcon;

        private Animator animator;
        /// <summary>
        /// Rows made by the latest ShowBonuses call. Display walks this list to update times, and
        /// CloseAction empties it.
        /// </summary>
        private List<ActiveBonusPanel> activeBonusPanels = new List<ActiveBonusPanel>();

        private void Start()
        {
            animator = GetComponent<Animator>();
            closeButton.onClick.AddListener(() => CloseAction());
        }

        /// <summary>
        /// Rows are grouped in a fixed order: active damage, speed and money bonuses first, then
        /// the enumerated damage, speed and money bonuses.
        /// </summary>
        public void ShowBonuses(bool refresh = false)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // this loop and every existing child is removed.
            for (int i = 0; i < bonusesList.childCount; i++)
            {
                Destroy(bonusesList.GetChild(i).gameObject);
            }
            activeBonusPanels.Clear();
            var damageBonuses = Model.PlayerState.DamageBonuses;
            var atkSpeedBonuses = Model.PlayerState.AtkSpeedBonuses;
            var moneyBonuses = Model.PlayerState.MoneyBonuses;

            foreach (var bonus in damageBonuses.activeBonuses)
            {
                ActiveBonusPanel damageBonus = Instantiate(bonusObject, bonusesList);
                damageBonus.ShowBonus(dmgBonusIcon, $"Dmg x{bonus.value}", bonus, this);
                activeBonusPanels.Add(damageBonus);
            }

            foreach (var bonus in atkSpeedBonuses.activeBonuses)
            {
                ActiveBonusPanel speedBonus = Instantiate(bonusObject, bonusesList);
                speedBonus.ShowBonus(atkSpeedIcon, $"Speed x{bonus.value}", bonus, this);
                activeBonusPanels.Add(speedBonus);
            }

            foreach (var bonus in moneyBonuses.activeBonuses)
            {
                ActiveBonusPanel moneyBonus = Instantiate(bonusObject, bonusesList);
                moneyBonus.ShowBonus(moneyBonusIcon, $"Money x{bonus.value}", bonus, this);
                activeBonusPanels.Add(moneyBonus);
            }

            // These loops enumerate the bonus collections themselves, separately from their
            // activeBonuses lists.
            foreach (var bonus in damageBonuses)
            {
                ActiveBonusPanel damageBonus = Instantiate(bonusObject, bonusesList);
                damageBonus.ShowBonus(dmgBonusIcon, $"Dmg x{bonus.value}", bonus, this);
                activeBonusPanels.Add(damageBonus);
            }

            foreach (var bonus in atkSpeedBonuses)
            {
                ActiveBonusPanel speedBonus = Instantiate(bonusObject, bonusesList);
                speedBonus.ShowBonus(atkSpeedIcon, $"Speed x{bonus.value}", bonus, this);
                activeBonusPanels.Add(speedBonus);
            }

            foreach (var bonus in moneyBonuses)
            {
                ActiveBonusPanel moneyBonus = Instantiate(bonusObject, bonusesList);
                moneyBonus.ShowBonus(moneyBonusIcon, $"Money x{bonus.value}", bonus, this);
                activeBonusPanels.Add(moneyBonus);
            }

            if (!refresh)
            {
                animator.Play("Show");
            }
        }

        /// <summary>
        /// After the base IntervalDisplay call, refreshes the remaining-time text of each tracked
        /// row.
        /// </summary>
        public override void Display()
        {
            base.Display();
            for (int i = 0; i < activeBonusPanels.Count; i++)
            {
                activeBonusPanels[i].RefreshTime();
            }
        }

        public void Refresh()
        {
            CloseAction(refresh: true);
            ShowBonuses(true);
        }

        /// <summary>
        /// The Hide animation plays only when refresh is false. In both cases each tracked row is
        /// passed to Destroy and the list is cleared.
        /// </summary>
        private void CloseAction(bool refresh = false)
        {
            if (!refresh)
            {
                animator.Play("Hide");
            }
            foreach (var panel in activeBonusPanels)
            {
                Destroy(panel);
            }
            activeBonusPanels.Clear();
        }
    }
}
