using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	private static UIManager Play(string level = "LoadGame")
	{
		UIManager ui = Game.Start();
		Program.Click("ControlButton");
		Program.Click(level);
		Engine.Run(3.1f);
		return ui;
	}

	[Fact]
	public void IntroGoesFromLogoThroughIntroAndTitleToTheGameLevel()
	{
		// Game.Reset builds no scene, so the Game level is registered for LoadLevel and the intro
		// scene is built directly.
		Game.Reset();
		Engine.AddLevel("Game", Scenes.BuildGame);
		Scenes.BuildIntro();
		Engine.Step();
		// After one frame only the logo shows. At 4.1 s the intro and its sound appear, and 10.1 s
		// later the title, which is still there after another 10 s without a tap.
		Assert.True(Game.Shown("logo") && !Game.Shown("intro"));
		Engine.Run(4.1f);
		Assert.True(Game.Shown("intro") && !Game.Shown("logo") && Game.Playing("soundIntro"));
		Engine.Run(6 + 4.1f);
		Assert.True(Game.Shown("title") && !Game.Shown("intro"));
		Engine.Run(10);
		Assert.True(Game.Shown("title"));
		Engine.Tap();
		// A tap on the title reaches the loading screen within 2.1 s, and the Game level, built
		// through LoadLevel, shows the main menu 2.1 s later.
		Engine.Run(2.1f);
		Assert.True(Game.Shown("loading") && !Game.Shown("title"));
		Engine.Run(2.1f);
		Assert.True(Game.Shown("mainmenu"));

		// A tap skips the intro.
		Game.Reset();
		Scenes.BuildIntro();
		// A tap 4.2 s in, during the intro, brings up the title by 8.3 s instead of after the full
		// 14.2 s.
		Engine.Run(4.2f);
		Engine.Tap();
		Engine.Run(4.1f);
		Assert.True(Game.Shown("title"));
	}

	[Fact]
	public void IntroBackgroundIsScaledFor4By3And16By9Only()
	{
		// The expected X scale for each screen is 1034 for 1024 by 768, 1140 for 1280 by 720, and
		// an unchanged 1 for a square 1000 by 1000.
		foreach ((int width, int height, float x) in new[] { (1024, 768, 1034f), (1280, 720, 1140f), (1000, 1000, 1f) })
		{
			// Game.Reset does not restore Screen, so each case sets the size itself, and the loop
			// is followed by a return to 1280 by 720 for later tests.
			Game.Reset();
			(Screen.width, Screen.height) = (width, height);
			Scenes.BuildIntro();
			Engine.Step();
			Assert.Equal(x, Game.Find("background").transform.localScale.x);
		}
		(Screen.width, Screen.height) = (1280, 720);
	}

	[Fact]
	public void MainMenuShowsStarsLocksRankingMusicAndTheLoginLabel()
	{
		Game.Reset();
		// Stars and high score are set before the scene is built, so the first frames must already
		// show them.
		GlobalStorage.AddStar(1234);
		GlobalStorage.m_highScore = 4200;
		Scenes.BuildGame();
		Engine.Run(3);
		Assert.Equal("@ 1234", Game.Text("mainmenu_star"));
		Assert.True(!Game.Shown("lockBeginner") && !Game.Shown("lockAdvanced") && !Game.Shown("lockChallenge"));
		// Without Facebook, the ranking has one local row holding the stored high score.
		Assert.Equal(("Me", "4200"), (Game.Text("ranks0_name"), Game.Text("ranks0_score")));
		Assert.False(Game.Shown("ranks1"));
		Assert.True(Game.Playing("soundMainMenu"));
		Assert.StartsWith("Log in to Facebook", Game.Text("fbLoginLabel"));
		Assert.True(Game.Shown("fbLoginButton"));

		// Locks are read again when the home menu opens: unlock level 1 shows the advanced and
		// challenge locks.
		GlobalStorage.m_unlockLevel = 1;
		Program.Click("OpenHomeMenu");
		Assert.True(!Game.Shown("lockBeginner") && Game.Shown("lockAdvanced") && Game.Shown("lockChallenge"));

		Game.Start(null, "nohost.invalid");
		Assert.Equal("NO Internet", Game.Text("facebookMsg"));
		Assert.Equal("Connect to the internet\nto log in to Facebook", Game.Text("fbLoginLabel"));
		Assert.True(Game.Shown("control"));
	}

	[Fact]
	public void FirstStartAsksForControlsAndTheGenuineCheckQuits()
	{
		// On a first start, the control question and a popup with only an OK button are shown.
		UIManager ui = Game.Start();
		Assert.True(Game.Shown("control") && Game.Shown("popUpOK") && !Game.Shown("popUpYes"));
		(string button, int option, string[] shown)[] choices =
		{
			("ControlTilt", 2, new[] { "game_slidemove", "game_slidejump" }),
			("ControlSwipe", 3, new string[0]),
			("ControlButton", 1, new[] { "game_move", "game_jump" }),
		};
		// Each choice closes the question and is saved: Reload reads the file back and finds 1 for
		// buttons, 2 for tilt and 3 for swipe. In each case the HUD shows the matching controls
		// plus the bottom bar.
		foreach ((string button, int option, string[] shown) in choices)
		{
			Program.Click(button);
			Assert.False(Game.Shown("control"));
			Game.Reload();
			Assert.Equal(option, GlobalStorage.m_optionControl);
			ui.SetActiveGameHUDControl(true);
			Assert.Equal(shown, new[] { "game_move", "game_jump", "game_slidemove", "game_slidejump" }.Where(Game.Shown));
			Assert.True(Game.Shown("game_bottom"));
		}
		// Tilt in portrait shows no slide control.
		GlobalStorage.m_optionControl = 2;
		GlobalData.m_landscape = false;
		ui.SetActiveGameHUDControl(true);
		Assert.False(Game.Shown("game_slidemove"));

		Program.Click("popUpOK");
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void EscapeAsksToQuitOnTheMenuAndClosesTheShop()
	{
		Game.Start();
		// OK sets Quit, and the engine reset clears it again before the second start.
		Program.Click("popUpOK");
		Engine.Reset();
		Game.Start();
		// Escape on the main menu asks yes or no; No closes the popup without quitting.
		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		Assert.True(Game.Shown("popUpYes") && Game.Shown("popUpNo") && !Game.Shown("popUpOK"));
		Program.Click("popUpNo");
		Assert.False(Game.Shown("popUp") || Engine.Quit);

		Program.Click("OpenShopMenu");
		// In the shop, Escape only returns to the main menu, with no popup.
		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		Assert.True(!Game.Shown("shop") && Game.Shown("mainmenu") && !Game.Shown("popUp"));

		// A further Escape on the menu asks again, and Yes quits.
		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		Program.Click("popUpYes");
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void LoadGameShowsATipThenStartsTheTutorialOrTheChallenge()
	{
		Game.Start();
		// 500 stars buy the glasses, which must then be the only item icon shown in the run.
		GlobalStorage.AddStar(500);
		GlobalStorage.BuyGlasses();
		// A tip from m_tips shows while loading, and the run starts between 2.9 and 3.1 s.
		Program.Click("LoadGame");
		Assert.True(Game.Shown("loading"));
		Assert.Contains(Game.Text("loadingTip"), GlobalData.m_player.m_uiManager.m_tips);
		Engine.Run(2.9f);
		Assert.True(Game.Shown("loading") && !GlobalData.m_isPlaying);
		Engine.Run(0.2f);
		Assert.True(!Game.Shown("loading") && !Game.Shown("mainmenu") && Game.Shown("game_topLeft"));
		// A first run is the tutorial, with the menu music stopped and exactly one of the five
		// play tracks on.
		Assert.True(GlobalData.m_isPlaying && GlobalData.m_isTutorial);
		Assert.Equal(EStageState.E_TUTORIAL, GlobalStage.m_stageState);
		Assert.True(Game.Shown("iconGlasses") && !Game.Shown("iconHelmet"));
		Assert.False(Game.Playing("soundMainMenu"));
		Assert.Single(Enumerable.Range(0, 5).Where(i => Game.Playing("soundGamePlay" + i)));
		// Start positions are the player at z 10 and the camera at height 5. After 1 s the
		// distance has grown and the ground has moved behind, below z 0.
		Assert.Equal(10f, Game.At("Player").z);
		Assert.Equal(5f, Game.At("camera").y);
		Engine.Run(1);
		Assert.True(GlobalData.m_player.m_distance > 0 && Game.At("Ground").z < 0);

		// Back at the menu, with the tutorial turned off, the next load starts the challenge
		// stage.
		Program.Click("PauseMenu");
		GlobalStorage.TutorialOff();
		Program.Click("LoadGame");
		Engine.Run(3.1f);
		Assert.Equal(EStageState.E_CHALLENGE, GlobalStage.m_stageState);
		Assert.False(GlobalData.m_isTutorial);
	}

	[Fact]
	public void EscapePausesAndThePauseButtonsResumeRetryOrLeave()
	{
		Play();
		// Escape pauses the run, with time scale 0 and audio paused.
		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		Assert.True(Game.Shown("pause") && Time.timeScale == 0 && AudioListener.pause);
		int distance = GlobalData.m_player.m_distance;
		Engine.KeyUp(KeyCode.Escape);
		Engine.Run(1);
		Assert.Equal(distance, GlobalData.m_player.m_distance);

		// Resume restores time, audio pause and volume, and the run moves on.
		Program.Click("PauseResume");
		Assert.True(!Game.Shown("pause") && Time.timeScale == 1 && !AudioListener.pause && AudioListener.volume == 1);
		Engine.Run(1);
		Assert.True(GlobalData.m_player.m_distance > distance);

		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		// Retry restarts the run at distance 0, unpaused.
		Program.Click("PauseRetry");
		Assert.True(!Game.Shown("pause") && Time.timeScale == 1 && GlobalData.m_player.m_distance == 0 && GlobalData.m_isPlaying);

		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		// Leaving from pause returns to the menu with the player at z 0 and the camera at z -10.
		Program.Click("PauseMenu");
		Assert.True(Game.Shown("mainmenu") && !Game.Shown("pause") && !Game.Shown("game_topLeft") && !GlobalData.m_isPlaying);
		Assert.Equal(0f, Game.At("Player").z);
		Assert.Equal(-10f, Game.At("camera").z);
	}

	[Fact]
	public void OptionShopStatAndMessageBoxMenusOpenAndClose()
	{
		Game.Start();
		// Swipe is chosen here, which the option labels then show along with sound and vibration
		// on.
		Program.Click("ControlSwipe");
		Program.Click("OpenOptionMenu");
		Assert.True(Game.Shown("option") && !Game.Shown("rankingPanel"));
		Assert.Equal(new[] { "ON", "Swipe", "ON" }, new[] { "soundLabel", "controlLabel", "vibeLabel" }.Select(Game.Text));
		Program.Click("CloseOptionMenu");
		Assert.False(Game.Shown("option"));

		// The shop moves the player and camera to x 20; closing it brings the player back to x 0
		// and the ranking panel back into view.
		Program.Click("OpenShopMenu");
		Assert.True(Game.Shown("shop") && !Game.Shown("mainmenu"));
		Assert.Equal(20f, Game.At("Player").x);
		Assert.Equal(20f, Game.At("camera").x);
		Program.Click("CloseShopMenu");
		Assert.True(!Game.Shown("shop") && Game.Shown("mainmenu") && Game.Shown("rankingPanel"));
		Assert.Equal(0f, Game.At("Player").x);

		// With these EndGame arguments the stats read 20 most stars, a 300 high score, a 1500
		// longest run and one play. The stat panel is expected to show medals3 and not medals0.
		GlobalStorage.EndGame(false, 20, 300, 1500, 0);
		Program.Click("OpenStatMenu");
		Assert.True(Game.Shown("statPanel") && !Game.Shown("rankingPanel"));
		Assert.Equal(new[] { "300", "1500", "20", "1" }, new[] { "stat_hiScore", "stat_longestRun", "stat_mostStars", "stat_totalPlay" }.Select(Game.Text));
		Assert.True(Game.Shown("medals3") && !Game.Shown("medals0"));

		// The message box replaces the stat panel.
		Program.Click("OpenMessageBoxMenu");
		Assert.True(Game.Shown("msgBoxPanel") && !Game.Shown("statPanel"));
	}

	[Fact]
	public void GameOverAndClearScreensShowTheRunAndLeadOn()
	{
		UIManager ui = Play();
		// A 15000 run sets the high score, so the game-over screen is expected to show both
		// new-record tags and the 10,000 high-score achievement, with the game-over sound
		// replacing the play music.
		GlobalStorage.EndGame(false, 40, 15000, 100, 0);
		ui.SetGameOverScore(15000);
		ui.SetGameOverHiScore(GlobalStorage.m_highScore);
		ui.SetGameOverNewTag(true);
		ui.SetGameOverNewAchievement(true);
		ui.SetActiveGameOver(true);
		Assert.Equal(("15000", "15000"), (Game.Text("gameOver_score"), Game.Text("gameOver_hiScore")));
		Assert.True(Game.Shown("tagHighScore0") && Game.Shown("tagLongDistance0") && Game.Shown("newAchievementTag0"));
		Assert.Equal("High Score 10,000\n", Game.Text("newAchievement0"));
		Assert.True(Game.Playing("soundGameOver") && !Enumerable.Range(0, 5).Any(i => Game.Playing("soundGamePlay" + i)));
		// Retry starts a new run, leaves no object named ghost and plays one track again.
		Program.Click("GameOverRetry");
		Assert.True(!Game.Shown("gameOver") && GlobalData.m_isPlaying && !Program.All().Any(go => go.name == "ghost"));
		Assert.Single(Enumerable.Range(0, 5).Where(i => Game.Playing("soundGamePlay" + i)));

		// A small run keeps 15000 as the high score, so the clear screen shows no tag and no new
		// achievement.
		GlobalStorage.EndGame(false, 1, 10, 10, 0);
		GlobalData.m_player.GameClear();
		Assert.True(Game.Shown("gameClear") && !Game.Shown("tagHighScore1") && !Game.Shown("newAchievementTag1"));
		Assert.Equal("None", Game.Text("newAchievement1"));
		Assert.Equal("15000", Game.Text("gameClear_hiScore"));
		Assert.True(Game.Playing("soundGameClear"));
		// Going to the shop from the clear screen turns the player's camera off.
		Program.Click("GameClearShop");
		Assert.True(Game.Shown("shop") && !Game.Shown("gameClear"));
		Assert.False(GlobalData.m_player.m_camera.enabled);

		// Each screen is opened by message, and its menu button returns to the main menu with the
		// camera back on at z -10.
		foreach (string screen in new[] { "GameOver", "GameClear" })
		{
			ui.SendMessage("SetActive" + screen, true);
			Assert.True(Game.Shown(screen == "GameOver" ? "gameOver" : "gameClear"));
			Program.Click(screen + "Menu");
			Assert.True(Game.Shown("mainmenu") && GlobalData.m_player.m_camera.enabled);
			Assert.Equal(-10f, Game.At("camera").z);
		}
	}

	[Fact]
	public void SoundsPurchaseOverlayShopStarsAndReset()
	{
		UIManager ui = Game.Start();
		// The three one-shot sounds play side by side; box start stops box open, and box stop
		// stops box start.
		ui.PlaySoundPowerUp();
		ui.PlaySoundPowerDown();
		ui.PlaySoundBoxOpen();
		Assert.True(Game.Playing("soundPowerUp") && Game.Playing("soundPowerDown") && Game.Playing("soundBoxOpen"));
		ui.PlaySoundBoxStart();
		Assert.True(!Game.Playing("soundBoxOpen") && Game.Playing("soundBoxStart"));
		ui.PlaySoundBoxStop();
		Assert.True(!Game.Playing("soundBoxStart") && Game.Playing("soundBoxStop"));

		Program.Click("OpenShopMenu");
		Program.Click("OpenCashShop");
		// The purchase overlay shows over the cash panel, and closing it returns the shop to its
		// item panel.
		ui.OpenPurchaseInProgress();
		Assert.True(Game.Shown("purchaseInProgress") && Game.Shown("cashPanel"));
		ui.ClosePurchaseInProgress();
		Assert.True(!Game.Shown("purchaseInProgress") && !Game.Shown("cashPanel") && Game.Shown("itemPanel"));

		GlobalStorage.AddStar(800);
		ui.UpdateStarShop();
		Assert.Equal("@ 800", Game.Text("shopStar"));

		// Resetting the saved data and reading it back from the file gives 0 stars and turns the
		// tutorial on again.
		ui.ResetSavedData();
		Game.Reload();
		Assert.Equal(0, GlobalStorage.m_star);
		Assert.Equal(1, GlobalStorage.m_tutorialON);
	}
}
