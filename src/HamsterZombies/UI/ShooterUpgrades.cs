/*
 * Shows one shooter slot as either an upgrade view or a buy view, chosen by available when MyStart
 * runs, so shooterNumber, shooterLevel and available must be set first. Purchases take money from
 * PlayerState and ask the ShooterController on the main camera to rebuild its list.
 */
using System;
using System.Collections;
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
	public class ShooterUpgrades : MonoBehaviour
	{
		private Player player;
		private ShooterController controller;

		public Button upgradeButton;
		public Button buyButton;

		public GameObject unactiveView;
		public GameObject activeView;
		public Text levelText;
		public Text priceText;
		public Text buyPriceText;

		[HideInInspector]
		public int shooterNumber;

		[HideInInspector]
		public int shooterLevel;

		[HideInInspector]
		public bool available;

		ulong upgradePrice;
		ulong buyPrice;

		public void MyStart()
		{
			player = Player.Instance;
			controller = Camera.main.GetComponent<ShooterController>();

			if (available)
			{
				activeView.SetActive(true);
				unactiveView.SetActive(false);
				upgradePrice = CalculateUpgradePrice();
				upgradeButton.onClick.AddListener(UpgradeShooter);
				StartCoroutine(CheckIfAffordable());
				priceText.text = upgradePrice + "";
				levelText.text = "LVL: " + shooterLevel;

			}
			else
			{
				unactiveView.SetActive(true);
				activeView.SetActive(false);
				buyPrice = CalculateBuyPrice();
				buyButton.onClick.AddListener(BuyShooter);
				buyPriceText.text = "BUY FOR: " + buyPrice;

			}
		}

		IEnumerator CheckIfAffordable()
		{
			// Polls every half second for as long as the coroutine runs with this object, so the
			// upgrade button greys out or returns as money changes.
			while (true)
			{
				upgradeButton.interactable = PlayerState.GameState.Money >= upgradePrice;

				yield return new WaitForSeconds(0.5f);
			}
		}

		ulong CalculateUpgradePrice()
		{
			// Example: shooter 1 at level 3 costs (10 + 6) × 2 = 32.
			return (ulong)((10 + shooterLevel * 2) * (shooterNumber + 1));
		}

		ulong CalculateBuyPrice()
		{
			// Example: shooter 2 costs 100 + 800 + 4 × 50 = 1100.
			return (ulong)(100 + shooterNumber * 400 + (float)(Math.Pow(shooterNumber, 2) * 50));
		}

		void UpgradeShooter()
		{
			// Money is checked again on click because the interactable state can be up to half a
			// second old.
			if(PlayerState.GameState.Money >= upgradePrice)
			{
				PlayerState.GameState.Money -= upgradePrice;
				shooterLevel++;
				controller.DisplayShooterList();
			}
		}

		void BuyShooter()
		{
			if (PlayerState.GameState.Money >= buyPrice)
			{
				PlayerState.GameState.Money -= buyPrice;
				available = true;
				controller.DisplayShooterList();
			}
		}

	}
}
