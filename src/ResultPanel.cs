/*
 * Shows the end-of-challenge result. Show activates the panel, sets the title, and offers Try
 * Again only on failure.
 */
using HamsterZombies;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ResultPanel : MonoBehaviour
{
	[SerializeField]
	private Button _GoMenu;
	[SerializeField]
	private Button _TryAgain;
	[SerializeField]
	private TextMeshProUGUI _Title;
	private const string _SuccessTitle = "Challenge Completed!";
	private const string _FailureTitle = "Challenge Failed.";

	public void Show(bool success)
	{
		gameObject.SetActive(true);
		_TryAgain.gameObject.SetActive(!success);
		_Title.text = (success ? _SuccessTitle : _FailureTitle);
	}

	private void OnEnable()
	{
		_GoMenu.onClick.AddListener(GoToMainMenu);
		_TryAgain.onClick.AddListener(TryAgain);
	}

	/// <summary>
	/// Listeners are added on each enable and all removed on disable, so repeated showings never
	/// stack duplicate handlers.
	/// </summary>
	private void OnDisable()
	{
		_TryAgain.gameObject.SetActive(false);
		_GoMenu.onClick.RemoveAllListeners();
		_TryAgain.onClick.RemoveAllListeners();
	}

	private void GoToMainMenu()
	{
		// Time scale is global and outlives a scene change, so it is reset to normal before the
		// menu loads.
		Time.timeScale = 1f;
		Player.Instance.SwitchScene("MenuScene");
	}

	private void TryAgain()
	{
		Player.Instance.RestartChallenge();
	}
}
