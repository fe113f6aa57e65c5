/*
 * Writes the day number and a boss countdown into two text fields, then plays the Display
 * animation, which needs Start to have fetched the animator first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI.Popups
{
    public class DayIndicator : MonoBehaviour
    {
        public Text dayLabel;
        public Text bossInfo;

        private Animator animator;

        public void Start()
        {
            animator = GetComponent<Animator>();
        }

        public void ShowDay(int day, int daysToBoss)
        {
            dayLabel.text = String.Format("Day {0}", day);
            // A count of zero or below shows the boss-day text instead of a countdown.
            bossInfo.text = daysToBoss > 0 ? String.Format("Days to Boss: {0}", daysToBoss) : "Boss day!";
            animator.Play("Display");
        }

    }
}
