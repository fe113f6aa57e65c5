/*
 * Shows loading progress, given as 0 to 1, as a rounded percentage, so 0.456 appears as 46%.
 * Switching the canvas on resets the text first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class LoadingCanvas : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI _ProgressNumber;

	public void UpdateProgressText(float progress)
	{
		_ProgressNumber.text = (progress * 100f).ToString("#") + "%";
	}

	public void Switch(bool on)
	{
		if (on)
		{
			UpdateProgressText(0.0f);
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
