/*
 * Fills the bar from Player.Instance.LevelProgress on each Display call, or sets it to 0 when no
 * Player instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class LevelProgressBar : IntervalDisplay
    {
        [SerializeField]
        private Image _FillBar;

        public override void Display()
        {
            base.Display();
            
            _FillBar.fillAmount = Player.Instance?.LevelProgress ?? 0f;
        }
    }
}
