/*
 * Runs the boss-defeat reward panel. DisplayDialog stores the crystal and money rewards and fills
 * the labels and the boss image. One of two buttons then pays out and hides the panel. The double
 * option pays twice the crystals but the same money, and when ads are on it pays only after a
 * rewarded video finishes.
 */
using HamsterZombies;
using HamsterZombies.Model;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class BossDefetedScript : IntervalDisplay
{
	public TextMeshProUGUI regularCrystalRewardText;
	public TextMeshProUGUI doubleCrystalRewardText;
	public TextMeshProUGUI moneyRewardText;
	public Image bossImage;
	public Button regularRewardButton;
	public Button doubleRewardButton;
	private int currentCrystalReward;
	private ulong currentMoneyReward;

	private void Start()
	{
		regularRewardButton.onClick.AddListener(GetRegularReward);
		doubleRewardButton.onClick.AddListener(GetDoubleReward);
	}

	private void OnDisable()
	{
		GetRegularReward();
		Debug.Log("d");
	}

	public override void Display()
	{
		base.Display();
		// The double button works only while a rewarded video is ready to show.
		doubleRewardButton.interactable = Advertisement.IsReady("rewardedVideo");
	}

	public void DisplayDialog(int crystalReward, ulong moneyReward, int day)
	{
		currentCrystalReward = crystalReward;
		currentMoneyReward = moneyReward;
		// The crystal labels use icon 1 of the textIcons sprite asset, and the money label uses
		// icon 0.
		regularCrystalRewardText.text = crystalReward.ToString() + "<size=80%><sprite=\"textIcons\" index=1>";
		doubleCrystalRewardText.text = (crystalReward * 2).ToString() + "<size=80%><sprite=\"textIcons\" index=1>";
		moneyRewardText.text = currentMoneyReward.ToString() + "<size=80%><sprite=\"textIcons\" index=0>";
		bossImage.sprite = Player.Instance.GetBoss(day).bigImage;
	}

	public void GetRegularReward()
	{
		// Paying only while the panel is active means that a call made after the panel has been
		// hidden adds nothing.
		if (gameObject.activeInHierarchy)
		{
			PlayerState.Jewels += currentCrystalReward;
			PlayerState.GameState.Money += currentMoneyReward;
			gameObject.SetActive(false);
		}
	}

	public void GetDoubleReward()
	{
		if (PlayerState.ShowAds)
		{
			ShowOptions showOptions = new ShowOptions();
			showOptions.resultCallback = HandleShowResult;
			Advertisement.Show("rewardedVideo", showOptions);
		}
		else
		{
			PlayerState.Jewels += currentCrystalReward * 2;
			PlayerState.GameState.Money += currentMoneyReward;
			gameObject.SetActive(false);
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			PlayerState.Jewels += currentCrystalReward * 2;
			PlayerState.GameState.Money += currentMoneyReward;
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
		// A skipped or failed ad also closes the panel, with nothing paid.
		gameObject.SetActive(false);
	}
}
