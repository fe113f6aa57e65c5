/*
 * Hides or disables a UI element in custom game modes according to a weapon's lock state. Start
 * does nothing in the default game. Otherwise CheckAutomaticData and then CheckManualData may
 * overwrite deactivateButton from the current mode's data, and the manual check wins when both
 * weapons are set. For an object with a Button, a true flag hides it and a false flag makes it
 * non-interactable. An object without a Button that was matched to a weapon is shown only when the
 * flag is true.
 */
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class GameModeFilter : MonoBehaviour
    {
        /// <summary>
        /// Set in the inspector, but replaced by the weapon checks whenever a weapon is assigned.
        /// With no weapon assigned, the inspector value decides.
        /// </summary>
        public bool deactivateButton;
        public WeaponType AutomaticWeapon;
        public ManualWeaponType ManualWeapon;
        
        /// <summary>
        /// Becomes true once either weapon check runs and is never reset. It marks the object as a
        /// weapon card.
        /// </summary>
        private bool weaponCard = false;
        
        void Start()
        {
            if (!PlayerState.GameState.DefaultGame)
            {
                var state = PlayerState.GameState as CustomGameState;
                var button = GetComponent<Button>();
                
                CheckAutomaticData(state);
                CheckManualData(state);
                
                if (button != null)
                {
                    if (deactivateButton)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        button.interactable = false;
                    }
                }
                else
                {
                    if (weaponCard)
                    {
                        gameObject.SetActive(deactivateButton);
                    }
                }
            }
        }

        private void CheckManualData(CustomGameState state)
        {
            if (ManualWeapon == ManualWeaponType.None)
                return;
            
            // True when the manual weapon is reachable: not upgrade-locked, already levelled,
            // owned at least once, or not buy-locked. Only a weapon that is locked both ways, with
            // no levels and no count, gives false.
            deactivateButton =
                !state.CurrentGameMode.ManualWeapons.UpgradeLock[ManualWeapon] ||
                state.CurrentGameMode.ManualWeapons.WeaponLevels[ManualWeapon] > 0 ||
                state.CurrentGameMode.ManualWeapons.WeaponCounts[ManualWeapon] > 0 ||
                !state.CurrentGameMode.ManualWeapons.BuyLocks[ManualWeapon];
            
            weaponCard = true;
        }

        private void CheckAutomaticData(CustomGameState state)
        {
            if (AutomaticWeapon == WeaponType.None)
                return;

            // An automatic weapon stays available unless it is upgrade-locked and has level 0.
            deactivateButton = !state.CurrentGameMode.AutomaticWeapons.UpgradeLock[AutomaticWeapon] ||
                                           state.CurrentGameMode.AutomaticWeapons.WeaponLevels[AutomaticWeapon] > 0;
            
            weaponCard = true;
        }

        /// <summary>
        /// Re-runs the whole Start logic after the weapon fields change, as
        /// ManualWeaponUpgradeButton does when it initialises a slot.
        /// </summary>
        public void Refresh()
        {
            Start();
        }
    }
}
