/*
 * Turns on the tutorial hint panels on request. A static Instance, set in Awake, lets other code
 * such as IntroController reach it. Only the bonuses hint is remembered in PlayerPrefs, so it
 * appears at most once until PlayerPrefs are cleared. The other hints show on every call.
 */
using HamsterZombies.Common;
using HamsterZombies.Utils;
using UnityEngine;

namespace HamsterZombies.UI
{
    public class HintsController : MonoBehaviour
    {
        [SerializeField]
        private RectTransform upgradeHint = default;

        [SerializeField]
        private RectTransform automaticWeaposnHint = default;

        [SerializeField]
        private RectTransform bonusesHint = default;
        
        [SerializeField]
        private RectTransform manualWeaponsHint = default;
        
        [SerializeField]
        private RectTransform manualWeaponsUseHint = default;

        public static HintsController Instance;
        
        void Awake()
        {
            Instance = this;
        }
        
        public void ShowUpgradeHint()
        {
            upgradeHint.gameObject.SetActive(true);
        }
        
        public void ShowAutomaticWeaponsHint()
        {
            automaticWeaposnHint.gameObject.SetActive(true);   
        }

        public void ShowManualWeaponHit()
        {
            manualWeaponsHint.gameObject.SetActive(true);
        }
        
        public void ShowManualWeaponUseHit()
        {
            manualWeaponsUseHint.gameObject.SetActive(true);
        }

        public void ShowBonusesHint()
        {
            // The key is set to 1 on first display, so later calls return here. MenuController's
            // PlayerPrefs.DeleteAll in debug builds lets the hint show again.
            if (PlayerPrefs.GetInt(Consts.Hints_BonusesHintShown_Key, 0) == 1) return;
            
            bonusesHint.gameObject.SetActive(true);
            PlayerPrefs.SetInt(Consts.Hints_BonusesHintShown_Key, 1);
        }
        
        /// <summary>
        /// Only hides the panel; the shown flag stays set.
        /// </summary>
        public void HideBonusesHint()
        {
            bonusesHint.gameObject.SetActive(false);
        }
    }
}
