/*
 * Shows small indicators for the player's bonuses and opens the bonuses dialog. Display shows the
 * damage, money and speed icons while that collection's TotalBonus is above 1. SlowDisplay shows a
 * new-bonus mark and a hint while any bonus is unstarted, and the open button hides the hint and
 * shows the dialog.
 */
using HamsterZombies.UI.Dialog;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace HamsterZombies.UI.Panels
{
    public class BonusIndicators : IntervalDisplay
    {
        [SerializeField]
        private Button openBonusesButton;
        [SerializeField]
        private BonusesDialog bonusesDialog;

        [SerializeField]
        private Image damageBonusIndicator;

        [SerializeField]
        private Image moneyBonusIndicator;

        [SerializeField]
        private Image speedBonusIndicator;

        [SerializeField]
        private Image newBonusMark;

        private void Start()
        {
            openBonusesButton.onClick.AddListener(OpenBonusesAction);
        }

        public override void Display()
        {
            base.Display();
            // A TotalBonus of exactly 1 hides the icon, and any value above 1 shows it.
            this.damageBonusIndicator.gameObject.SetActive(Model.PlayerState.DamageBonuses.TotalBonus > 1);
            this.moneyBonusIndicator.gameObject.SetActive(Model.PlayerState.MoneyBonuses.TotalBonus > 1);
            this.speedBonusIndicator.gameObject.SetActive(Model.PlayerState.AtkSpeedBonuses.TotalBonus > 1);
        }

        public override void SlowDisplay()
        {
            base.SlowDisplay();

            newBonusMark.gameObject.SetActive(
                Model.PlayerState.DamageBonuses.Any(b => !b.started)
                || Model.PlayerState.AtkSpeedBonuses.Any(b => !b.started)
                || Model.PlayerState.MoneyBonuses.Any(b => !b.started));

            // activeInHierarchy is false when a parent is inactive, so the hint is requested only
            // while the mark is actually visible.
            if (newBonusMark.gameObject.activeInHierarchy)
            {
                HintsController.Instance.ShowBonusesHint();
            }
        }

        private void OpenBonusesAction()
        {
            HintsController.Instance.HideBonusesHint();
            bonusesDialog.ShowBonuses();
        }
    }
}
