using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	/// <summary>
	/// Users 1 to 4: user 1 is the player (callers set me to 1), user 2 holds the top score of
	/// 8000, user 3 has 3000 and user 4 has none. Two requests go to user 1: a GIFT from user 2 and
	/// an INVITATION from user 3. Game.Graph turns the single quotes into double quotes.
	/// </summary>
	private const string Users = "'users':[{'id':'1','name':'Me Tester','username':'me.tester','score':5000},"
		+ "{'id':'2','name':'Ann Friend','username':'ann','score':8000},{'id':'3','name':'Émile','username':'emile.b','score':3000},"
		+ "{'id':'4','name':'Bo','username':'bo'}],'requests':[{'id':'77','from':'2','to':'1','data':'GIFT','created_time':'2026-12-12'},"
		+ "{'id':'78','from':'3','to':'1','data':'INVITATION','created_time':'2026-12-12'}]";

	/// <summary>
	/// Opens the session for user 1 and clicks ControlButton to answer the first-start control
	/// question, which clears the way to the menu. host is where Ping and WWW are sent, with a port
	/// when pictures must be served.
	/// </summary>
	private static UIManager LoggedIn(string host = "127.0.0.1")
	{
		UIManager ui = Game.Start(Game.Graph("{'me':'1','session':true," + Users + "}"), host);
		Program.Click("ControlButton");
		return ui;
	}

	/// <summary>
	/// The list is filled inside the callback and read right after the call, so this returns data
	/// only when graphRequest answers before it returns; otherwise it gives null.
	/// </summary>
	private static IList Requests(string user)
	{
		IList requests = null;
		Prime31.Facebook.instance.graphRequest(user + "/apprequests", (error, result) => requests = (IList)((Hashtable)result)["data"]);
		return requests;
	}

	[Fact]
	public void StartWithAnOpenSessionLoadsRankingRequestsAndPictures()
	{
		// Binding to port 0 lets the system choose a free port, and the probe is closed again so
		// that the HttpListener can take that port on 127.0.0.1.
		int port;
		using (TcpListener probe = new TcpListener(IPAddress.Loopback, 0))
		{
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
		}
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		byte[] png = new Texture2D(8, 8).EncodeToPNG();
		Task.Run(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context = server.GetContext();
				context.Response.OutputStream.Write(png);
				context.Response.Close();
			}
		});
		string log = Game.Log(() => LoggedIn("127.0.0.1:" + port));
		server.Close();

		Assert.True(GlobalData.m_internetConnection);
		Assert.Contains("GoogleIAB.init", log);
		Assert.True(GlobalSNS.m_isFBLoggedIn && GlobalData.m_fbFirstStart == false);
		Assert.Equal("app-token-YOUR_FACEBOOK_APP_ID", GlobalSNS.m_appAccessToken);
		// Rows follow score order: user 2 with 8000, user 1 with 5000, then user 3 with 3000,
		// shown by username. User 4 has no score, so no fourth row appears.
		Assert.Equal(new[] { "Ann Friend", "Me Tester", "emile.b" }, new[] { 0, 1, 2 }.Select(i => Game.Text("ranks" + i + "_name")));
		Assert.Equal(new[] { "1", "8000" }, new[] { "ranks0_rank", "ranks0_score" }.Select(Game.Text));
		Assert.False(Game.Shown("ranks3"));
		// Of the two requests to user 1, the counter and the list hold one: the one from user 2.
		Assert.Equal("1", Game.Text("msgCount"));
		Assert.Equal("Ann Friend", Game.Text("requests0_name"));
		Assert.Equal(8, Game.Find("ranks2_picture").GetComponent<UITexture>().mainTexture.width);
		Assert.NotNull(Game.Find("requests0_picture").GetComponent<UITexture>().mainTexture);
		Assert.True(!Game.Shown("fbLoginButton") && !Game.Shown("facebookLoadingScreen"));

		// With the session closed, the same graph leaves the player logged out, with the login
		// button and the control question shown.
		Game.Start(Game.Graph("{'me':'1','session':false," + Users + "}"));
		Assert.Equal("No facebook\nConnection", Game.Text("facebookMsg"));
		Assert.True(Game.Shown("fbLoginButton") && Game.Shown("control") && !GlobalSNS.m_isFBLoggedIn);
	}

	[Fact]
	public void LoginOpensTheSessionOrFailsAndLogoutBringsBackTheLocalHighScore()
	{
		Game.Start(Game.Graph("{'me':'1','session':false," + Users + "}"));
		Program.Click("ControlButton");
		// The login opens the session within one frame, and 0.2 s more (6 frames) closes the
		// loading screen.
		Program.Click("fbLoginButton");
		Engine.Step();
		Assert.True(GlobalSNS.m_isFBLoggedIn && !Game.Shown("fbLoginButton"));
		Assert.Equal("Ann Friend", Game.Text("ranks0_name"));
		Engine.Run(0.2f);
		Assert.False(Game.Shown("facebookLoadingScreen"));

		// After a 7000 result is passed to EndGame while logged in, logging out is expected to
		// show the single local row with a score of 0.
		GlobalStorage.EndGame(false, 0, 7000, 0, 0);
		Program.Click("FacebookLogout");
		Assert.False(GlobalSNS.m_isFBLoggedIn);
		Assert.Equal(("Me", "0"), (Game.Text("ranks0_name"), Game.Text("ranks0_score")));
		Assert.False(Game.Shown("ranks1"));

		// Without a graph file the login attempt is expected to fail and leave the login button in
		// place.
		Game.Start();
		Program.Click("fbLoginButton");
		Engine.Step();
		Assert.True(!GlobalSNS.m_isFBLoggedIn && !Game.Shown("facebookLoadingScreen") && Game.Shown("fbLoginButton"));
	}

	[Fact]
	public void PostScoreSendsOnlyABetterScoreUnlessForced()
	{
		UIManager ui = LoggedIn();
		// 9000 beats user 1's stored 5000 and user 2's 8000, so user 1 moves to the top row.
		ui.FacebookPostScore(9000);
		Engine.Run(0.2f);
		Assert.Equal(("Me Tester", "9000"), (Game.Text("ranks0_name"), Game.Text("ranks0_score")));
		Assert.False(Game.Shown("facebookLoadingScreen"));

		// 100 is below the 9000 and is not sent. Forced, it replaces the score, and at 100 user 1
		// falls below 8000 and 3000 into the third row.
		ui.FacebookPostScore(100);
		Engine.Run(0.2f);
		Assert.Equal("9000", Game.Text("ranks0_score"));
		ui.FacebookPostScore(100, true);
		Engine.Run(0.2f);
		Assert.Equal(("Me Tester", "100"), (Game.Text("ranks2_name"), Game.Text("ranks2_score")));
	}

	[Fact]
	public void GiftsAreSentOncePerDayInvitationsGoOutAndOpenedGiftsPayOut()
	{
		UIManager ui = LoggedIn();
		Program.Click("OpenHomeMenu");
		// Only friends get a gift button: row 0 is user 2 and row 1 is the player.
		Assert.True(Game.Shown("ranks0_giftButton") && !Game.Shown("ranks1_giftButton"));
		Program.Click("ranks0_giftButton");
		Assert.False(Game.Shown("ranks0_giftButton"));
		// The gift appears among user 2's requests, from user 1 and marked GIFT.
		Assert.Contains(Requests("2").Cast<Hashtable>(), r => (string)((Hashtable)r["from"])["id"] == "1" && (string)r["data"] == "GIFT");
		Program.Click("OpenHomeMenu");
		// Reopening the menu keeps user 2's button hidden while user 3's row still offers one, so
		// a friend gets one gift at a time.
		Assert.True(!Game.Shown("ranks0_giftButton") && Game.Shown("ranks2_giftButton"));

		Assert.Contains("INVITATION", Game.Log(() => ui.FacebookAppRequest()));

		// Stars and the three items are summed, so a payout of any kind shows up as a rise.
		int owned = GlobalStorage.m_star + GlobalStorage.m_itemHelmet + GlobalStorage.m_itemMask + GlobalStorage.m_itemGlasses;
		Program.Click("OpenMessageBoxMenu");
		Program.Click("requests0_openButton");
		// Opening the gift removes it and leaves only the invitation with user 1, and the counter
		// drops to 0.
		Assert.Equal(1, Requests("1").Count);
		Assert.Equal("0", Game.Text("msgCount"));
		Assert.False(Game.Shown("requests0"));
		Assert.StartsWith("Star +", Game.Text("giftBoxResult"));
		Assert.True(Game.Playing("soundBoxOpen"));
		Assert.Equal("@ " + GlobalStorage.m_star, Game.Text("shopStar"));
		Assert.True(GlobalStorage.m_star + GlobalStorage.m_itemHelmet + GlobalStorage.m_itemMask + GlobalStorage.m_itemGlasses > owned);
	}

	[Fact]
	public void RankingChangeShowsThePassedFriendThenTheClearScreen()
	{
		UIManager ui = LoggedIn();
		// User 1's 5000 is below user 2's 8000, so there is no change; a 6000 run still stays
		// below 8000, while 9000 passes it.
		Assert.False(ui.FacebookRankingChange());
		GlobalStorage.EndGame(false, 0, 6000, 0, 0);
		Assert.False(ui.FacebookRankingChange());
		GlobalStorage.EndGame(false, 0, 9000, 0, 0);
		Assert.True(ui.FacebookRankingChange());
		Assert.True(Game.Shown("rankChange") && Game.Find("rankChange").animation.isPlaying);
		Assert.Equal(new[] { "1", "Ann Friend", "8000", "2", "Me Tester", "9000" },
			new[] { "rankFriend_rank", "rankFriend_name", "rankFriend_score", "rankMe_rank", "rankMe_name", "rankMe_score" }.Select(Game.Text));
		// After about 3 s the two rows swap ranks. After 3 s more the ranking screen closes, and
		// the clear screen appears within another second.
		Engine.Run(3.1f);
		Assert.Equal(("2", "1"), (Game.Text("rankFriend_rank"), Game.Text("rankMe_rank")));
		Engine.Run(3.1f);
		Assert.False(Game.Shown("rankChange") || Game.Shown("gameClear"));
		Engine.Run(1);
		Assert.True(Game.Shown("gameClear"));
		Assert.Equal("9000", Game.Text("gameClear_hiScore"));

		// Logged out, no ranking change is reported.
		GlobalSNS.m_isFBLoggedIn = false;
		Assert.False(ui.FacebookRankingChange());
	}

	[Fact]
	public void PostsCreditHalfTheRunsStarsAndFreeStarsOnce()
	{
		LoggedIn();
		// For a run of 40 stars, the high-score and long-distance posts together are expected to
		// add 40, and the high-score button is expected to hide.
		GlobalData.m_starCount = 40;
		Program.Click("FacebookPostHighScore");
		Program.Click("FacebookPostLongDistance");
		Assert.Equal(40, GlobalStorage.m_star);
		Assert.False(Game.Shown("fbHighScorePostButton"));

		Program.Click("OpenShopMenu");
		// The like post adds 300 and switches the shop to its cash panel.
		Program.Click("FacebookPostLike");
		Assert.Equal(340, GlobalStorage.m_star);
		Assert.True(Game.Shown("cashPanel") && !Game.Shown("itemPanel"));
		Assert.Equal("@ 340", Game.Text("shopStar"));
		// Ten seconds later the free-star post adds nothing.
		Engine.Run(10);
		Program.Click("FacebookPostFreeStar");
		Assert.Equal(340, GlobalStorage.m_star);

		// After logout, a post credits nothing.
		Program.Click("FacebookLogout");
		Program.Click("FacebookPostLongDistance");
		Assert.Equal(340, GlobalStorage.m_star);
	}

	[Fact]
	public void TweetGoesOutWithThePicturesPng()
	{
		Game.Start();
		string log = Game.Log(() => Program.Click("PostTwitter"));
		Assert.Contains("TwitterAndroid.init: YOUR_TWITTER_CONSUMER_KEY", log);
		Assert.Contains("I just started playing an awesome game", log);
		// The byte count must match the UI's picture encoded as PNG.
		Assert.Contains("(" + GlobalData.m_player.m_uiManager.m_twitterPic.EncodeToPNG().Length + " bytes of PNG)", log);
	}
}
