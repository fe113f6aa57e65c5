/*
 * Refreshes the top info panel on each Display call. It shows day, level over day, money, jewels,
 * income per second and, in challenges, a countdown. Every value is read from PlayerState each
 * time, so the panel holds no state of its own.
 */
using System.Linq;
using HamsterZombies.Model;
using HamsterZombies.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class InfoPanelController : IntervalDisplay
    {
        public Text dayLabel;
        
        public Text levelLabel;
        
        public TextMeshProUGUI moneyLabel;
        
        public TextMeshProUGUI jewelLabel;
        
        public TextMeshProUGUI incomeLabel;
        
        public TextMeshProUGUI timeLeft;

        public BossTimer bossTimer;

        public override void Display()
        {
            dayLabel.text = $"{PlayerState.GameState.Day}";
            levelLabel.text = $"{PlayerState.GameState.Level}/{PlayerState.GameState.Day}";
            
            moneyLabel.text = PlayerState.GameState.Money.ToString() ?? "";
            jewelLabel.text = PlayerState.Jewels.ToString() ?? "";

            // Income shows only once some non-manual weapon has a level above 0. A rate of 12.5
            // reads "+12.5/s".
            incomeLabel.gameObject.SetActive(PlayerState.GameState.Weapons.Array.Any(w => w.weaponType != WeaponType.Manual && w.weaponLevel > 0));
            incomeLabel.text = "+" + PlayerState.GameState.MoneyPerSecond.ToString("0.#") + "<size=70%>/s";
            
            DisplayChallengeTimer();
        }

        /// <summary>
        /// Only a CustomGameState has timers, and prep time takes priority over the time limit.
        /// Because &amp;&amp; binds tighter than ||, the label is shown when PrepTime &gt; 0, or
        /// when the game is time-limited with TimeLimit &gt; 0. Otherwise the label is hidden and
        /// keeps its old text.
        /// </summary>
        private void DisplayChallengeTimer()
        {
            var state = PlayerState.GameState as CustomGameState;
            if (state != null && state.PrepTime > 0f)
            {
                timeLeft.text = "Prepare: " + TimeUtils.GetTimeText(state.PrepTime);
            }
            else if (state != null && state.TimeLimited)
            {
                timeLeft.text = TimeUtils.GetTimeText(state.TimeLimit);
            }
            
            timeLeft.gameObject.SetActive(state != null && (state.PrepTime > 0f || state.TimeLimited && state.TimeLimit > 0f));
        }
    }
}
