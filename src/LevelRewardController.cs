/*
 * Keeps a pending money reward in GameState.LevelReward. Level completions and plain day
 * completions add to it. A day that has a boss from GetBoss instead opens the boss panel with its
 * own rewards. DisplayRewardDialog shows the pending sum, and claiming it adds it to Money once,
 * or twice through GetDoubledReward, and then zeroes it. Display shows the claim button only while
 * something is pending and neither reward panel is open.
 */
using HamsterZombies;
using HamsterZombies.Model;
using HamsterZombies.Scriptables;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class LevelRewardController : IntervalDisplay
{
	public RewardDialog levelPanel;
	public BossDefetedScript bossPanel;
	public Button getRewardButton;
	public Button regularRewardButton;
	public Button doubleRewardButton;

	private void Start()
	{
		regularRewardButton.onClick.AddListener(GetRegularReward);
		doubleRewardButton.onClick.AddListener(GetDoubledReward);
	}

	public override void Display()
	{
		base.Display();
		// With ads off the reward doubles without an ad, so no ad need be ready.
		doubleRewardButton.interactable = !PlayerState.ShowAds || Advertisement.IsReady("rewardedVideo");
		bool rewardPanelOpen = levelPanel.gameObject.activeInHierarchy || bossPanel.gameObject.activeInHierarchy;
		getRewardButton.gameObject.SetActive(PlayerState.GameState.LevelReward > 0ul && !rewardPanelOpen);
	}

	public void AddToDayReward(int day)
	{
		ZombieObject boss = Player.Instance.GetBoss(day);
		if (boss != null)
		{
			int bossCrystalReward = CalculateBossCrystalReward(day);
			ulong bossMoneyReward = boss.Reward;
			bossPanel.gameObject.SetActive(true);
			bossPanel.DisplayDialog(bossCrystalReward, bossMoneyReward, day);
		}
		else
		{
			ulong dayReward = CalculateDayReward(day);
			// Non-boss days accumulate rather than pay, so several days can pile up before a
			// single claim.
			PlayerState.GameState.LevelReward += dayReward;
		}
	}

	public void AddToLevelReward(int level)
	{
		ulong levelReward = CalculateLevelReward(level);
		PlayerState.GameState.LevelReward += levelReward;
	}

	public void DisplayRewardDialog()
	{
		levelPanel.gameObject.SetActive(true);
		levelPanel.DisplayDialog(PlayerState.GameState.LevelReward);
		getRewardButton.gameObject.SetActive(false);
	}

	public void GetRegularReward()
	{
		PlayerState.GameState.Money += PlayerState.GameState.LevelReward;
		PlayerState.GameState.LevelReward = 0uL;
		levelPanel.gameObject.SetActive(false);
	}

	public void GetDoubledReward()
	{
		if (PlayerState.ShowAds)
		{
			ShowOptions showOptions = new ShowOptions();
			showOptions.resultCallback = HandleShowResult;
			Advertisement.Show("rewardedVideo", showOptions);
		}
		else
		{
			PlayerState.GameState.Money += PlayerState.GameState.LevelReward * 2;
			PlayerState.GameState.LevelReward = 0uL;
			levelPanel.gameObject.SetActive(false);
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			PlayerState.GameState.Money += PlayerState.GameState.LevelReward * 2;
			PlayerState.GameState.LevelReward = 0uL;
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
		// A skipped or failed ad closes the panel but leaves LevelReward pending, so the next
		// Display shows the claim button again.
		levelPanel.gameObject.SetActive(false);
	}

	public ulong CalculateLevelReward(int level)
	{
		// The product is truncated and then 10 is added: MoneyPerSecond 2.5 gives 112 + 10 = 122.
		return (ulong)(PlayerState.GameState.MoneyPerSecond * 45f) + 10;
	}

	public ulong CalculateDayReward(int day)
	{
		// Ninety seconds of income, truncated: MoneyPerSecond 2.5 gives 225.
		return (ulong)(PlayerState.GameState.MoneyPerSecond * 90f);
	}

	public int CalculateBossCrystalReward(int bossDay)
	{
		// Integer division rounds odd days down: day 7 gives 6 crystals, and day 8 gives 8.
		return 2 * (bossDay / 2);
	}

	public ulong CalculateBossMoneyReward(int bossDay)
	{
		// Two hundred seconds of income, truncated.
		return (ulong)(PlayerState.GameState.MoneyPerSecond * 200f);
	}
}
