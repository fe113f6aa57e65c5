/*
 * Sets one text field to a level heading and plays the Display animation; DisplayLevel needs Start
 * to have fetched the animator first.
 */
using System;
using UnityEngine;
using TMPro;

namespace HamsterZombies.UI.Popups
{
    public class LevelTextIndicator : MonoBehaviour
    {

        [SerializeField]
        private TextMeshProUGUI levelText;

        private Animator animator;

        private void Start()
        {
            animator = GetComponent<Animator>();
        }

        public void DisplayLevel(int day, int level, bool boss)
        {
            // The boss flag counts only when level equals day, so day 5, level 3 shows Level 3
            // either way.
            if (boss && day == level)
            {
                levelText.text = "Boss incoming!";
            }
            else
            {
                levelText.text = (day == level ? "Final level!" : String.Format("Level {0}", level));
            }

            animator.Play("Display");
        }
    }
}
