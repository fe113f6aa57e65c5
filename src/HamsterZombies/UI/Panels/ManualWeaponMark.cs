/*
 * Turns on a new-manual-weapon mark when the day advances onto a day on which some manual weapon
 * unlocks. The first time this happens, it also stores a PlayerPrefs flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI.Panels
{
    public class ManualWeaponMark : IntervalDisplay
    {
        [SerializeField]
        private Image newManualMark;

        private List<int> unlockDays = new List<int>();
        private int currentDay = 1;

        private void Start()
        {
            // With the empty fallback, Display finds no unlock day when weapon data is missing.
            unlockDays = Player.Instance?.ManualWeaponManager?.ManualWeaponObjects?.Select(m => m.requiredDay).OrderBy(r => r).ToList()
                ?? new List<int>();
        }

        public override void Display()
        {
            base.Display();
            var day = Model.PlayerState.GameState.Day;
            // The day must move forward: going from day 4 to unlock day 5 sets the mark, but later
            // calls on day 5 do not.
            if (day > currentDay && unlockDays.Any(l => l == day))
            {
                newManualMark.gameObject.SetActive(true);
                if (PlayerPrefs.GetInt(Common.Consts.ManualWeaponUnlocked, -100) < 0)
                {
                    PlayerPrefs.SetInt(Common.Consts.ManualWeaponUnlocked, 100);
                }
            }
            currentDay = day;
        }
    }
}
