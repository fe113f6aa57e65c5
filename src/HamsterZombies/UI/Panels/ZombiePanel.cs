/*
 * One tile of the zombie achievements grid for AssignedZombie. BeatenZombiesPanel sets its zombie
 * and parent and calls RefreshPanel. Clicking a discovered tile opens the zombie's details through
 * the parent, clears all glows and lights this tile.
 */
using HamsterZombies.Scriptables;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI.Panels
{
    public class ZombiePanel : MonoBehaviour
    {
        [SerializeField]
        private Image zombieImage;
        [SerializeField]
        private Button showZombieInfo;
        [SerializeField]
        private TextMeshProUGUI dayRequirement;
        public Image glow;

        public ZombieObject AssignedZombie { get; set; }
        public BeatenZombiesPanel BeatenZombiesPanel { get; set; }
        private bool discovered;

        private void Start()
        {
            showZombieInfo.onClick.AddListener(ShowZombieAction);
        }

        /// <summary>
        /// An undiscovered tile shows the locked icon and a "Day N" label from startingDay.
        /// Visibility depends only on closeToDiscaver, which defaults to false and so hides the
        /// tile.
        /// </summary>
        public void RefreshPanel(bool discovered, bool closeToDiscaver = false)
        {
            this.discovered = discovered;
            this.zombieImage.sprite = discovered ? AssignedZombie.unlockedIcon : AssignedZombie.lockedIcon;
            this.dayRequirement.enabled = !discovered;
            if (!discovered)
            {
                dayRequirement.text = "Day " + AssignedZombie.startingDay;
            }

            gameObject.SetActive(closeToDiscaver);
        }

        private void ShowZombieAction()
        {
            // Undiscovered tiles ignore clicks. The glow is lit after DeselectAllZombies so that
            // this tile keeps it.
            if (discovered)
            {
                BeatenZombiesPanel.ShowZombieInfo(AssignedZombie);
                BeatenZombiesPanel.DeselectAllZombies();
                glow.gameObject.SetActive(true);
            }
        }
    }
}
