// The host's part: builds what the two scene files would hold. Objects are named after the fields
// they fill (without m_); Wire fills a behaviour's fields from them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	private static Dictionary<string, GameObject> s_named;

	public static void BuildIntro()
	{
		// Each build starts a fresh name table, so Wire cannot match names left from the other
		// scene.
		s_named = new Dictionary<string, GameObject>();
		GameObject root = Add(null, "IntroManager")[0];
		Add(root, "soundIntro fadeInOut logo intro title loading background");
		Add(Named("fadeInOut"), "fade")[0].AddComponent<UISlicedSprite>();
		Named("intro").AddComponent<Animation>().length = 6;
		// Wire comes last because it finds only names already in s_named.
		Wire(root.AddComponent<UIIntroManager>(), "");
	}

	public static void BuildGame()
	{
		s_named = new Dictionary<string, GameObject>();
		GameObject ui = Add(null, "UIRoot")[0];
		Add(ui, "soundMainMenu soundGamePlay0 soundGamePlay1 soundGamePlay2 soundGamePlay3 soundGamePlay4 soundGameClear soundGameOver"
			+ " soundPowerUp soundPowerDown soundBoxOpen soundBoxStart soundBoxStop");
		Add(ui, "gamemode mainmenu background shop how facebookLoadingScreen control loading quit LVLCheck popUp game_move game_jump"
			+ " game_slidemove game_slidejump game_bottom game_left game_topLeft game_topRight gameOver gameClear pause rankChange"
			+ " fbHighScorePostButton hud");
		// The main menu's panels go with it when a game or the shop hides it.
		Add(Named("mainmenu"), "mainmenu_star lockBeginner lockAdvanced lockChallenge buttonBeginner buttonAdvanced buttonChallenge"
			+ " option rankingPanel msgBoxPanel statPanel msgCount fbLoginButton fbLoginLabel");
		Add(Named("option"), "soundLabel controlLabel vibeLabel");
		Named("option").AddComponent<UIDraggablePanel>();
		Add(Named("facebookLoadingScreen"), "facebookMsg");
		Add(Named("shop"), "itemPanel cashPanel purchaseInProgress shopStar giftBoxResult");
		Add(Named("loading"), "loadingTip");
		Named("fbLoginLabel").AddComponent<UILabel>();
		foreach (GameObject button in Add(Named("popUp"), "popUpYes popUpNo popUpOK"))
			Button(button, ui, string.Empty);
		// Rows are built before RankManager is wired, so Part finds each row's filled Rank instead
		// of adding an empty one.
		GameObject rankingList = Add(Named("rankingPanel"), "rankingList")[0];
		rankingList.AddComponent<UIDraggablePanel>();
		// Rows ranks0 to ranks4 and requests0 to requests2; Wire gathers them into RankManager's
		// arrays by counting up from 0.
		for (int i = 0; i < 5; i++)
			Row(rankingList, "ranks" + i, "rank name score picture giftButton", "SendGift");
		for (int i = 0; i < 3; i++)
			Row(Named("msgBoxPanel"), "requests" + i, "name picture openButton", "OpenGift");
		Add(Named("statPanel"), "stat_hiScore stat_longestRun stat_mostStars stat_totalPlay stat_totalDistance stat_totalStars"
			+ " stat_totalBossClear gameCenter_Achievements statList");
		Named("statList").AddComponent<UIDraggablePanel>();
		// medals0 to medals12, one for each of GlobalAchievement's 13 flags, gathered into
		// UIStat's m_medals.
		Add(Named("statList"), string.Join(" ", Enumerable.Range(0, 13).Select(i => "medals" + i)));
		Button(Named("fbLoginButton"), ui, "FacebookLogin");
		Button(Named("fbHighScorePostButton"), ui, "FacebookPostHighScore");
		foreach (string screen in new[] { "gameOver", "gameClear" })
			Add(Named(screen), string.Join(" ", "score distance star hiScore maxDistance".Split(' ').Select(n => screen + "_" + n)));
		for (int i = 0; i < 2; i++)
			Add(Named(i == 0 ? "gameOver" : "gameClear"), "tagHighScore tagLongDistance tagMostStars newAchievement newAchievementTitle newAchievementTag".Replace(" ", i + " ") + i);
		Named("rankChange").AddComponent<Animation>().length = 2;
		Row(Named("rankChange"), "rankFriend", "rank name score picture", null);
		Row(Named("rankChange"), "rankMe", "rank name score picture", null);
		Add(Named("hud"), "iconGlasses iconHelmet iconMask iconExtraLife iconHead500 iconHead1000");

		GameObject player = Add(null, "Player")[0];
		Add(player, "chars0 chars1 chars2 chars3 ghost");
		// Spots without a prefix are read by Player's Wire. The camera_ ones are read by
		// CameraWork, where the prefix maps m_spotMain to camera_spotMain.
		Add(null, "camera spotMain spotGame spotShop camera_spotMain camera_spotGame camera_spotShop");
		Named("spotGame").transform.position = new Vector3(0, 0, 10);
		Named("spotShop").transform.position = new Vector3(20, 0, 0);
		Named("camera_spotMain").transform.position = new Vector3(0, 5, -10);
		Named("camera_spotGame").transform.position = new Vector3(0, 5, 0);
		Named("camera_spotShop").transform.position = new Vector3(20, 5, -10);
		GameObject ground = Add(null, "Ground")[0];
		Add(ground, "startSpot endSpot");
		// Local to Ground, which sits at the origin, so endSpot is also at (0, 0, 30) in the
		// world.
		Named("endSpot").transform.localPosition = new Vector3(0, 0, 30);

		// Hidden only after all objects exist, since the patterns scan s_named: the thirteen
		// medals, the six HUD icons and each ranking row's gift button.
		foreach (string hidden in "how quit LVLCheck popUp loading cashPanel purchaseInProgress chars1 chars2 chars3".Split(' ')
			.Concat(s_named.Keys.Where(n => n.StartsWith("medals") || n.StartsWith("icon") || n.EndsWith("giftButton"))))
			Named(hidden).SetActive(false);

		Wire(Named("camera").AddComponent<CameraWork>(), "camera_");
		UIManager uiManager = ui.AddComponent<UIManager>();
		Wire(uiManager, "");
		// No object is named tips or twitterPic, so these fields are set by hand.
		uiManager.m_tips = new[] { "Tap to jump over blocks.", "Stars buy upgrades in the shop.", "Send gifts to your friends every day." };
		uiManager.m_twitterPic = new Texture2D(64, 64);
		foreach (Type type in new[] { typeof(UIOption), typeof(UIStat), typeof(UIShop), typeof(FacebookEventListener), typeof(RankManager) })
			Wire(ui.AddComponent(type), "");
		Player main = player.AddComponent<Player>();
		Wire(main, "");
		// No objects are named uiManager, rankManager or uiHUD, so Wire leaves those fields null
		// and they are assigned here.
		main.m_uiManager = uiManager;
		main.m_rankManager = ui.GetComponent<RankManager>();
		main.m_uiHUD = Named("hud").AddComponent<UIHUD>();
		Wire(main.m_uiHUD, "");
		Wire(Named("mainmenu").AddComponent<UIMainMenu>(), "");
		Wire(ground.AddComponent<Ground>(), "");
	}

	private static GameObject Named(string name) => s_named[name];

	private static GameObject[] Add(GameObject parent, string names)
	{
		// Each new object is stored under its name, replacing an earlier one of the same name.
		// ToArray makes the lazy Select create the objects at once.
		return names.Split(' ').Select(name =>
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent?.transform;
			return s_named[name] = go;
		}).ToArray();
	}

	private static void Button(GameObject go, GameObject target, string functionName)
	{
		UIButtonMessage button = go.AddComponent<UIButtonMessage>();
		button.target = target;
		button.functionName = functionName;
	}

	// A ranking or message row: its parts are named row_part; the last part is the button when there is one.
	private static void Row(GameObject parent, string row, string parts, string click)
	{
		GameObject go = Add(parent, row)[0];
		GameObject[] children = Add(go, string.Join(" ", parts.Split(' ').Select(part => row + "_" + part)));
		Wire(go.AddComponent<Rank>(), row + "_");
		if (click != null)
			Button(children.Last(), go, click);
	}

	// Fills each field m_X from the object named prefix + X (an array from X0, X1, ...): the object, or its component of the field's type.
	private static void Wire(Component component, string prefix)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.Name.StartsWith("m_")))
		{
			string name = prefix + field.Name.Substring(2);
			// The array branch needs a name0 object; without one, an array field falls through to
			// a lookup by its plain name.
			if (field.FieldType.IsArray && s_named.ContainsKey(name + "0"))
			{
				Type element = field.FieldType.GetElementType();
				// Collects name0, name1 and so on up to the first missing index, at most 100;
				// chars0 to chars3 give four elements.
				object[] parts = Enumerable.Range(0, 100).Select(i => name + i).TakeWhile(s_named.ContainsKey).Select(n => Part(s_named[n], element)).ToArray();
				// A typed array is built because an object[] cannot be assigned to a field such as
				// Rank[].
				Array array = Array.CreateInstance(element, parts.Length);
				Array.Copy(parts, array, parts.Length);
				field.SetValue(component, array);
			}
			else if (s_named.TryGetValue(name, out GameObject go))
				field.SetValue(component, Part(go, field.FieldType));
		}
	}

	/// <summary>
	/// A GameObject field takes the object itself. Any other type takes the object's component of
	/// that type, added if missing, such as the Transform of a spot or a new UILabel on a bare
	/// object.
	/// </summary>
	private static object Part(GameObject go, Type type) => type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
}
