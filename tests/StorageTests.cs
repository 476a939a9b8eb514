/*
 * Checks that GlobalStorage keeps the player's stars, records, upgrades, items, characters and
 * one-time rewards, and that its shop methods charge and refuse as they should. Game.Reload is
 * called after changes to prove a value was written through PlayerPrefsEx and read back, not only
 * held in a static field. Achievements are checked through GlobalAchievement, whose m_newArchieved
 * lists the indexes set by the last call and m_bIsArchieved holds every index set so far.
 */
using UnityEngine;
using Xunit;

public class StorageTests
{
	[Fact]
	public void EmptyStoreGivesDefaultsAndSavedValuesComeBack()
	{
		Game.Reset();
		Assert.Equal(0, GlobalStorage.m_star);
		Assert.Equal(1, GlobalStorage.m_x2Level);
		Assert.Equal(1, GlobalStorage.m_optionSound);
		Assert.Equal(1, GlobalStorage.m_tutorialON);
		Assert.Equal(4, GlobalStorage.m_unlockLevel);
		// An empty store also gets a Version key of 0.9.
		Assert.Equal(0.9f, PlayerPrefsEx.GetFloat("Version", 0f));

		GlobalStorage.AddStar(700);
		GlobalStorage.TutorialOff();
		GlobalStorage.UnlockLevels();
		Game.Reload();

		Assert.Equal(700, GlobalStorage.m_star);
		Assert.Equal(0, GlobalStorage.m_tutorialON);
	}

	[Fact]
	public void EndOfRunSavesRecordsTotalsAndAchievements()
	{
		UIManager ui = Game.Start();
		// The later asserts show the arguments as 150 stars, a score of 12000, a distance of 1200
		// and one boss clear. On a first run all three record flags rise and achievements 0, 3, 6
		// and 9 are set.
		GlobalStorage.EndGame(false, 150, 12000, 1200, 1);

		Assert.True(ui.m_isHighScore && ui.m_isLongDistance && ui.m_isMostStars);
		Assert.Equal(new object[] { 0, 3, 6, 9 }, GlobalAchievement.m_newArchieved.ToArray());
		Game.Reload();
		Assert.Equal(150, GlobalStorage.m_star);
		Assert.Equal(12000, GlobalStorage.m_highScore);
		Assert.Equal(1200, GlobalStorage.m_maxDistance);
		Assert.Equal(150, GlobalStorage.m_mostStars);
		Assert.Equal(1, GlobalStorage.m_totalPlay);
		Assert.Equal(1, GlobalStorage.m_totalBossClear);
		Assert.True(GlobalAchievement.m_bIsArchieved[0] && GlobalAchievement.m_bIsArchieved[9] && !GlobalAchievement.m_bIsArchieved[1]);

		// No new record: flags down, totals still grow. Logged in to Facebook: the high score is not saved locally.
		GlobalStorage.EndGame(false, 10, 500, 100, 0);
		Assert.False(ui.m_isHighScore || ui.m_isLongDistance || ui.m_isMostStars);
		// The total distance adds up across runs: 1200 + 100 = 1300.
		Assert.Equal(1300, GlobalStorage.m_totalDistance);
		GlobalSNS.m_isFBLoggedIn = true;
		// The score of 60000 still raises the high-score flag, but the stored HighScore stays at
		// 12000.
		GlobalStorage.EndGame(false, 0, 60000, 0, 0);
		Assert.True(ui.m_isHighScore);
		Assert.Equal(12000, PlayerPrefsEx.GetInt("HighScore", 0));
		Assert.Equal(1, PlayerPrefsEx.GetInt("A1", 0));

		// Without a player in the scene the records and totals are still saved.
		GlobalData.m_player = null;
		GlobalStorage.EndGame(false, 200, 70000, 1500, 0);
		Game.Reload();
		// The four EndGame calls give a play count of 4, and the records from this run are saved.
		Assert.Equal((1500, 200, 4), (GlobalStorage.m_maxDistance, GlobalStorage.m_mostStars, GlobalStorage.m_totalPlay));
	}

	[Fact]
	public void UpgradesCostTheirLevelsPriceAndAwardTasteOfAllAndMaster()
	{
		Game.Reset();
		GlobalStorage.AddStar(400);
		// A first x2 upgrade costs 500, so 400 stars are refused and nothing is taken.
		Assert.False(GlobalStorage.UpgradeX2());
		Assert.Equal(400, GlobalStorage.m_star);

		GlobalStorage.AddStar(99600);
		for (int i = 0; i < 5; i++)
			Assert.True(GlobalStorage.UpgradeX2());
		// The five levels cost 500, 1200, 3000, 7500 and 12000, which leaves 75800 stars; the
		// fifth upgrade sets achievement 12.
		Assert.Equal(100000 - 500 - 1200 - 3000 - 7500 - 12000, GlobalStorage.m_star);
		Assert.Equal(new object[] { 12 }, GlobalAchievement.m_newArchieved.ToArray());

		Assert.True(GlobalStorage.UpgradeFly() && GlobalStorage.UpgradeInvincible() && GlobalStorage.UpgradeFire());
		Assert.False(GlobalAchievement.m_bIsArchieved[11]);
		// Achievement 11 stays unset after the fly, invincible and fire upgrades and is set by
		// this min-star upgrade.
		Assert.True(GlobalStorage.UpgradeMinStar());
		Assert.True(GlobalAchievement.m_bIsArchieved[11]);
		Assert.True(GlobalStorage.UpgradeMagnet() && GlobalStorage.UpgradeSandwatch());
		Game.Reload();
		Assert.Equal(2, GlobalStorage.m_minStarLevel);
		Assert.Equal(2, GlobalStorage.m_sandwatchLevel);
		Assert.True(GlobalAchievement.m_bIsArchieved[11] && GlobalAchievement.m_bIsArchieved[12]);
	}

	[Fact]
	public void ItemsAreBoughtAndUsedAndTheBoxesPayOut()
	{
		Game.Reset();
		Assert.False(GlobalStorage.BuyGlasses() || GlobalStorage.UseExtraLife());
		GlobalStorage.AddStar(10000);
		Assert.True(GlobalStorage.BuyGlasses() && GlobalStorage.BuyHelmet() && GlobalStorage.BuyMask());
		Assert.True(GlobalStorage.BuyExtraLife() && GlobalStorage.BuyHead500() && GlobalStorage.BuyHead1000());
		// The six purchases take 6000 of the 10000 stars.
		Assert.Equal(10000 - 500 * 4 - 1000 - 3000, GlobalStorage.m_star);
		Assert.True(GlobalStorage.UseExtraLife() && GlobalStorage.UseHead500() && GlobalStorage.UseHead1000());
		Assert.False(GlobalStorage.UseHead1000());
		GlobalStorage.IncreaseConsumeInfo("gem", -5);
		GlobalStorage.IncreaseConsumeInfo("gem", 3);
		// Reads back as 3 after -5 then +3, so the -5 leaves no negative count behind.
		Assert.Equal(3, GlobalStorage.GetCounsumeInfo("gem"));

		// A fixed seed makes the box draw repeatable, so a second box bought with the same seed
		// must give the same helmets and stars.
		Random.seed = 7;
		int star = GlobalStorage.m_star;
		Assert.True(GlobalStorage.BuyBox(out int helmet, out int mask, out int glasses, out int boxStar));
		Assert.Equal(star - 2000 + boxStar, GlobalStorage.m_star);
		// One helmet was already owned from the earlier purchase.
		Assert.Equal(1 + helmet, GlobalStorage.m_itemHelmet);
		Random.seed = 7;
		GlobalStorage.BuyBox(out int helmet2, out _, out _, out int boxStar2);
		Assert.Equal((helmet, boxStar), (helmet2, boxStar2));
		Assert.InRange(boxStar, 600, 2997);

		star = GlobalStorage.m_star;
		GlobalStorage.OpenGiftBox(out helmet, out mask, out glasses, out int giftStar);
		Assert.Equal(star + giftStar, GlobalStorage.m_star);
		// A gift box gives exactly one thing: stars, a helmet, a mask or a glasses.
		Assert.Equal(1, (giftStar > 0 ? 1 : 0) + helmet + mask + glasses);
		Game.Reload();
		Assert.Equal(star + giftStar, GlobalStorage.m_star);
		Assert.Equal(0, GlobalStorage.m_itemHead1000);
	}

	[Fact]
	public void CharactersStarCreditAndAdRewardReachThePlayer()
	{
		Game.Start();
		Assert.False(GlobalStorage.BuyFox());
		GlobalStorage.BuyStar(50000);
		Assert.Equal(1, PlayerPrefsEx.GetInt("star50k", 0));
		Assert.True(GlobalStorage.BuyFox());
		Assert.Equal(20000, GlobalStorage.m_star);
		// Only the indicator for character 1 is shown after buying the fox.
		Assert.True(Game.Shown("chars1") && !Game.Shown("chars0"));
		Assert.True(GlobalStorage.BuyDino() && GlobalStorage.BuyFox());
		// Buying dino and fox again succeeds but takes no stars.
		Assert.Equal(20000, GlobalStorage.m_star);
		Assert.False(GlobalStorage.BuyPanda() || GlobalStorage.BuyChar(4, 8, 70000));
		GlobalStorage.BuyStar(100000);
		Assert.True(GlobalStorage.BuyMoose() && GlobalStorage.BuyChar(2, 2, 70000));
		Assert.Equal(1 | 2 | 4, GlobalStorage.m_unlockChar);
		Assert.True(Game.Shown("chars2") && !Game.Shown("chars3"));

		GlobalStorage.VideoAdReward(100);
		// The label shows 20100, so after the extra 100000 stars the two purchases left 20000.
		Assert.Equal("@ 20100", Game.Text("mainmenu_star"));
		Game.Reload();
		// The character picked through BuyChar(2, ...) is saved as the current one.
		Assert.Equal(2, GlobalStorage.m_currnetChar);
	}

	[Fact]
	public void FreeStarsComeOnceEachAndGiftsOncePerDay()
	{
		Game.Reset();
		GlobalStorage.FreeStarFacebook(300);
		GlobalStorage.FreeStarFacebook(300);
		GlobalStorage.FreeStarTwitter(300);
		GlobalStorage.FreeStarTwitter(300);
		Game.Reload();
		// A second Facebook or Twitter claim adds nothing, so only 300 + 300 is kept.
		Assert.Equal(600, GlobalStorage.m_star);

		Assert.True(GlobalStorage.IsAppRequestAvailable("1002"));
		GlobalStorage.SetAppRequestData("1002");
		// Marking request 1002 blocks only that id; 1003 is still available.
		Assert.False(GlobalStorage.IsAppRequestAvailable("1002"));
		Assert.True(GlobalStorage.IsAppRequestAvailable("1003"));
	}
}
