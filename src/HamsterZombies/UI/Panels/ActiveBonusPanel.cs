/*
 * One row of the bonuses dialog for a single BonusModel. ShowBonus stores the bonus and the parent
 * dialog and sets the row's look. Pressing start marks the bonus started, updates the row, asks
 * the player to refresh bonuses and makes the dialog rebuild all rows.
 */
using HamsterZombies.Model;
using HamsterZombies.UI.Dialog;
using HamsterZombies.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI.Panels
{
    public class ActiveBonusPanel : MonoBehaviour
    {
        [SerializeField]
        private Image bonusImage;
        [SerializeField]
        private Text bonusDesc;
        [SerializeField]
        private Text remainingTime;
        [SerializeField]
        private Button startButton;

        private BonusModel currentBonus;
        private BonusesDialog parentDialog;

        private void Start()
        {
            startButton.onClick.AddListener(StartAction);
        }

        public void ShowBonus(Sprite image, string description, BonusModel bonusModel, BonusesDialog parent)
        {
            currentBonus = bonusModel;
            bonusImage.sprite = image;
            bonusDesc.text = description;
            parentDialog = parent;
            RefreshPanel();
        }

        public void RefreshTime()
        {
            // Skips the update when the remainingTime reference is missing or destroyed.
            if (remainingTime != null)
            {
                remainingTime.text = TimeUtils.GetTimeText(currentBonus.remainingTime);
            }
        }

        private void StartAction()
        {
            currentBonus.started = true;
            RefreshPanel();
            parentDialog.Refresh();
        }

        /// <summary>
        /// A started bonus shows its remaining time, and an unstarted one shows the start button
        /// instead.
        /// </summary>
        private void RefreshPanel()
        {
            remainingTime.gameObject.SetActive(currentBonus.started);
            startButton.gameObject.SetActive(!currentBonus.started);
            Player.Instance?.RefreshBonuses();
        }
    }
}
