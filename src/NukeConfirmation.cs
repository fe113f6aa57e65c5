/*
 * A modal confirmation dialog. Show pauses time by setting timeScale to 0. For a non-boss level it
 * adds the optional callback to the confirm button and shows cancel. For a boss level it only
 * shows a notice and hides cancel. Either button closes the dialog through Hide, which restores
 * timeScale to 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NukeConfirmation : MonoBehaviour
{
	[SerializeField]
	private Button _ConfirmationBtn;

	[SerializeField]
	private Button _CancleBtn;

	[SerializeField]
	private Text _InfoText;

	[SerializeField]
	private GameObject _DialogPanel;

	private readonly string ConfirmationMsg = "You are about to nuke level, are you sure?";
	private readonly string BossLevelMsg = "You can't nuke boss level.";

	private void Awake()
	{
		// The cancel listener is added once here and never removed. The confirm button's listeners
		// are added again on each Show.
		_CancleBtn.onClick.AddListener(Hide);
		_DialogPanel.SetActive(false);
	}

	public void Show(bool bossLevel, Action confirmCallback = null)
	{
        if (bossLevel == false)
        {
            if (confirmCallback != null)
                _ConfirmationBtn.onClick.AddListener(confirmCallback.Invoke);
            _InfoText.text = ConfirmationMsg;
            _CancleBtn.gameObject.SetActive(true);
        }
        else
        {
            _InfoText.text = BossLevelMsg;
            _CancleBtn.gameObject.SetActive(false);
        }

        // On a boss level, confirming only closes the dialog.
        _ConfirmationBtn.onClick.AddListener(Hide);
        _DialogPanel.SetActive(true);
        Time.timeScale = 0;
    }

    private void Hide()
    {
        // Clearing every confirm listener drops both the callback and Hide, so repeated Show calls
        // do not stack handlers.
        _ConfirmationBtn.onClick.RemoveAllListeners();
        _DialogPanel.SetActive(false);
        Time.timeScale = 1;
    }
}
