/*
 * Plays the rewind overlay's animations: DisplayRewind starts the "Display" state, and the close
 * button starts "DisplayExit".
 */
using HamsterZombies.UI.AnimBehaviours;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class RewindController : MonoBehaviour
    {
        [SerializeField] private Button closeButton;

        private Animator animator;
        private RewindAnimBehaviour rewindAnimBehaviour;

        void Start()
        {
            // The animator is fetched in Start, so DisplayRewind called before Start finds none.
            animator = GetComponent<Animator>();
            closeButton.onClick.AddListener(CloseAnimation);
        }

        public void DisplayRewind()
        {
            animator.Play("Display");
        }

        private void CloseAnimation()
        {
            animator.Play("DisplayExit");
        }
    }
}
