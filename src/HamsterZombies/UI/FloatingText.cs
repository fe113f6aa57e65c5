/*
 * Shows one floating label by setting its text and firing the "show" trigger on its Animator. Both
 * references come from the inspector.
 */
using TMPro;
using UnityEngine;

namespace HamsterZombies.UI
{
    public class FloatingText : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI textLabel;

        [SerializeField]
        private Animator animator;

        public void DisplayText(string text)
        {
            textLabel.text = text;
            animator.SetTrigger("show");
        }
    }
}
