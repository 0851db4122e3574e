// Lives, mana and the daily bonus over time (TimeManager), the stores as UIController opens them, and crystals
// bought with real money through the billing stand-in and the receipt check (ReceiptServer, reached through GAME_HOSTS).
using System;
using System.Net;
using System.Net.Sockets;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EconomyTests : EngineTest, IDisposable
{
	readonly int port;
	readonly string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
	ReceiptServer server;

	public EconomyTests()
	{
		port = FreePort();
		Environment.SetEnvironmentVariable("GAME_HOSTS", "magic.example=127.0.0.1:" + port + (hosts == null ? "" : "," + hosts));
	}

	public new void Dispose()
	{
		IAP.billingPaid = false;
		if (server != null) server.Dispose();
		Environment.SetEnvironmentVariable("GAME_HOSTS", hosts);
		base.Dispose();
	}

	// Moves a time TimeManager keeps back by some minutes, as if they had passed.
	static void Earlier(string key, double minutes)
	{
		DateTime time = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(key)));
		PlayerPrefs.SetString(key, time.AddMinutes(-minutes).ToBinary().ToString());
	}

	static TimeSpan Shown(string mmss)
	{
		string[] parts = mmss.Split(':');
		return new TimeSpan(0, int.Parse(parts[0]), int.Parse(parts[1]));
	}

	[Fact]
	public void LivesAndManaAreSpentAndComeBackOverTimeAcrossRestarts()
	{
		Boot();
		var location = UI.locationPanel.GetComponent<UILocationPanelController>();
		Assert.Equal("5", location.liveText.text);
		Assert.Equal("99", location.manaText.text);

		PlayerInfoIO.lives -= 2;
		PlayerInfoIO.mana -= 30;
		Player.Run(1);
		Assert.Equal("3", location.liveText.text);
		Assert.Equal("69", location.manaText.text);

		Earlier("livesZeroTime", 12);
		Earlier("manaZeroTime", 6);
		Restart();
		location = UI.locationPanel.GetComponent<UILocationPanelController>();
		Assert.Equal("4", location.liveText.text);
		Assert.Equal("71", location.manaText.text);

		Earlier("livesZeroTime", 60);
		Earlier("manaZeroTime", 600);
		Player.Run(1);
		Assert.Equal("5", location.liveText.text);
		Assert.Equal("99", location.manaText.text);
	}

	[Fact]
	public void TheNoLivesPanelCountsDownToTheNextLife()
	{
		Boot();
		PlayerInfoIO.lives = 0;
		Earlier("livesZeroTime", 5);
		UI.ShowPopUp(UIPopupTypes.NoLive);
		Player.Run(1);

		TimeSpan left = Shown(Text(UI.noLivePanel, "Timer"));
		Assert.InRange(left.TotalSeconds, 7 * 60 - 3, 7 * 60);
		Assert.Equal(0, PlayerInfoIO.lives);
	}

	[Fact]
	public void TheDailyBonusCountsDownThenGivesTenCrystalsOnce()
	{
		Boot();
		PlayerInfoIO.coins = 100;
		UI.ShowPopUp(UIPopupTypes.DailyBonus);
		Player.Run(1);
		var panel = UI.dailyBonusPanel.GetComponent<UIDailyBonusPanelController>();
		Assert.False(panel.GetBonusPanel.activeSelf);
		Assert.InRange(Shown(panel.TimeText.text).TotalSeconds, 30 * 60 - 3, 30 * 60);
		UI.ClosePopUp();

		Earlier("dailyBonusTime", 31);
		UI.ShowPopUp(UIPopupTypes.DailyBonus);
		Assert.True(panel.GetBonusPanel.activeSelf);
		Assert.Equal("10", panel.textBonusCount.text);
		Click(UI.dailyBonusPanel, "GetBonus/Claim");

		Assert.Equal(110, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal("110", UI.locationPanel.GetComponent<UILocationPanelController>().crystalText.text);
		UI.ShowPopUp(UIPopupTypes.DailyBonus);
		Assert.False(panel.GetBonusPanel.activeSelf);
	}

	[Fact]
	public void ManaAndLivesAreBoughtWithCrystalsAndUnpaidCrystalsCreditNothing()
	{
		server = ReceiptServer.Start(port);
		Boot();
		PlayerInfoIO.coins = 100;
		PlayerInfoIO.mana = 50;
		PlayerInfoIO.lives = 2;
		var location = UI.locationPanel.GetComponent<UILocationPanelController>();

		location.ByMana();
		Assert.Equal("Mana shop", Text(UI.storePanel, "Title"));
		Assert.Equal("20", Text(UI.storePanel, "Mana/Pack1/Amount"));
		Click(UI.storePanel, "Mana/Pack1/Buy");
		Assert.Equal(70, PlayerInfoIO.mana);
		Assert.Equal(91, PlayerPrefs.GetInt("playerCoins"));
		UI.ClosePopUp();

		location.ByLive();
		Click(UI.storePanel, "Lives/Pack1/Buy");
		Assert.Equal(5, PlayerInfoIO.lives);
		Assert.Equal(79, PlayerPrefs.GetInt("playerCoins"));
		UI.ClosePopUp();

		location.ByCrystal();
		Assert.Equal("$ 4.99", Text(UI.storePanel, "Crystals/Pack2/Cost"));
		Click(UI.storePanel, "Crystals/Pack2/Buy");
		Assert.Equal(79, PlayerPrefs.GetInt("playerCoins"));
		Assert.False(PlayerPrefs.HasKey("WaitingTransactionCount"));
		Assert.Empty(server.Checked);
		Assert.Equal("79", location.crystalText.text);
	}

	[Fact]
	public void AtTheCapManaAndLivesAreNotSold()
	{
		Boot();
		PlayerInfoIO.coins = 100;
		UI.ShowPopUp(UIPopupTypes.ManaStore);
		Assert.True(UI.storePanel.transform.Find("Mana/Pack0/Mask").gameObject.activeSelf);
		Click(UI.storePanel, "Mana/Pack0/Buy");
		UI.ClosePopUp();

		PlayerInfoIO.lives = 4;
		UI.ShowPopUp(UIPopupTypes.LiveStore);
		Assert.False(UI.storePanel.transform.Find("Lives/Pack0/Mask").gameObject.activeSelf);
		Assert.True(UI.storePanel.transform.Find("Lives/Pack1/Mask").gameObject.activeSelf);
		Click(UI.storePanel, "Lives/Pack1/Buy");

		Assert.Equal(100, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal(99, PlayerInfoIO.mana);
		Assert.Equal(4, PlayerInfoIO.lives);
	}

	[Fact]
	public void WithoutEnoughCrystalsTheCrystalStoreOpensInstead()
	{
		Boot();
		PlayerInfoIO.coins = 3;
		PlayerInfoIO.lives = 1;
		UI.ShowPopUp(UIPopupTypes.LiveStore);
		Click(UI.storePanel, "Lives/Pack0/Buy");

		Assert.Equal(1, PlayerInfoIO.lives);
		Assert.Equal(3, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal(UIPopupTypes.CrystalStore, UI.OpenUI);
		Assert.Equal("Crystal shop", Text(UI.storePanel, "Title"));
	}

	[Fact]
	public void PaidCrystalsAreCreditedOnceTheServerConfirmsTheReceipt()
	{
		server = ReceiptServer.Start(port);
		IAP.billingPaid = true;
		Boot();
		PlayerInfoIO.coins = 100;
		UI.ShowPopUp(UIPopupTypes.CrystalStore);
		Click(UI.storePanel, "Crystals/Pack2/Buy");

		Assert.Equal(300, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal("300", UI.locationPanel.GetComponent<UILocationPanelController>().crystalText.text);
		Assert.Single(server.Checked);
		Assert.Contains("test.crystals_200", server.Checked[0].json);
		Assert.True(server.Checked[0].paid);
	}

	[Fact]
	public void APaidSaleOfferGivesItsBundleOnce()
	{
		server = ReceiptServer.Start(port);
		IAP.billingPaid = true;
		Boot();
		PlayerInfoIO.coins = 100;
		PlayerInfoIO.lives = 1;
		PlayerInfoIO.mana = 10;
		UI.ShowPopUp(UIPopupTypes.Sale);
		Player.Run(1);
		Assert.Equal("1$", Text(UI.salePanel, "Buy/Price"));
		Assert.Matches(@"^\d\d:\d\d$", Text(UI.salePanel, "Time"));
		Click(UI.salePanel, "Buy");

		Assert.Equal(200, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal(5, PlayerInfoIO.lives);
		Assert.Equal(60, PlayerInfoIO.mana);
		Assert.False(UI.salePanel.activeSelf);
		Assert.Empty(ApplicationContainer.Instance.UiManager.specialOffersManager.getAvailableOffersList());
	}

	[Fact]
	public void AReceiptCheckThatCannotReachTheServerIsQueuedAndRetriedAtTheNextStart()
	{
		IAP.billingPaid = true;
		Boot();
		PlayerInfoIO.coins = 100;
		UI.ShowPopUp(UIPopupTypes.CrystalStore);
		Click(UI.storePanel, "Crystals/Pack0/Buy");
		Assert.Equal(100, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("WaitingTransactionCount"));
		Assert.Equal(20, PlayerPrefs.GetInt("WaitingTransaction0crstl"));

		server = ReceiptServer.Start(port);
		Restart();

		Assert.Equal(120, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal(0, PlayerPrefs.GetInt("WaitingTransactionCount"));
		Assert.True(server.Checked[0].paid);
	}
}
