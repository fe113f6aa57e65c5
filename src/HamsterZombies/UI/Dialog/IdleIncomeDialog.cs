/*
 * Dialog that reports money earned and levels passed while idle. ShowIdleIncome fills both texts
 * and plays Show, and the close button plays Hide.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI.Dialog
{
    public class IdleIncomeDialog : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI incomeValue;
        [SerializeField]
        private TextMeshProUGUI progressedValue;
        [SerializeField]
        private Button closeButton;

        private Animator animator = null;

        private void Start()
        {
            animator = GetComponent<Animator>();
            closeButton.onClick.AddListener(CloseAction);
        }

        public void ShowIdleIncome(ulong idleMoney, int beatenLevels)
        {
            // The rich-text tags place a shrunken coin sprite from the textIcons sprite asset
            // after the amount.
            incomeValue.text = $"{idleMoney}<size=80%><sprite=\"textIcons\" name=\"coin\">";
            progressedValue.text = $"Passed <b>{beatenLevels}</b> levels";
            // The null-conditional call skips the animation if Start has not yet assigned the
            // animator.
            animator?.Play("Show");
        }

        private void CloseAction()
        {
            animator?.Play("Hide");
        }
    }
}
