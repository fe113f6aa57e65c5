/*
 * Switches the achievements view between the zombie list and a detail panel for one zombie. On
 * Start it registers itself with BeatenZombiesPanel, which forwards selections here.
 * ShowZombieInfo fills the detail panel and hides the list, and CloseZombieInfoDialog reverses
 * that and clears every row's glow.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI.Panels
{
    public class AchievmentsPanel : MonoBehaviour
    {
        [SerializeField]
        private BeatenZombiesPanel beatenZombiesPanel;

        [SerializeField]
        private RectTransform achievmentsList;

        [SerializeField]
        private RectTransform zombieInfoPanel;
        [SerializeField]
        private Image zombieImage;
        [SerializeField]
        private Text zombieName;
        [SerializeField]
        private Text zombieDescription;
        [SerializeField]
        private Button closeButton;

        private Animator animator;

        private void Start()
        {
            animator = GetComponent<Animator>();
            // This must be set before any row is clicked, because
            // BeatenZombiesPanel.ShowZombieInfo calls through this property.
            beatenZombiesPanel.AchievmentsPanel = this;
            closeButton.onClick.AddListener(CloseZombieInfoDialog);
        }

        public void ShowZombieInfo(Scriptables.ZombieObject zombie)
        {
            zombieImage.sprite = zombie.bigImage;
            zombieName.text = zombie.ZombieName;
            zombieDescription.text = zombie.Description;

            zombieInfoPanel.gameObject.SetActive(true);
            achievmentsList.gameObject.SetActive(false);
        }

        public void CloseZombieInfoDialog()
        {
            zombieInfoPanel.gameObject.SetActive(false);
            achievmentsList.gameObject.SetActive(true);
            beatenZombiesPanel.DeselectAllZombies();
        }
    }
}
