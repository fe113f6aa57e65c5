/*
 * Runs the shop's tab bar. Two tabs swap between the weapons and usables scroll views, and three
 * tabs toggle overlay panels on top of them. Every tab click first runs DisableAllPanels, which
 * removes every tab's highlight and hides the overlays, and then highlights the clicked tab with
 * OnSelect. Achievement grants and CatUnlocked raise a mark on the achievements tab, and clicking
 * that tab clears it.
 */
using System.Collections.Generic;
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.UI;
using GameGrind;

namespace HamsterZombies.UI
{
    public class PanelPicker : MonoBehaviour
    {
        /// <summary>
        /// The two scroll views only swap with each other and are not in allPanels, so opening or
        /// closing an overlay never changes which scroll is shown underneath.
        /// </summary>
        public GameObject weaponsScroll;
        public GameObject usablesScroll;
        public GameObject premiumPanel;
        public GameObject achievmentsPanel;
        public GameObject timeTravelPanel;
        
        public Button automaticWeaponsButton;
        public Button usablesWeapnsButton;
        public Button premiumButton;
        public Button achievmentsButton;
        public Button timeTravelButton;

        public Image newAchievmentMark;

        /// <summary>
        /// Both lists are built at the end of Start, and DisableAllPanels walks them.
        /// </summary>
        private List<GameObject> allPanels;
        private List<Button> allButtons; 
        // Start is called before the first frame update
        void Start()
        {
            automaticWeaponsButton.onClick.AddListener(() => ShowAutomaticWeapons());
            usablesWeapnsButton.onClick.AddListener(() => ShowUsablesWeapons());
            premiumButton.onClick.AddListener(() => TogglePanel(premiumPanel, premiumButton));
            achievmentsButton.onClick.AddListener(() =>
            {
                TogglePanel(achievmentsPanel, achievmentsButton);
                newAchievmentMark.gameObject.SetActive(false);
            });
            
            timeTravelButton.onClick.AddListener(() => TogglePanel(timeTravelPanel, timeTravelButton));

            allPanels = new List<GameObject>() {premiumPanel, achievmentsPanel, timeTravelPanel};
            allButtons = new List<Button>()
                {automaticWeaponsButton, usablesWeapnsButton, premiumButton, achievmentsButton, timeTravelButton};

            // OnSelect(null) sets the button's selected look without raising onClick, so the
            // weapons tab is highlighted at start while scroll visibility stays as set in the
            // scene.
            automaticWeaponsButton.OnSelect(null);

            //The player cannot click on weapons buy cat item
            if (!PlayerState.GameState.DefaultGame)
            {
                CustomGameState state = PlayerState.GameState as CustomGameState;
                var anyAutomaticWeaponAvailable = false;
                 // True when any weapon is available as GameModeFilter counts it: not upgrade-locked,
                 // or given above level 0. The loop starts after None; the cast assumes enum values
                 // run 0..Length-1.
                 for (int i = 1; i < System.Enum.GetValues(typeof(WeaponType)).Length; i++)
                 {
                     // Example: if every weapon type after None is upgrade-locked at level 0, the
                     // flag stays false. One unlocked type, or one type given at level 2, makes it
                     // true.
                     anyAutomaticWeaponAvailable |= !state.CurrentGameMode.AutomaticWeapons.UpgradeLock[(WeaponType)i] ||
                                           state.CurrentGameMode.AutomaticWeapons.WeaponLevels[(WeaponType)i] > 0;
                 }

                 // With no weapon to buy, the weapons tab can't be clicked and the usables scroll
                 // is shown instead.
                 if (!anyAutomaticWeaponAvailable)
                 {
                     automaticWeaponsButton.interactable = false;
                     ShowUsablesWeapons();
                 }
            }

        }

        private void OnEnable()
        {
            // The handler is subscribed only while the picker is enabled, so grants made while it
            // is disabled don't raise the mark.
            AchievementEvents.OnAchievementGrant += AchievementEvents_OnAchievementGrant;
        }

        private void OnDisable()
        {
            AchievementEvents.OnAchievementGrant -= AchievementEvents_OnAchievementGrant;
        }

        private void DisableAllPanels(GameObject except = null)
        {
            allButtons.ForEach(b => b.OnDeselect(null));
            
            allPanels.ForEach(p =>
            {
                if (p != except)
                {
                    p.SetActive(false);
                }
            });
        }

        private void ShowAutomaticWeapons()
        {
            DisableAllPanels();

            automaticWeaponsButton.OnSelect(null);
            weaponsScroll.gameObject.SetActive(true);
            usablesScroll.gameObject.SetActive(false);
        }
        private void ShowUsablesWeapons()
        {
            DisableAllPanels();
            
            usablesWeapnsButton.OnSelect(null);
            weaponsScroll.gameObject.SetActive(false);
            usablesScroll.gameObject.SetActive(true);
        }

        private void TogglePanel(GameObject panel, Button button)
        {
            // The target panel is passed as the exception so its current state survives to be
            // flipped below. Clicking an open overlay's tab closes it; clicking a closed one opens
            // it and hides the other two.
            DisableAllPanels(panel);
            
            button.OnSelect(null);
            
            panel.SetActive(!panel.activeInHierarchy);
        }
        
        private void AchievementEvents_OnAchievementGrant(Achievement achievement)
        {
            newAchievmentMark.gameObject.SetActive(true);
        }
        
        public void CatUnlocked()
        {
            newAchievmentMark.gameObject.SetActive(true);
        }
        
    }
}
