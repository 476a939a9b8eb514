/*
 * Runs the game's front end: it switches NGUI panels between main menu, options, shop, stats,
 * pause, game-over and game-clear states, chooses and stops background music, and runs the startup
 * connection and Facebook session checks. At startup a loading screen goes up and a host is
 * pinged. On success a callback chain runs: app token, own profile, score list, gift requests,
 * optional username lookups and pictures, ending in FacebookCheckDone, which hides the screen.
 * Many handlers are reached by name through Invoke, BroadcastMessage, NGUI button messages and the
 * "Success"/"Fail" suffixes that CheckInternet appends, so renaming a method can break a flow
 * without a compile error. Most shared state lives in the static GlobalData, GlobalStorage,
 * GlobalSNS and GlobalStage classes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Prime31;

/// <summary>
/// Every inspector reference below must be assigned; most methods dereference these fields without
/// null checks.
/// </summary>
public class UIManager : MonoBehaviour {
    public AudioSource	m_soundMainMenu;
    /// <summary>
    /// Gameplay tracks are picked by Random.Range(0, 500) / 100, which yields an index from 0 to 4,
    /// so this array needs at least five entries.
    /// </summary>
    public AudioSource[]	m_soundGamePlay;
    public AudioSource	m_soundGameClear;
    public AudioSource	m_soundGameOver;
    public AudioSource	m_soundPowerUp;
    public AudioSource	m_soundPowerDown;
    public AudioSource	m_soundBoxOpen;
    public AudioSource	m_soundBoxStart;
    public AudioSource	m_soundBoxStop;
    
    /// <summary>
    /// Start and SetActiveMainMenu only ever hide this object; nothing in this class shows it.
    /// </summary>
    public GameObject	m_gamemode;
    
	public GameObject	m_mainmenu;
	public GameObject	m_background;
    /// <summary>
    /// Shows the star balance and is rewritten by UpdateStar each time the main menu opens.
    /// </summary>
    public UILabel      m_mainmenu_star;
    
	public GameObject	m_option;
	
	public GameObject	m_shop;
	
	public GameObject	m_how;
	
	public GameObject	m_facebookLoadingScreen;
	
	public GameObject	m_control;
	public GameObject	m_loading;
	public GameObject	m_quit;
	
	public GameObject   m_LVLCheck;
	
	public GameObject	m_popUp;
	public GameObject	m_popUpYes;
	public GameObject	m_popUpNo;
	public GameObject	m_popUpOK;
	
	public GameObject	m_rankingPanel;
	
	public GameObject	m_msgBoxPanel;
	
	public GameObject	m_statPanel;
	/// <summary>
	/// Holds the number of stored gift requests, refreshed after requests are fetched or one is
	/// opened.
	/// </summary>
	public UILabel m_msgCount;
	/// <summary>
	/// The login button and its label are toggled together by SetActiveFBInternet, which also
	/// rewrites the label to say why login is offered.
	/// </summary>
	public GameObject m_fbLoginButton;
	public GameObject m_fbLoginLabel;
	
	public UILabel m_stat_hiScore;
	public UILabel m_stat_longestRun;
	public UILabel m_stat_mostStars;
	public UILabel m_stat_totalPlay;
	public UILabel m_stat_totalDistance;
	public UILabel m_stat_totalStars;
	public UILabel m_stat_totalBossClear;
	public UILabel m_gameCenter_Achievements;
	
	public GameObject m_game_move;
	public GameObject m_game_jump;
	public GameObject m_game_slidemove;
	public GameObject m_game_slidejump;
	public GameObject m_game_bottom;
	public GameObject m_game_left;
	public GameObject m_game_topLeft;
	public GameObject m_game_topRight;
	
	public GameObject   m_gameOver;
	public UILabel m_gameOver_score;
	public UILabel m_gameOver_distance;
	public UILabel m_gameOver_star;
	public UILabel m_gameOver_hiScore;
	public UILabel m_gameOver_maxDistance;
	public GameObject   m_gameClear;
	public UILabel m_gameClear_score;
	public UILabel m_gameClear_distance;
	public UILabel m_gameClear_star;
	public UILabel m_gameClear_hiScore;
	public UILabel m_gameClear_maxDistance;
	/// <summary>
	/// Each tag and achievement array is indexed 0 for the game-over screen and 1 for the
	/// game-clear screen, so each needs two entries.
	/// </summary>
	public UISprite[] m_tagHighScore;
	public UISprite[] m_tagLongDistance;
	public UISprite[] m_tagMostStars;
	public UILabel[] m_newAchievement;
	public UILabel[] m_newAchievementTitle;
	public UISprite[] m_newAchievementTag;
	
	/// <summary>
	/// m_isHighScore gates FacebookRankingChange and, together with m_isLongDistance, the "new"
	/// tags on the result screens; this class never assigns them.
	/// </summary>
	public bool m_isHighScore = false;
	public bool m_isLongDistance = false;
	public bool m_isMostStars = false;
	
	public GameObject	m_pause;
	
	public GameObject	m_rankChange;
	public Rank m_rankFriend;
	public Rank m_rankMe;
	
	public CameraWork	m_camera;
	
	public UILabel m_facebookMsg;
	
	/////////////////////////////////////////////////
	// Tip
	/////////////////////////////////////////////////
	public UILabel	m_loadingTip;
	/// <summary>
	/// Must hold at least one entry, because SetLoadingTip takes a value modulo its length.
	/// </summary>
	public string[]	m_tips;
    
    public GameObject m_fbHighScorePostButton;
    public Texture2D m_twitterPic;
    
    /// <summary>
    /// True while the shop is open, so the back key closes the shop instead of offering to quit.
    /// </summary>
    private bool m_inShop = false;
    /// <summary>
    /// Pointer position captured by GameModeDown and compared against by IsDragged.
    /// </summary>
    private Vector3 m_downPosition;
    /// <summary>
    /// The gameplay track currently chosen; it stays null until the first tutorial or challenge
    /// start, which is why each use checks it.
    /// </summary>
    private AudioSource   m_currentBGM = null;
    /// <summary>
    /// Read before any music starts; when true, tracks are still selected but not played.
    /// </summary>
    private bool m_muteBGM;

    /// <summary>
    /// Static, so the attempt count used by FacebookPostLike survives across instances and is never
    /// reset here; it selects which of four like paths to try.
    /// </summary>
    private static int like = 0;
	/// <summary>
	/// Puts the UI into its initial state before the connection check; the Facebook loading screen
	/// stays up until FacebookCheckDone hides it.
	/// </summary>
	void Start() {
		SetActiveFacebookLoadingScreen( true );
		
		 SetActiveMainMenu( true );
		 NGUITools.SetActive( m_gamemode, false );
		 SetActiveControl( false );
		 
		 SetActiveOption( false );
         SetActiveShop( false );
		 SetActiveStat( false );
		 
		 SetActiveGameHUDControl( false );
		 SetActiveGameOver( false );
		 SetActiveGameClear( false );
		 SetActivePause( false );
		 
		 SetActiveRankingChange( false );
		 
		 // Removes the loading object tagged "nowloading" if the scene has one.
		 GameObject loadingGo = GameObject.FindGameObjectWithTag( "nowloading" );
		 if( loadingGo != null ) {
			Destroy( loadingGo );
		 }
		 
		 // Starts the ping coroutine; store setup, the Facebook session and the rankings all chain
		 // from its result.
		 InitInternet();
	}
	
	///////////////////////////////////////////////////////////////////////
	// Update
	///////////////////////////////////////////////////////////////////////
	void Update () {
		// In Unity the Android back key is reported as Escape, so this is the back-button handler.
		// It pauses a running game, closes the shop, or asks to quit, in that priority; Escape
		// while already paused does nothing.
		if( Input.GetKeyUp( KeyCode.Escape ) ) {
			if( GlobalData.m_isPlaying ) {
				if( !GlobalData.m_player.GetPause() ) {
					Pause();
				}
			} else {
                if(m_inShop) {
                    CloseShopMenu();
                } else {
                    // The popup buttons will send QuitYes and QuitNo by name; the empty string
                    // leaves the OK button hidden.
                    ShowPopUpMsgBox( true, "Would you like to quit?", "QuitYes", "QuitNo", string.Empty );
                }
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	// Popup
	///////////////////////////////////////////////////////////////////////
	
	public void ShowPopUpMsgBox( bool show, string message, string yesFunc, string noFunc, string okFunc ) {
		// Each non-empty handler name is written into the UIButtonMessage of its button, and that
		// button is shown; an empty name hides the button. Pass string.Empty rather than null,
		// since Length is read. Hiding (show false) leaves the previous button setup in place.
		NGUITools.SetActive( m_popUp, show );
		if( show ){
			if( yesFunc.Length > 0 ) {
				NGUITools.SetActive( m_popUpYes, true );
				// The name is sent as a message on click, so it must match an existing method name
				// exactly.
				UIButtonMessage btnMsg = m_popUpYes.GetComponentInChildren<UIButtonMessage>();
				btnMsg.functionName = yesFunc;
			} else {
				NGUITools.SetActive( m_popUpYes, false );
			}
			
			if( noFunc.Length > 0 ) {
				NGUITools.SetActive( m_popUpNo, true );
				UIButtonMessage btnMsg = m_popUpNo.GetComponentInChildren<UIButtonMessage>();
				btnMsg.functionName = noFunc;
			} else {
				NGUITools.SetActive( m_popUpNo, false );
			}
			
			if( okFunc.Length > 0 ) {
				NGUITools.SetActive( m_popUpOK, true );
				UIButtonMessage btnMsg = m_popUpOK.GetComponentInChildren<UIButtonMessage>();
				btnMsg.functionName = okFunc;
			} else {
				NGUITools.SetActive( m_popUpOK, false );
			}
		}
	}
    
    /// <summary>
    /// Wired to the Yes button of the quit popup and to the OK button of the non-genuine notice.
    /// </summary>
    private void QuitYes() {
        Application.Quit();
    }
    
    private void QuitNo() {
        ShowPopUpMsgBox( false, string.Empty, string.Empty, string.Empty, string.Empty );
    }
	
	private void ClosePopUp() {
		ShowPopUpMsgBox( false, string.Empty, string.Empty, string.Empty, string.Empty );
	}
	
	///////////////////////////////////////////////////////////////////////
	// Facebook
	///////////////////////////////////////////////////////////////////////
	public void SetActiveFacebookLoadingScreen( bool b ) {
		NGUITools.SetActive( m_facebookLoadingScreen, b );
	}
	
		
	///////////////////////////////////////////////////////////////////////
	// Loading ( Splash Image )
	///////////////////////////////////////////////////////////////////////
	
	void SetActiveLoading( bool b ) {
		NGUITools.SetActive( m_loading, b );
	}
	
	//////////////////////////////////////////////////
	// For MainMenu
	//////////////////////////////////////////////////
	
	void SetActiveFBInternet( bool fb, bool internet ) {
		// Picks the login prompt from two flags. Both true hides the button and the label. Logged
		// out with internet asks the user to log in. No internet says to connect first. Logged in
		// without internet matches no branch and leaves the widgets as they are.
		if( fb && internet ) {
			NGUITools.SetActive( m_fbLoginButton, false );
			NGUITools.SetActive( m_fbLoginLabel, false );
		} else if( !fb && internet ) {
			m_fbLoginLabel.GetComponent<UILabel>().text = "Log in to Facebook to compete with\nfriends and get free stars.";
			NGUITools.SetActive( m_fbLoginButton, true );
			NGUITools.SetActive( m_fbLoginLabel, true );
		} else if( !fb && !internet ) {
			m_fbLoginLabel.GetComponent<UILabel>().text = "Connect to the internet\nto log in to Facebook";
			NGUITools.SetActive( m_fbLoginButton, true );
			NGUITools.SetActive( m_fbLoginLabel, true );
		}
	}
    
	/// <summary>
	/// Opening the menu also closes the stat, option and message panels, shows the ranking,
	/// refreshes stars and unlocked levels, and swaps gameplay music for the menu theme. The rank
	/// refresh at the end runs on close as well as on open.
	/// </summary>
	void SetActiveMainMenu( bool b ) {
		NGUITools.SetActive( m_mainmenu, b );
		NGUITools.SetActive( m_gamemode, false );
		
		if( b ) {
			NGUITools.SetActive( m_statPanel, false );
			NGUITools.SetActive( m_option, false );
			NGUITools.SetActive( m_msgBoxPanel, false );
			
			SetActiveRanking( true );
		}
		
		m_background.active = b;
		
		if( b ) { //open main menu
			UpdateStar();
			
			// BroadcastMessage reaches every component under this object by method name; with its
			// default options, Unity logs an error if no component has the method.
			BroadcastMessage("InitUnlockLevel");
			
			// The gameplay track is stopped first so that only the menu theme plays.
			if( m_currentBGM != null && m_currentBGM.isPlaying ) {
				m_currentBGM.Stop();
			}
			
			// The isPlaying check keeps the theme from restarting when the menu is reopened while
			// it still plays.
			if( !m_soundMainMenu.isPlaying && !m_muteBGM ) {
				m_soundMainMenu.Play();
			}
		}
		
		GlobalData.m_player.m_rankManager.UpdateUserRank();
	}
	
	void SetActiveMsgBox( bool b ) {
		NGUITools.SetActive( m_msgBoxPanel, b );
	}
	
	/// <summary>
	/// Refreshes the gift-send state before the ranking panel is shown; hiding the panel does no
	/// refresh.
	/// </summary>
	void SetActiveRanking( bool b ) {
		if( b ) {
			GlobalData.m_player.m_rankManager.UpdateUserRankGiftSend();
		}
		
		NGUITools.SetActive( m_rankingPanel, b );
	}
	
	void SetActiveOption( bool b ) {
		NGUITools.SetActive( m_option, b );
	}
	
	void SetActiveShop( bool b ) {
		NGUITools.SetActive( m_shop, b );
	}
	
	void SetActiveStat( bool b ) {
		NGUITools.SetActive( m_statPanel, b );
	}
	
	/// <summary>
	/// The four control widgets are hidden first in every case. ControlSetting then only has to
	/// turn on what the current scheme needs, and turning the HUD off leaves none of them visible.
	/// </summary>
	public void SetActiveGameHUDControl( bool b ) {
		NGUITools.SetActive( m_game_move, false );
		NGUITools.SetActive( m_game_jump, false );
		NGUITools.SetActive( m_game_slidemove, false );
		NGUITools.SetActive( m_game_slidejump, false );
		
		if( b ) {
			ControlSetting();
		}
		
		NGUITools.SetActive( m_game_bottom, b );
		NGUITools.SetActive( m_game_left, b );
		NGUITools.SetActive( m_game_topLeft, b );
		NGUITools.SetActive( m_game_topRight, b );		
	}
	
	/// <summary>
	/// Maps the stored control option to widgets. 1 (set by ControlButton) shows the move and jump
	/// buttons. 2 (ControlTilt) shows the slide widgets, but only in landscape. Any other value,
	/// such as 3 from ControlSwipe, shows none.
	/// </summary>
	void ControlSetting() {
		if( GlobalStorage.m_optionControl == 1 ) {
		NGUITools.SetActive( m_game_move, true );
		NGUITools.SetActive( m_game_jump, true );
		NGUITools.SetActive( m_game_slidemove, false );
		NGUITools.SetActive( m_game_slidejump, false );
		} else if( GlobalStorage.m_optionControl == 2 ) {
			NGUITools.SetActive( m_game_move, false );
			NGUITools.SetActive( m_game_jump, false );
			
			// In portrait, option 2 leaves all four widgets hidden.
			if( GlobalData.m_landscape ) {
				NGUITools.SetActive( m_game_slidemove, true );
				NGUITools.SetActive( m_game_slidejump, true );
			}
		} else {
			NGUITools.SetActive( m_game_move, false );
			NGUITools.SetActive( m_game_jump, false );
			NGUITools.SetActive( m_game_slidemove, false );
			NGUITools.SetActive( m_game_slidejump, false );
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	// Tip
	///////////////////////////////////////////////////////////////////////
	
	void SetLoadingTip() {
		// Random.Range with ints excludes the top, giving 0 to 99, and the modulo maps that onto
		// the array. For example, a roll of 47 with three tips picks index 2. An empty array makes
		// the modulo throw.
		int index = UnityEngine.Random.Range( 0, 100 ) % m_tips.Length;
		m_loadingTip.text = m_tips[index];
	}
	
	///////////////////////////////////////////////////////////////////////
	// Game Load
	///////////////////////////////////////////////////////////////////////
	
	void LoadGame() {
		// Shows a tip on the splash screen and finishes loading three seconds later through Invoke
		// by name.
		SetLoadingTip();
		
		SetActiveLoading( true );
		
		Invoke( "EndLoadGame", 3 );
	}
	
	/// <summary>
	/// Stops the menu theme, clears the tutorial-passed flag and hides the splash. It then starts
	/// the tutorial while m_tutorialON is positive, and challenge mode otherwise.
	/// </summary>
	void EndLoadGame() {
		if( m_soundMainMenu.isPlaying ) {
			m_soundMainMenu.Stop();
		}
		
		GlobalData.m_passTutorial = false;
		
		SetActiveLoading( false );

		if( GlobalStorage.m_tutorialON > 0 ) {
			StartTutorialMode();
		} else {
        	StartChallengeMode();
        }
	}
	
    /// <summary>
    /// Records where the pointer went down, as the reference point for IsDragged.
    /// </summary>
    private void GameModeDown() {
        m_downPosition = Input.mousePosition;
    }

    /// <summary>
    /// Movement of at least a 48th of the screen width counts as a drag. With integer division, a
    /// 960-pixel-wide screen gives a 20-pixel threshold. A screen under 48 pixels wide gives 0, so
    /// any position counts as dragged.
    /// </summary>
    private bool IsDragged() {
        if( (Input.mousePosition - m_downPosition).magnitude < Screen.width / 48 ) {
            return false;
        }
        
        return true;
    }

	/// <summary>
	/// The cameras switch first, then the stage state is set, so E_TUTORIAL is already in place
	/// when RestartGame runs; the HUD and item icons follow.
	/// </summary>
	void StartTutorialMode() {
		m_camera.CamGame();
			
		GlobalData.m_player.CamGame();
		
		GlobalStage.m_stageState = EStageState.E_TUTORIAL;
		GlobalData.m_player.RestartGame();
        SetActiveMainMenu( false );
		SetActiveGameHUDControl( true );
		
		GlobalData.m_player.m_uiHUD.SetItemIcons();
	
		// A new track is drawn only when none is playing, so back-to-back starts keep the current
		// music.
		if( m_currentBGM == null || !m_currentBGM.isPlaying ) {
			// The range 0 to 499 divided by 100 gives 0 to 4; for example, a roll of 347 picks
			// track 3.
			int i = UnityEngine.Random.Range( 0, 500 ) / 100;
            
			m_currentBGM = m_soundGamePlay[i];
		
			if( !m_muteBGM ) {
				m_currentBGM.Play();
			}
		}
	}	
	
	/// <summary>
	/// Follows the same sequence as the tutorial start but with the E_CHALLENGE state, and only
	/// once m_unlockLevel reaches 3.
	/// </summary>
	void StartChallengeMode() {
		m_camera.CamGame();
			
		GlobalData.m_player.CamGame();
		
		// Below unlock level 3 the method returns after the camera switch, leaving the menu and
		// HUD as they were.
		if( GlobalStorage.m_unlockLevel < 3 ) {
			return;
		}
		
		GlobalStage.m_stageState = EStageState.E_CHALLENGE;
		GlobalData.m_player.RestartGame();
        SetActiveMainMenu( false );
		SetActiveGameHUDControl( true );
		
		GlobalData.m_player.m_uiHUD.SetItemIcons();
	
		if( m_currentBGM == null || !m_currentBGM.isPlaying ) {
            
			int i = UnityEngine.Random.Range( 0, 500 ) / 100;
            
			m_currentBGM = m_soundGamePlay[i];
		
			if( !m_muteBGM ) {
				m_currentBGM.Play();
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	// Option Menu
	///////////////////////////////////////////////////////////////////////
	
	void OpenOptionMenu() {
		// InitOption lets the option widgets reload their values before the panel is shown;
		// ResetPosition then lets draggable children reset their scroll.
		BroadcastMessage( "InitOption" );
		
		SetActiveRanking( false );
		
		SetActiveStat( false );
		SetActiveMsgBox( false );
		SetActiveOption( true );
		
		BroadcastMessage( "ResetPosition" );
	}
	
	/// <summary>
	/// Returns both cameras to the menu view and re-enables the player's camera before hiding the
	/// panel.
	/// </summary>
	void CloseOptionMenu() {
		m_camera.CamMain();
			
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera( true );
		
		NGUITools.SetActive( m_option, false );
	}
	
	///////////////////////////////////////////////////////////////////////
	// Shop Menu
	///////////////////////////////////////////////////////////////////////
	
	void OpenShopMenu() {
		// Moves the cameras to the shop and hides the main menu. It also makes sure the menu theme
		// replaces any gameplay track. m_inShop lets the back key close the shop.
		m_camera.CamShop();
			
		GlobalData.m_player.CamShop();
		
		SetActiveMainMenu( false );
		NGUITools.SetActive( m_shop, true );
        
		if( m_currentBGM != null && m_currentBGM.isPlaying ) {
			m_currentBGM.Stop();
		}
		
		if( !m_soundMainMenu.isPlaying && !m_muteBGM ) {
			m_soundMainMenu.Play();
		}
        
        m_inShop = true;
	}

	/// <summary>
	/// Reopens home first, which restores the menu and the login prompt, then hides the shop,
	/// restores the menu cameras and clears m_inShop.
	/// </summary>
	void CloseShopMenu() {
        OpenHomeMenu();
        
		NGUITools.SetActive(m_shop, false );		
		
		m_camera.CamMain();
			
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera( true );
        
        m_inShop = false;
	}
	
	void BuyItem() {
	  
	}
	
	/// <summary>
	/// Shows the main menu, sets the login prompt for the current login and connection state, and
	/// resets the scroll of the ranking list.
	/// </summary>
	void OpenHomeMenu() {
		SetActiveMainMenu( true );
        SetActiveFBInternet( GlobalSNS.m_isFBLoggedIn, GlobalData.m_internetConnection );    
        
        // fix friend ranking below me
        UIDraggablePanel dp = m_rankingPanel.GetComponentInChildren<UIDraggablePanel>();
        if( dp != null ) {
			dp.ResetPosition();
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	// Stat Menu
	///////////////////////////////////////////////////////////////////////
	
	void OpenMessageBoxMenu() {
		// The message, ranking, option and stat panels share one area, so each opener hides the
		// other three; this one also refreshes the gift-request list.
		SetActiveRanking( false );
		SetActiveOption( false );
		SetActiveStat( false );
		SetActiveMsgBox( true );
		
		GlobalData.m_player.m_rankManager.UpdateAppRequest();
	}
	
	/// <summary>
	/// Copies stored totals into the labels before the panel is shown, lets children refresh medals
	/// through UpdateMedal, and resets the scroll once the panel is active.
	/// </summary>
	void OpenStatMenu() {
		m_stat_hiScore.text = GlobalStorage.m_highScore.ToString();
		m_stat_longestRun.text = GlobalStorage.m_maxDistance.ToString();
		m_stat_mostStars.text = GlobalStorage.m_mostStars.ToString();
		m_stat_totalBossClear.text = GlobalStorage.m_totalBossClear.ToString();
		m_stat_totalDistance.text = GlobalStorage.m_totalDistance.ToString();
		m_stat_totalPlay.text = GlobalStorage.m_totalPlay.ToString();
		m_stat_totalStars.text = GlobalStorage.m_totalStars.ToString();
		
		SetActiveRanking( false );
		SetActiveOption( false );
		SetActiveMsgBox( false );
		
		BroadcastMessage("UpdateMedal");
        
		NGUITools.SetActive( m_statPanel, true );
		
		UIDraggablePanel dp = m_statPanel.GetComponentInChildren<UIDraggablePanel>();
        if( dp != null ) {
			dp.ResetPosition();
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	// Game Over
	///////////////////////////////////////////////////////////////////////
	
	public void SetActiveGameOver( bool b ) {
		// On show, this resets the scroll of the result lists, stops the gameplay track and plays
		// the game-over jingle unless it is already playing. Hiding only deactivates the panel.
		NGUITools.SetActive( m_gameOver, b );
		
		// fix achievement & leaderboard windows
        if(b) {
            UIDraggablePanel dp = m_gameOver.GetComponentInChildren<UIDraggablePanel>();
            if( dp != null ) {
	    		dp.ResetPosition();
    		}
		
            if( m_currentBGM != null && m_currentBGM.isPlaying ) {
                m_currentBGM.Stop();
            }
            
            if( !m_soundGameOver.isPlaying ) {
                m_soundGameOver.Play();
            }
	    }
    }
	
	/// <summary>
	/// Restarts the run and replays the current gameplay track from its start; if no track has been
	/// chosen yet, the music step is skipped.
	/// </summary>
	public void GameOverRetry() {
		NGUITools.SetActive( m_gameOver, false );
		
		GlobalData.m_player.RestartGame();
        
        if( m_currentBGM != null ) {
        	if( m_currentBGM.isPlaying ) {
                m_currentBGM.Stop();
            }
            
            m_currentBGM.Play();
        }
        
        GlobalData.m_player.DestroyGhost();
	}

	/// <summary>
	/// Opens the shop here and also broadcasts OpenShopMenu to components under this object; the
	/// player's camera is disabled while in the shop.
	/// </summary>
	public void GameOverShop() {
		OpenShopMenu();
		BroadcastMessage("OpenShopMenu");
		NGUITools.SetActive( m_gameOver, false );
		
		GlobalData.m_player.DestroyGhost();
		GlobalData.m_player.EnableCamera( false );
	}
	
	/// <summary>
	/// Returns to home with the menu cameras active and the player's camera re-enabled.
	/// </summary>
	public void GameOverMenu() {
		OpenHomeMenu();
		NGUITools.SetActive( m_gameOver, false );
		
		GlobalData.m_player.DestroyGhost();
		
		m_camera.CamMain();
			
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera( true );
	}
	
	public void SetGameOverScore( int arg ) {
		m_gameOver_score.text = arg.ToString();
	}
	
	public void SetGameOverDistance( int arg ) {
		m_gameOver_distance.text = arg.ToString();
	}
	
	public void SetGameOverStar( int arg ) {
		m_gameOver_star.text = arg.ToString();
	}

	
	public void SetGameOverHiScore( int arg ) {
		m_gameOver_hiScore.text = arg.ToString();
	}
	
	public void SetGameOverMaxDistance( int arg ) {
		m_gameOver_maxDistance.text = arg.ToString();
	}
	
	/// <summary>
	/// Index 0 targets the game-over screen and index 1 the game-clear screen; each tag is shown
	/// exactly when its flag is set.
	/// </summary>
	public void SetGameOverNewTag( bool isGameOver ) {
		int index = 0;
		
		if( isGameOver ) {
			index = 0;
		} else {
			index = 1;
		}
		
		if( m_isHighScore ) {
			NGUITools.SetActive(m_tagHighScore[index].gameObject, true );
		} else {
			NGUITools.SetActive( m_tagHighScore[index].gameObject, false );
		}
		
		if( m_isLongDistance ) {
			NGUITools.SetActive(m_tagLongDistance[index].gameObject, true );
		} else {
			NGUITools.SetActive( m_tagLongDistance[index].gameObject, false );
		}
	}
	
	/// <summary>
	/// Lists newly earned achievements one per line by looking up each stored index in
	/// m_ArchieveName, so two entries give "First\nSecond\n" with a trailing newline. With none,
	/// the label reads "None" and the achievement tag is hidden.
	/// </summary>
	public void SetGameOverNewAchievement( bool isGameOver ) {
		int index = 0;
		
		if( isGameOver ) {
			index = 0;
		} else {
			index = 1;
		}
		
		m_newAchievement[index].text = string.Empty;
		
		for( int i = 0; i < GlobalAchievement.m_newArchieved.Count; i++ ) {
			int achievementIndex = (int)GlobalAchievement.m_newArchieved[i];
			string achievementName = (string)GlobalAchievement.m_ArchieveName[achievementIndex];
			
			m_newAchievement[index].text += achievementName;
			m_newAchievement[index].text += "\n";
		}
		
		if( GlobalAchievement.m_newArchieved.Count > 0 ) {
			SetAchievementUnlocked( isGameOver, true );
		} else {
			m_newAchievement[index].text = "None";
			SetAchievementUnlocked( isGameOver, false );
		}
	}
	
	/// <summary>
	/// Shows or hides the "new achievement" tag on the screen picked by isGameOver, using the same
	/// 0/1 indexing as the other result-screen helpers.
	/// </summary>
	private void SetAchievementUnlocked( bool isGameOver, bool isExist ) {
		int index = 0;
		
		if( isGameOver ) {
			index = 0;
		} else {
			index = 1;
		}
		
		if( isExist ) {
			NGUITools.SetActive(m_newAchievementTag[index].gameObject, true );
		} else {
			NGUITools.SetActive( m_newAchievementTag[index].gameObject, false );
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	// Game Clear
	///////////////////////////////////////////////////////////////////////
	
	public void SetActiveGameClear( bool b ) {
		// Mirrors SetActiveGameOver, using the game-clear panel and jingle.
		NGUITools.SetActive( m_gameClear, b );
		
		// fix achievement & leaderboard windows
        if(b) {
            UIDraggablePanel dp = m_gameClear.GetComponentInChildren<UIDraggablePanel>();
            if( dp != null ) {
	    		dp.ResetPosition();
    		}
		
            if( m_currentBGM != null && m_currentBGM.isPlaying ) {
                m_currentBGM.Stop();
            }
            
            if( !m_soundGameClear.isPlaying ) {
                m_soundGameClear.Play();
            }
	    }
    }
	
	/// <summary>
	/// Same retry sequence as GameOverRetry, for the clear screen.
	/// </summary>
	public void GameClearRetry() {
		NGUITools.SetActive( m_gameClear, false );
		
		GlobalData.m_player.RestartGame();
        
        if( m_currentBGM != null ) {
        	if( m_currentBGM.isPlaying ) {
                m_currentBGM.Stop();
            }
            
            m_currentBGM.Play();
        }
        
        GlobalData.m_player.DestroyGhost();
	}

	/// <summary>
	/// Same shop transition as GameOverShop, for the clear screen.
	/// </summary>
	public void GameClearShop() {
		OpenShopMenu();
		BroadcastMessage("OpenShopMenu");
		NGUITools.SetActive( m_gameClear, false );
		
		GlobalData.m_player.DestroyGhost();
		GlobalData.m_player.EnableCamera( false );
	}
	
	/// <summary>
	/// Same return-home sequence as GameOverMenu, for the clear screen.
	/// </summary>
	public void GameClearMenu() {
		OpenHomeMenu();
		NGUITools.SetActive( m_gameClear, false );
		
		GlobalData.m_player.DestroyGhost();
		
		m_camera.CamMain();
			
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera( true );
	}
	
	public void SetGameClearScore( int arg ) {
		m_gameClear_score.text = arg.ToString();
	}
	
	public void SetGameClearDistance( int arg ) {
		m_gameClear_distance.text = arg.ToString();
	}
	
	public void SetGameClearStar( int arg ) {
		m_gameClear_star.text = arg.ToString();
	}

	
	public void SetGameClearHiScore( int arg ) {
		m_gameClear_hiScore.text = arg.ToString();
	}
	
	public void SetGameClearMaxDistance( int arg ) {
		m_gameClear_maxDistance.text = arg.ToString();
	}
	
	///////////////////////////////////////////////////////////////////////
	// Ranking Change
	///////////////////////////////////////////////////////////////////////
	
	private void SetActiveRankingChange( bool b ) {
		// Showing the panel plays its animation once and schedules SwapRank three seconds later.
		Debug.Log("SetActiveRankingChange()");
		NGUITools.SetActive( m_rankChange, b );
		
		if( b ) {
			m_rankChange.animation.wrapMode = WrapMode.Once;
			m_rankChange.animation.Play();
			Invoke( "SwapRank", 3 );
		}
	}
	
	/// <summary>
	/// Closes the rank-change panel and has the player run GameClear one second later, so the clear
	/// screen follows the animation.
	/// </summary>
	private void SetActiveRankingChangeEnd() {
		SetActiveRankingChange( false );
		GlobalData.m_player.Invoke( "GameClear", 1 );
	}
	
	/// <summary>
	/// Runs three seconds into the animation, rewrites both rank labels and schedules the end step
	/// three seconds later.
	/// </summary>
	private void SwapRank() {
		int rankFriend = System.Convert.ToInt32( m_rankFriend.m_rank.text );
		int rankMe = System.Convert.ToInt32( m_rankFriend.m_rank.text ) + 1;
		
		m_rankFriend.SetRank( rankMe.ToString() );
		m_rankMe.SetRank( rankFriend.ToString() );
		
		Invoke( "SetActiveRankingChangeEnd", 3 );
	}
	
	/// <summary>
	/// Returns true only when it starts the rank-change sequence. That needs a logged-in user, a
	/// new high score, and a friend passed according to GetPassedUser. The timeline is: animation,
	/// SwapRank at 3 s, end step at 6 s, GameClear at 7 s. On false, nothing is scheduled.
	/// </summary>
	public bool FacebookRankingChange() {
		Debug.Log("FacebookRankingChange()");
		
		if( !GlobalSNS.m_isFBLoggedIn ) {
			return false;
		}
		
		if( m_isHighScore == false ) {
			return false;
		}
		
		// Looks up the friend passed by the stored high score; the fields read are rank, id, name
		// and score.
		Hashtable hash = GlobalSNS.GetPassedUser( GlobalStorage.m_highScore );
		
		if( hash != null ) {
			m_rankFriend.SetRank( hash["rank"].ToString() );
			m_rankFriend.SetIdUserName(  hash["id"].ToString(), hash["name"].ToString() );
			m_rankFriend.SetUserScore( hash["score"].ToString() );
			
			// Pictures come only from the cache; no download starts here, so a missing picture
			// leaves the panel's picture unchanged.
			Texture2D tex = GlobalSNS.GetPicture( hash["id"].ToString() );
            
            if( tex ) {
                m_rankFriend.SetPicture( tex );
            }
		} else {
			return false;
		}
		
		// The user's own entry is looked up by user id, and its score shows the local high score
		// rather than the server value.
		hash = GlobalSNS.GetUser( GlobalSNS.m_userID );
        
        if( hash != null ) {
            m_rankMe.SetRank( hash["rank"].ToString() );
            m_rankMe.SetIdUserName(  hash["id"].ToString(), hash["name"].ToString() );
            m_rankMe.SetUserScore( GlobalStorage.m_highScore.ToString() );
            
            Texture2D tex = GlobalSNS.GetPicture( hash["id"].ToString() );
            
            if( tex ) {
                m_rankMe.SetPicture( tex );
            }
        }
		
		SetActiveRankingChange( true );
		return true;
	}
	
	///////////////////////////////////////////////////////////////////////
	// Pause
	///////////////////////////////////////////////////////////////////////
	
	public void SetActivePause( bool b ) {
		NGUITools.SetActive( m_pause, b );
	}
	
	/// <summary>
	/// Pauses the player and, if a track is playing, pauses it too; with m_optionSound at 1, the
	/// whole audio listener is also paused and muted.
	/// </summary>
	public void Pause() {
		SetActivePause( true );
		GlobalData.m_player.Pause();
		
		if( m_currentBGM != null && m_currentBGM.isPlaying ) {
			m_currentBGM.Pause();
			
			if( GlobalStorage.m_optionSound == 1 ) {
				AudioListener.pause = true;
				AudioListener.volume = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Hides the pause panel and reaches the player through the same Pause call used when pausing.
	/// The listener is restored only when a paused track resumes here.
	/// </summary>
	void PauseResume() {
		SetActivePause( false );
		GlobalData.m_player.Pause();
		
		if( m_currentBGM != null && !m_currentBGM.isPlaying ) {
			m_currentBGM.Play();
			
			if( GlobalStorage.m_optionSound == 1 ) {
				AudioListener.pause = false;
				AudioListener.volume = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Restarts the run and replays the track from the start, restoring the listener when
	/// m_optionSound is 1.
	/// </summary>
	void PauseRetry() {
		SetActivePause( false );
		
		GlobalData.m_player.RestartGame();
		
		if( m_currentBGM != null ) {
			m_currentBGM.Stop();
			m_currentBGM.Play();
			
			if( GlobalStorage.m_optionSound == 1 ) {
				AudioListener.pause = false;
				AudioListener.volume = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Leaves a run for home. The restart resets the player, and clearing m_isPlaying stops the
	/// back key from pausing. The listener is restored regardless of the music state, and the
	/// cameras return to the menu.
	/// </summary>
	void PauseMenu() {
		GlobalData.m_player.RestartGame();
		GlobalData.m_isPlaying = false;
		
		SetActiveGameHUDControl( false );
		
		OpenHomeMenu();
		
		SetActivePause( false );
		
		if( GlobalStorage.m_optionSound == 1 ) {
			AudioListener.pause = false;
			AudioListener.volume = 1.0f;
		}

		m_camera.CamMain();
			
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera( true );
	}
	
	///////////////////////////////////////////////////////////////////////
	// Star
	///////////////////////////////////////////////////////////////////////
	
	public void UpdateStar() {
        // The label shows "@ " followed by the balance, for example "@ 250".
        m_mainmenu_star.text = "@ " + GlobalStorage.m_star;
	}
    
    /// <summary>
    /// Lets shop components refresh their star displays through UpdateStarShopEx.
    /// </summary>
    public void UpdateStarShop() {
        Debug.Log("UIManager::UpdateStarShop");
        BroadcastMessage("UpdateStarShopEx");
    }
	
	///////////////////////////////////////////////////////////////////////
	// Sound
	///////////////////////////////////////////////////////////////////////
	
	
	public void PlaySoundPowerUp() {
	  // Each effect plays only if it is not already playing, so repeated triggers don't restart
	  // it.
	  if( !m_soundPowerUp.isPlaying ) {
	    	m_soundPowerUp.Play();
		}
	}
	
	public void PlaySoundPowerDown() {
		if( !m_soundPowerDown.isPlaying ) {
	    	m_soundPowerDown.Play();
		}
	}
	
	public void PlaySoundBoxOpen() {
		if( !m_soundBoxOpen.isPlaying ) {
	    	m_soundBoxOpen.Play();
		}
	}
	
	/// <summary>
	/// The box sounds form a sequence: starting cuts off the opening sound, and stopping cuts off
	/// the start sound before the stop sound plays.
	/// </summary>
	public void PlaySoundBoxStart() {
	   if( m_soundBoxOpen.isPlaying ) {
			m_soundBoxOpen.Stop();
		}
	
		if( !m_soundBoxStart.isPlaying ) {
	    	m_soundBoxStart.Play();
		}
	}
	
	public void PlaySoundBoxStop() {
	  if( m_soundBoxStart.isPlaying ) {
			m_soundBoxStart.Stop();
		}
	
		if( !m_soundBoxStop.isPlaying ) {
	    	m_soundBoxStop.Play();
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	// PurchaseInProgress
	///////////////////////////////////////////////////////////////////////
	
	public void OpenPurchaseInProgress() {
		// Shop components show their purchase-progress view through this broadcast.
		BroadcastMessage( "OpenPurchaseInProgressShop" );
	}
	
	/// <summary>
	/// Closing hides the progress view and then asks components to reopen the panel that was
	/// showing before.
	/// </summary>
	public void ClosePurchaseInProgress() {
        Debug.Log("UIManager::ClosePurchaseInProgress()");
		BroadcastMessage( "ClosePurchaseInProgressShop" );
        BroadcastMessage( "OpenPreviousPanel" );
	}
	
	///////////////////////////////////////////////////////////////////////
	// Reset
	///////////////////////////////////////////////////////////////////////
	
	public void ResetGameCenter() {
	}

	/// <summary>
	/// Clears every stored preference and writes the empty set immediately.
	/// </summary>
	public void ResetSavedData() {
		PlayerPrefsEx.DeleteAll();
		PlayerPrefsEx.Save();
	}
	
	public void ShowHiddenButton() {
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	// Control
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	private void SetActiveControl( bool b ) {
		NGUITools.SetActive( m_control, b );
	}
	
	/// <summary>
	/// Each control choice stores its number in GlobalStorage and under "OptionControl", saves at
	/// once, and closes the chooser; ControlSetting reads the same number.
	/// </summary>
	private void ControlButton() {
		GlobalStorage.m_optionControl = 1;
		PlayerPrefsEx.SetInt( "OptionControl", 1 );
		PlayerPrefsEx.Save();
		
		SetActiveControl( false );
	}
	
	private void ControlTilt() {
		GlobalStorage.m_optionControl = 2;
		PlayerPrefsEx.SetInt( "OptionControl", 2 );
		PlayerPrefsEx.Save();
		
		SetActiveControl( false );
	}
	
	private void ControlSwipe() {
		GlobalStorage.m_optionControl = 3;
		PlayerPrefsEx.SetInt( "OptionControl", 3 );
		PlayerPrefsEx.Save();
		
		SetActiveControl( false );
	}
	
	/// <summary>
	/// Facebook features below require both the connection flag and the login flag.
	/// </summary>
	private bool IsInternetFBAvailable() {
		if( GlobalData.m_internetConnection && GlobalSNS.m_isFBLoggedIn ) {
			return true;
		}
		return false;
	}
    
    /// <summary>
    /// Initializes Google Play billing with the key string; it is called after a successful startup
    /// ping and before a forced login.
    /// </summary>
    private void InitStoreKit() {
        string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        
        GoogleIAB.init(base64EncodedPublicKey);
    }
	
	/// <summary>
	/// End point of every startup and refresh chain, and it always clears m_fbProcessing. After the
	/// first start it only hides the loading screen. On the first start, a pending score-post flag
	/// is consumed and nothing else happens. Otherwise the first start ends here by opening the
	/// control chooser, hiding the loading screen and running Unity's genuine-install check.
	/// </summary>
	private void FacebookCheckDone() {
		GlobalData.m_fbProcessing = false;

		if( !GlobalData.m_fbFirstStart ) {
			SetActiveFacebookLoadingScreen( false );
			return;
		}
		
		// A score post during the first start leaves the loading screen up; that post's own
		// refresh chain reaches this method again once the flag is cleared.
		if( GlobalData.m_fbPostScore ) {
			GlobalData.m_fbPostScore = false;
			return;
		}

		Debug.Log("FacebookCheckDone");
		GlobalData.m_fbFirstStart = false;
		SetActiveControl( true );
		SetActiveFacebookLoadingScreen( false );
		
		if( Application.genuineCheckAvailable ) {
			Debug.Log("Application.genuineCheckAvailable");
			if( Application.genuine ) {
				Debug.Log("Application.genuine");
			} else {
				// The only button is OK, and it is wired to QuitYes, so the app closes after the
				// notice.
				ShowPopUpMsgBox( true, "This App seems to be\na non-genuine app.\n", string.Empty, string.Empty, "QuitYes" );
			}
		}
	}
    
    /// <summary>
    /// The coroutine is started by name, which is what lets it be stopped by the same name.
    /// </summary>
    public void InitInternet() {
		StartCoroutine( "InitInternetCoroutine" );
	}
    
	/// <summary>
	/// Pings a host and waits at most three seconds, measured by summing frame times. On success it
	/// marks the connection, initializes billing and starts FacebookInit. On failure it shows the
	/// offline prompts and schedules FacebookCheckDone after two seconds, so startup still
	/// finishes.
	/// </summary>
	IEnumerator InitInternetCoroutine() {
		Debug.Log("InitInternetCoroutine()");
		float timeTaken = 0.0f;
		float maxTime = 3.0f;
		bool pingFailed = false;
		
		Ping ping = new Ping("www.google.com");
		timeTaken = 0.0f;
		
		// One check runs per frame; at 60 frames per second, the three-second limit is about 180
		// frames.
		while( !ping.isDone) {
			timeTaken += Time.deltaTime;
			
			if( timeTaken > maxTime ) {
				pingFailed = true;
				break;
			}
			yield return null;
		}
		
		Debug.Log("ping.isDone: " + ping.isDone );
        Debug.Log("ping.ip: " + ping.ip );
		Debug.Log("ping.time: " + ping.time );
        Debug.Log("timeTaken: " + timeTaken );
        
        // A negative ping time or a timeout counts as failure; the ping is released on both
        // branches.
        if( ping.time < 0 || pingFailed ) {
			ping.DestroyPing();
			GlobalData.m_internetConnection = false;
			
            m_facebookMsg.text = "NO Internet";
            SetActiveFBInternet( false, false );
            Invoke( "FacebookCheckDone", 2 );
		} else if( ping.isDone && ping.time > 0 && timeTaken <= maxTime ) {
			ping.DestroyPing();
            GlobalData.m_internetConnection = true;
			
            m_facebookMsg.text = "Internet OK";
            InitStoreKit();
            FacebookInit();
			Debug.Log("GlobalData.m_internetConnection = true");
		}
		
		
		StopCoroutine( "InitInternetCoroutine" );
		yield return null;
	}
    
	/// <summary>
	/// Pings, then invokes func + "Success" or func + "Fail" on this component. func must therefore
	/// be a prefix for which both methods exist; for example, "FBLoginButton" leads to
	/// FBLoginButtonSuccess or FBLoginButtonFail.
	/// </summary>
	public void CheckInternet( string func ) {
		StartCoroutine( "CheckInternetCoroutine", func );
	}
	
	/// <summary>
	/// Uses the same timing as InitInternetCoroutine; a failure here also clears the login flag
	/// before the Fail handler runs.
	/// </summary>
	IEnumerator CheckInternetCoroutine( string func ) {
		Debug.Log("CheckInternetCoroutine()");
		float timeTaken = 0.0f;
		float maxTime = 3.0f;
		bool pingFailed = false;
		
        m_facebookMsg.text = "Connecting...";
        
		Ping ping = new Ping("www.google.com");
		timeTaken = 0.0f;
		
		while( !ping.isDone) {
			timeTaken += Time.deltaTime;
			
			if( timeTaken > maxTime ) {
				pingFailed = true;
				break;
			}
			yield return null;
		}
		
        Debug.Log("ping.isDone: " + ping.isDone );
        Debug.Log("ping.ip: " + ping.ip );
		Debug.Log("ping.time: " + ping.time );
        Debug.Log("timeTaken: " + timeTaken );
        
        if( ping.time < 0 || pingFailed ) {
            ping.DestroyPing();
            
            m_facebookMsg.text = "NO Internet";
            GlobalData.m_internetConnection = false;
            GlobalSNS.m_isFBLoggedIn = false;
            
            // Invoke resolves the handler by name, which is what makes the suffix scheme work.
            Invoke( func + "Fail", 0 );
            
            Debug.Log("GlobalData.m_internetConnection = false");
		} else if( ping.isDone && ping.time > 0 && timeTaken <= maxTime ) {
            ping.DestroyPing();
            
            GlobalData.m_internetConnection = true;
            
            Invoke( func + "Success", 0 );
            
            Debug.Log("GlobalData.m_internetConnection = true");
		}
		
		
		StopCoroutine( "CheckInternetCoroutine" );
		yield return null;
	}
	
	/// <summary>
	/// Second half of a manual login: with the connection confirmed, billing is initialized and
	/// login runs with forced set, so the ping is not repeated.
	/// </summary>
	private void FBLoginButtonSuccess() {
        InitStoreKit();
		FacebookLoginForced( true );
	}
	
	/// <summary>
	/// The connection check failed: this shows the offline prompt and drops the loading screen.
	/// </summary>
	private void FBLoginButtonFail() {
		SetActiveFBInternet( false, false );
		SetActiveFacebookLoadingScreen( false );
	}
	
	//--------------------------------------------------------------
	// Facebook 
	//--------------------------------------------------------------	
	public void FacebookInit( bool forceLogin = false ) {
		// With a valid session, this fetches an app access token; its callback marks the user
		// logged in and continues with FacebookMe. Without one, it shows the login prompt, then
		// either starts a read-permission login (forceLogin) or ends the check after one second.
		Debug.Log(">>>>>>>>>> FacebookInit() " + forceLogin );
		m_facebookMsg.text = "Connecting...";
		GlobalData.m_fbLoginStart = false;
		GlobalData.m_fbProcessing = true;
		
		FacebookAndroid.init( true );
		Debug.Log(">>>>>>>>>> FacebookBinding.init()");
		
		bool isLoggedIn = FacebookAndroid.isSessionValid();
		if( isLoggedIn ) {
			Debug.Log(">>>>>>>>>> Session Valid");
			string sessionToken = FacebookAndroid.getAccessToken();
			
            Debug.Log("AAA1");
			// This callback is the only place on this path where m_isFBLoggedIn becomes true; the
			// rest of the chain runs from inside it.
			Facebook.instance.getAppAccessToken(
				GlobalSNS.m_appID,
				GlobalSNS.m_appSecret,
				(string appToken) => {
					GlobalSNS.m_isFBLoggedIn = true;
					GlobalSNS.m_appAccessToken = appToken;
					
					m_facebookMsg.text = "Connected";
					SetActiveFBInternet( true, true );
					
					FacebookMe();
				}
			);
            Debug.Log("AAA2");
		} else {
			Debug.Log(">>>>>>>>>> Session InValid");
			GlobalSNS.m_isFBLoggedIn = false;
			m_facebookMsg.text = "No facebook\nConnection";
			SetActiveFBInternet( false, true );
			
			if( forceLogin ) {
				Debug.Log("if( forceLogin )");
				GlobalData.m_fbLoginStart = true;
				SetActiveFacebookLoadingScreen( false );
				FacebookLoginForced( true );
			} else {
				Invoke( "FacebookCheckDone", 1 );
			}
		}
	}
	
	/// <summary>
	/// Undoes a failed login: the logout resets login state and the local high score, then the
	/// loading screen and both progress flags are cleared.
	/// </summary>
	public void FacebookLoginFail() {
		FacebookLogout();
		
		SetActiveFacebookLoadingScreen( false );
		
		GlobalData.m_fbLoginStart = false;
		GlobalData.m_fbProcessing = false;
	}
	
	public void FacebookLogin() {
		Debug.Log("FacebookLogin()");
		FacebookLoginForced();
	}
	
	/// <summary>
	/// Without forced, it only shows the loading screen and pings with the prefix FBLoginButton.
	/// FBLoginButtonSuccess comes back here with forced set to do the real login with read
	/// permissions.
	/// </summary>
	public void FacebookLoginForced( bool forced = false ) {
		Debug.Log("FacebookLogin() " + forced );
		Debug.Log("GlobalData.m_internetConnection== " + GlobalData.m_internetConnection );
        
        if( !forced ) {
            SetActiveFacebookLoadingScreen( true );
            CheckInternet("FBLoginButton");
            return;
        }
        
        Debug.Log("FacebookLogin() 2");
		SetActiveFacebookLoadingScreen( true );
		
		GlobalData.m_fbLoginStart = true;
		GlobalData.m_fbProcessing = true;
        
        FacebookAndroid.init( true );
		Debug.Log("GlobalData.m_fbLoginStart: " + GlobalData.m_fbLoginStart );
        
		FacebookAndroid.loginWithReadPermissions(new string[]
		{
			"email",
			"user_birthday",
			"user_activities",
			"user_games_activity"
		});
	}
	
	/// <summary>
	/// Asks for publish permission on top of the current session; m_fbLoginStart and m_fbProcessing
	/// mark the request as in progress.
	/// </summary>
	public void FacebookLoginPublish() {
		Debug.Log("FacebookLoginPublish()");
		GlobalData.m_fbLoginStart = true;
		GlobalData.m_fbProcessing = true;
        
        string publish = "publish_actions";
        
        string[] perms = { publish };
		FacebookAndroid.reauthorizeWithPublishPermissions( perms, FacebookSessionDefaultAudience.Everyone );
	}
	
	/// <summary>
	/// Logs out, falls back to the local high score stored under "HighScore" (0 if absent), and
	/// refreshes the ranking and request lists.
	/// </summary>
	public void FacebookLogout() {
		GlobalData.m_fbLogout = true;
		FacebookAndroid.logout();
		GlobalSNS.m_isFBLoggedIn = false;
		GlobalStorage.m_highScore = PlayerPrefsEx.GetInt( "HighScore", 0 );
		GlobalData.m_player.m_rankManager.UpdateUserRank();
		GlobalData.m_player.m_rankManager.UpdateAppRequest();
	}
	
	/// <summary>
	/// First graph request of the chain; its handler stores the user's id, name and username and
	/// continues with FacebookScores.
	/// </summary>
	public void FacebookMe() {
		Debug.Log("FacebookMe()");
		m_facebookMsg.text = "Loading\nMy Info...";
		GlobalData.m_fbProcessing = true;
		Facebook.instance.graphRequest("me", FacebookMeHandler );		
		
		Debug.Log("FacebookMe() 4");
	}
	
	/// <summary>
	/// A failed or empty response ends the chain through FacebookCheckDone two seconds later.
	/// </summary>
	void FacebookMeHandler( string error, object result ) {
		Debug.Log("FacebookMe() 1");
		if( error != null || result == null ) {
			Debug.Log("FacebookMe() 2");
			Invoke( "FacebookCheckDone", 2 );
			return;
		}
		Debug.Log("FacebookMe() 3");
		Hashtable dataTable = result as Hashtable;
		
		GlobalSNS.m_userID = dataTable["id"].ToString();
		GlobalSNS.m_name = dataTable["name"].ToString();
		GlobalSNS.m_userName =dataTable["username"].ToString();
		
		Debug.Log("me Graph Request finished: " + GlobalSNS.m_userID );
		
		FacebookScores();
	}
	
	/// <summary>
	/// Requests the friend list; its handler only logs errors, so no friend data is stored here.
	/// </summary>
	public void FacebookFriendList() {
		m_facebookMsg.text = "Loading\nFriends...";
        GlobalData.m_fbProcessing = true;
		Facebook.instance.getFriends(completionHandlerFriendList );
	}	
	
	private void completionHandlerFriendList( string error, object result ) {
		if( error != null ) {
			Debug.LogError(error);
		}
	}
	
	//-------------------
	// Score API
	//-------------------
	
	public void FacebookPostScore( int score, bool forced = false ) {
		// m_fbPostScore is raised first, even when the post is skipped. Scores not above the last
		// posted m_fbScore are skipped unless forced. For example, with 1200 posted, 1000 is
		// skipped, while 1500 updates m_fbScore and goes through CheckInternet to
		// FacebookPostScoreSuccess or FacebookPostScoreFail.
		Debug.Log("FacebookPostScore() " + score.ToString() );
		Debug.Log("FB Hi-score: " + GlobalSNS.m_fbScore);
		Debug.Log("Hi-score: " + GlobalStorage.m_highScore);
        
		GlobalData.m_fbPostScore = true;
        
		if( score <= GlobalSNS.m_fbScore && !forced ) {
			return;
		}
		
		GlobalSNS.m_fbScore = score;
		
        CheckInternet( "FacebookPostScore" );
	}
	
	/// <summary>
	/// Posts the stored score to me/scores and shows the loading screen; a successful reply reloads
	/// the rankings.
	/// </summary>
	private void FacebookPostScoreSuccess() {
        m_facebookMsg.text = "Updating\nNew Score...";
		GlobalData.m_fbProcessing = true;
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("score", GlobalSNS.m_fbScore.ToString() );
		Facebook.instance.graphRequest("me/scores", Prime31.HTTPVerb.POST, dict, completionHandlerPostScore );
        
        SetActiveFacebookLoadingScreen( true );
	}
    
    /// <summary>
    /// A failed connection check is treated as offline: login state is cleared, the session is
    /// logged out, the offline prompt is shown and the chain is closed through FacebookCheckDone.
    /// </summary>
    private void FacebookPostScoreFail() {
		GlobalData.m_fbPostScore = false;
		
		GlobalData.m_internetConnection = false;
		GlobalSNS.m_isFBLoggedIn = false;
		FacebookAndroid.logout();
		
        m_facebookMsg.text = "NO Internet";
        SetActiveFBInternet( false, false );
        Invoke( "FacebookCheckDone", 2 );
    }
	
	/// <summary>
	/// Failure clears both flags and hides the loading screen; success refreshes the rankings
	/// through FacebookScores, whose chain ends in FacebookCheckDone.
	/// </summary>
	void completionHandlerPostScore( string error, object result ) {
		if( error != null ) {
			Debug.LogError(error);
		}
		
		Debug.Log("completionHandlerPostScore");
		if( error != null || result == null ) {
			
			Debug.Log("if( error != null || result == null )");
			GlobalData.m_fbPostScore = false;
			GlobalData.m_fbProcessing = false;
            SetActiveFacebookLoadingScreen( false );
			return;
		}
		
		FacebookScores();
	}
	
	
	public void FacebookGetScore() {
        Facebook.instance.getScores( GlobalSNS.m_userID, completionHandlerGetScore );
	}
    
    void completionHandlerGetScore( string error, object result ) {
        if( error != null ) {
            Debug.LogError( error );
        }
    }
	
	//-----------------------
	// App Request API
	//-----------------------
	public void FacebookAppRequest() {
		// Opens the request dialog to invite friends; requests carrying "INVITATION" are later
		// ignored by FacebookAppRequestReceiveHandler.
		if( !IsInternetFBAvailable() ) {
			return;
		}
		
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add( "app_id", GlobalSNS.m_appID );
		dict.Add( "message", "Let's Play Dino Boy!" );
		dict.Add( "data", "INVITATION" );
		FacebookAndroid.showDialog( "apprequests", dict );
	}
	
	/// <summary>
	/// Sends a gift to one recipient; the "GIFT" data value is what
	/// FacebookAppRequestReceiveHandler keeps.
	/// </summary>
	public void FacebookAppRequest(string id ) {
		if( !IsInternetFBAvailable() ) {
			return;
		}
		
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add( "app_id", GlobalSNS.m_appID );
		dict.Add( "to", id );
		dict.Add( "message", "I've got a gift for you!" );
		dict.Add( "data", "GIFT" );
		FacebookAndroid.showDialog( "apprequests", dict );
	}
	
	/// <summary>
	/// Deletes a request on the server. The id is kept in GlobalSNS because the handler receives
	/// only the error and the result.
	/// </summary>
	public void FacebookAppRequestOpen( string msg_id ) {
		if( !IsInternetFBAvailable() ) {
			return;
		}
		
		string queryString = msg_id + "?" + Facebook.instance.accessToken + "&method=delete";
		
		Debug.Log("FacebookAppRequestOpen()");
		Debug.Log( msg_id );
        GlobalSNS.m_msgIdToRemove = msg_id;
        Facebook.instance.graphRequest( queryString, Prime31.HTTPVerb.POST, FacebookAppRequestOpenHandler );
	}
	
	/// <summary>
	/// On success, this removes the request locally, refreshes the list and count, fetches again
	/// when more than 10 remain, and asks children to open the gift box.
	/// </summary>
	void FacebookAppRequestOpenHandler( string error, object result ) {
		Debug.Log("FacebookAppRequestOpenHandler");
		if( error != null ) {
			Debug.LogError(error);
		}
		
		if( error != null ) {
			return;
		}
		
		if( result == null ) {
			return;
		}
		
		GlobalSNS.RemoveAppRequestByMsgId( GlobalSNS.m_msgIdToRemove );
		GlobalData.m_player.m_rankManager.UpdateAppRequest();
		m_msgCount.text = GlobalSNS.GetAppRequestsCount().ToString();
		if( GlobalSNS.GetAppRequestsCount() > 10 ) {
			FacebookAppRequestReceive();
		}
		
		FacebookGiftBox();
	}
	
	public void FacebookGiftBox() {
		if( !IsInternetFBAvailable() ) {
			return;
		}
		
		BroadcastMessage( "OpenGiftBox" );
	}
	
	//-----------------------
	// Graph API
	//-----------------------
	public void FacebookScores() {
		// Loads the app's score list; its handler rebuilds the user list and continues with
		// FacebookAppRequestReceive.
		Debug.Log("FacebookScores()");
		if( !IsInternetFBAvailable() ) {
			return;
		}
		Debug.Log("FacebookScores()2");
		GlobalData.m_fbProcessing = true;
		m_facebookMsg.text = "Loading\nRankings...";
		string queryString = GlobalSNS.m_appID + "/scores?fields=score";
        Facebook.instance.graphRequest( queryString, Prime31.HTTPVerb.GET, FacebookScoresHandler );
	}
	
	void FacebookScoresHandler( string error, object result ) {
		Debug.Log("FacebookScoresHandler");
		if( error != null ) {
			Debug.LogError(error);
		}
		
		if( error != null || result == null ) {
            Invoke( "FacebookCheckDone", 2 );
			return;
		}
		
		// The user list is cleared before it is refilled, so it mirrors only the latest response.
		GlobalSNS.RemoveAllUsers();
		
		IDictionary dict = result as IDictionary;
        IList data = dict["data"] as IList;
        
        // Rank is the 1-based position in the response, so the third entry gets rank 3.
        int index = 1;

        foreach( IDictionary d in data ) {
            IDictionary user = d["user"] as IDictionary;
            GlobalSNS.AddUser( index, user["id"].ToString(), user["name"].ToString(), d["score"].ToString() );
            index++;
        }
		
		FacebookAppRequestReceive();
	}
	
	/// <summary>
	/// Fetches incoming requests; the handler keeps the gifts, resolves usernames and finishes the
	/// chain.
	/// </summary>
	public void FacebookAppRequestReceive() {
		if( !IsInternetFBAvailable() ) {
			return;
		}
		
		GlobalData.m_fbProcessing = true;
		string queryString = GlobalSNS.m_userID + "/apprequests?" + Facebook.instance.accessToken;
		
		Debug.Log("FacebookAppRequestReceive()");
		Debug.Log( GlobalSNS.m_userID + "/apprequests" );
        Facebook.instance.graphRequest( queryString, Prime31.HTTPVerb.GET, FacebookAppRequestReceiveHandler );
	}
	
	void FacebookAppRequestReceiveHandler( string error, object result ) {
		Debug.Log("FacebookAppRequestReceiveHandler");
		if( error != null ) {
			Debug.LogError(error);
		}
		
		if( error != null ) {
			return;
		}
		
		if( result == null ) {
			return;
		}
		
		// Stored requests are replaced, not merged.
		GlobalSNS.RemoveAllAppRequests();
		
		IDictionary dict = result as IDictionary;
        IList data = dict["data"] as IList;
        

        foreach( IDictionary d in data ) {
            // Only gifts are kept; invitations and any other data values are skipped.
            if( d["data"].ToString() == "GIFT" ) {
				IDictionary from = d["from"] as IDictionary;
            	GlobalSNS.AddAppRequest( d["id"].ToString(), from["id"].ToString(), from["name"].ToString(), d["data"].ToString(), d["created_time"].ToString() );
			}
        }
        
        m_msgCount.text = GlobalSNS.GetAppRequestsCount().ToString();
		
		Debug.Log("<<<<<<<<<<<<<");
        
        // 닉네임이 한글인 경우 닉네임이 깨져서 저장되는 문제가 있다.
        // 깨지는 이유는 잘 모르겠고, 해결책으로 id를 이용해서 닉네임을 알아내도록 구현했다.
        // 다만 닉네임을 가져오는 경우 GraphAPI Request가 추가로 발생하므로 최대한 개수를 줄여서 알아내도록 한다.
        // ( 예를 들면, 10명의 사용자 중 닉네임이 한글인 사용자가 3명인 경우 3번의 GraphAPI Request가 발생함, 서버에 부담 적용 )
        
        GlobalSNS.m_countUserName = 0;
        
        // Counts each user whose name starts with something other than an ASCII letter or digit,
        // before any lookup is sent, so the counter already holds the full total when replies
        // decrement it. For example, "Sam" needs no lookup while "_sam" does. Every name needs at
        // least one character.
        for( int i = 0; i < GlobalSNS.GetUserCount(); i++ ) {
			Hashtable users = GlobalSNS.GetUser( i );
			char c = users["name"].ToString()[0];
			
			if( !Regex.IsMatch( c.ToString(), "^[a-zA-Z0-9]*$" ) ) {
				GlobalSNS.m_countUserName++;
			} 
		}
		
		// This second pass sends one username request per counted user, and
		// FacebookUserNameHandler decrements the counter for each reply.
		for( int i = 0; i < GlobalSNS.GetUserCount(); i++ ) {
			Hashtable users = GlobalSNS.GetUser( i );
			char c = users["name"].ToString()[0];
			
			if( !Regex.IsMatch( c.ToString(), "^[a-zA-Z0-9]*$" ) ) {
				Debug.Log("Non_English: " + users["name"].ToString() );
				FacebookUserName( users["id"].ToString() );
			} 
		}
        
		// When no lookups are needed, the chain finishes here; otherwise the last username reply
		// finishes it.
		if( GlobalSNS.m_countUserName == 0 ) {
	        GlobalData.m_player.m_rankManager.UpdateUserRank();
			GlobalData.m_player.m_rankManager.UpdateAppRequest();
			
			FacebookLoadRankingPictures();
			FacebookLoadRequestPictures();
			Invoke( "FacebookCheckDone", 0.1f );
		}
	}
	
	void FacebookUserName() {
	}
	
	/// <summary>
	/// Requests only the username field for one id.
	/// </summary>
	public void FacebookUserName( string id ) {
		if( !IsInternetFBAvailable() ) {
			return;
		}
		
		GlobalData.m_fbProcessing = true;
		
		string queryString = id + "?fields=username";
        Facebook.instance.graphRequest( queryString, Prime31.HTTPVerb.GET, FacebookUserNameHandler );
	}
	
	/// <summary>
	/// Stores the username for the returned id. When the counter reaches zero, it refreshes the
	/// rank and request data, loads pictures and ends the chain. A failed reply schedules
	/// FacebookCheckDone without decrementing, so the zero-count refresh does not run from that
	/// reply.
	/// </summary>
	void FacebookUserNameHandler( string error, object result ) {
		Debug.Log("FacebookUserNameHandler");
		if( error != null ) {
			Debug.LogError(error);
		}
		
		if( error != null || result == null ) {
            Invoke( "FacebookCheckDone", 2 );
            return;
		}
		
		
		IDictionary dict = result as IDictionary;

        GlobalSNS.SetUserNameById( dict["id"].ToString(), dict["username"].ToString() );
        
        GlobalSNS.m_countUserName--;
        
        if( GlobalSNS.m_countUserName == 0 ) {
	        GlobalData.m_player.m_rankManager.UpdateUserRank();
			GlobalData.m_player.m_rankManager.UpdateAppRequest();
			
			FacebookLoadRankingPictures();
			FacebookLoadRequestPictures();
			Invoke( "FacebookCheckDone", 0.1f );
		}
	}
	
	//-----------------------
	// Picture API
	//-----------------------
	
	public void FacebookLoadRankingPictures() {
		// Cached pictures are applied at once. Each missing picture is downloaded in its own
		// coroutine and cached on arrival, so several downloads can run at the same time.
		Debug.Log( ">> FacebookLoadRankingPictures()" );
        GlobalData.m_fbProcessing = true;
		
		for( int i = 0; i < GlobalSNS.GetUserCount(); i++ ) {
			Hashtable hash = GlobalSNS.GetUser( i );
			
			if( hash != null ) {
				string id = hash["id"].ToString();
				Texture2D tex = GlobalSNS.GetPicture( id );
				
				if( tex == null ) {
                    string url = "https://graph.facebook.com/" + id + "/picture";
                    
						WWW www = new WWW( url );
                        StartCoroutine( WaitForRequestRankingPicture(www,id) );
				} else {
					GlobalData.m_player.m_rankManager.SetRankPicture( id, tex );
				}
			}
		}
	}
	
	/// <summary>
	/// yield return www waits until the download completes; only a non-null texture is cached and
	/// applied.
	/// </summary>
	IEnumerator WaitForRequestRankingPicture( WWW www, string id ) {
		yield return www;
		
		Texture2D tex = www.texture;
		
		if( tex != null ) {
			GlobalSNS.AddPicture( id, tex );
			GlobalData.m_player.m_rankManager.SetRankPicture( id, tex );
		}
	}
	
	/// <summary>
	/// Works like the ranking pictures but for request senders, asking for the square picture size.
	/// </summary>
	public void FacebookLoadRequestPictures() {
		Debug.Log( ">> FacebookLoadRequestPictures()" );
        GlobalData.m_fbProcessing = true;
        
		for( int i = 0; i < GlobalSNS.GetAppRequestsCount(); i++ ) {
			Hashtable hash = GlobalSNS.GetAppRequest( i );
			
			if( hash != null ) {
				string id = hash["id"].ToString();
				Texture2D tex = GlobalSNS.GetPicture( id );
				
				if( tex == null ) {
                    string url = "https://graph.facebook.com/" + id + "/picture?type=square";
                    
						WWW www = new WWW( url );
						StartCoroutine( WaitForRequestAppRequestPicture(www,id) );
				} else {
					GlobalData.m_player.m_rankManager.SetRequestPicture( id, tex );
				}
			}
		}
	}
	
	/// <summary>
	/// Caches each sender picture once it arrives and applies it to the request entry.
	/// </summary>
	IEnumerator WaitForRequestAppRequestPicture( WWW www, string id ) {
		yield return www;
		
		Debug.Log(">> Apprequest Response"); 
		Texture2D tex = www.texture;
		
		if( tex != null ) {
			GlobalSNS.AddPicture( id, tex );
			GlobalData.m_player.m_rankManager.SetRequestPicture( id, tex );
		}
	}
	
	//--------------------------------------------
	// Util
	//--------------------------------------------
	void fbUIInvite() {
        // Opens the invite dialog with its own message; otherwise it matches FacebookAppRequest
        // without an id.
        if( !IsInternetFBAvailable() ) {
			return;
		}
		
		Dictionary<string, string> dict = new Dictionary<string, string>();
  		dict.Add( "app_id", GlobalSNS.m_appID );
		dict.Add( "message", "Join & Play Dino Boy!" );
  		dict.Add( "data", "INVITATION" );
  		FacebookAndroid.showDialog( "apprequests", dict );
	}
    
    /// <summary>
    /// Posts the last recorded Facebook score as a feed message; the post button is hidden as soon
    /// as the request is sent, before any reply.
    /// </summary>
    void FacebookPostHighScore() {
		if( !GlobalData.m_internetConnection || !GlobalSNS.m_isFBLoggedIn ) {
			return;
		}
        int score = GlobalSNS.m_fbScore;
        
        Facebook.instance.postMessageWithLinkAndLinkToImage( "New High Score: " + score.ToString(), "http://www.zaldavik.com", "DinoBoy Rush", "http://www.zaldavik.com/titlescreen.PNG", "DinoBoy Rush", FacebookPostHighScoreHandler );
        
        NGUITools.SetActive( m_fbHighScorePostButton, false );
	}
    
    /// <summary>
    /// A successful post rewards half the run's stars, rounded down by integer division, so 7 stars
    /// give 3.
    /// </summary>
    void FacebookPostHighScoreHandler( string error, object result ) {
		Debug.Log("FacebookPostHighScoreHandler");
		if( error != null ) {
			Debug.LogError(error);
		}
		
		if( error != null || result == null ) {
			return;
		}
		Debug.Log("GlobalData.m_starCount = " + GlobalData.m_starCount );
		int starCount = GlobalData.m_starCount / 2;
		GlobalStorage.AddStar( starCount );
    }
    
    /// <summary>
    /// Posts the stored longest distance in metres and hides the same post button.
    /// </summary>
    void FacebookPostLongDistance() {
        int score = GlobalStorage.m_maxDistance;
        Facebook.instance.postMessageWithLinkAndLinkToImage( "New Longest Distance: " + score.ToString() + "m", "http://www.zaldavik.com", "DinoBoy Rush", "http://www.zaldavik.com/titlescreen.PNG", "DinoBoy Rush", FacebookPostLongDistanceHandler );
        
        NGUITools.SetActive( m_fbHighScorePostButton, false );
    }
    
    void FacebookPostLongDistanceHandler( string error, object result ) {
		Debug.Log("FacebookPostLongDistanceHandler");
		if( error != null ) {
			Debug.LogError(error);
		}
		
		if( error != null || result == null ) {
			return;
		}
		Debug.Log("GlobalData.m_starCount = " + GlobalData.m_starCount );
		int starCount = GlobalData.m_starCount / 2;
		GlobalStorage.AddStar( starCount );
    }
    
    /// <summary>
    /// Each call tries one like path chosen by the static counter and schedules the next call in
    /// three seconds, so up to four requests go out. Counters 0 and 1 post to the user's og.likes
    /// with the page or the page id plus the token; 2 and 3 post on the page id. After the fourth
    /// request the counter is 4, and the next call returns.
    /// </summary>
    void FacebookPostLike() {
        if(like > 3) {
            return;
        }
        
	  Debug.Log("FacebookPostLike() " + like );
	  string id = string.Empty;
	  
	  if( like == 0 ) {
		id = GlobalSNS.m_userID + "/og.likes?object=" + GlobalSNS.m_fbCommunityPage + "&access_token=" + FacebookAndroid.getAccessToken();
		} else if( like == 1 ) {
			id = GlobalSNS.m_userID + "/og.likes?object=" + GlobalSNS.m_fbCommunityPageId + "&access_token=" + FacebookAndroid.getAccessToken();
		} else if( like ==2 ) {
			id = GlobalSNS.m_fbCommunityPageId + "/og.likes";
		} else if( like == 3 ) {
			id = GlobalSNS.m_fbCommunityPageId + "/likes";
		}
		
		// Logs only the part before "?", leaving out the query that carries the access token.
		Debug.Log( id.Split( '?' )[0] );
		
        like++;
		Facebook.instance.graphRequest( id, Prime31.HTTPVerb.POST, FacebookPostLikeReceiveHandler );
        Invoke( "FacebookPostLike", 3 );
    }
    
	/// <summary>
	/// Each successful reply calls FreeStarFacebook(300), then refreshes the cash shop and the star
	/// display.
	/// </summary>
	void FacebookPostLikeReceiveHandler( string error, object result ) {
		Debug.Log("FacebookPostLikeReceiveHandler");
		if( error != null ) {
			Debug.LogError(error);
		}
		
		if( error != null || result == null ) {
            return;
		}
		GlobalStorage.FreeStarFacebook( 300 );
        BroadcastMessage( "OpenCashShop" );
        UpdateStarShop();
	}    
    
    /// <summary>
    /// Posts a promotional feed message; a successful reply grants stars the same way
    /// FacebookPostLikeReceiveHandler does.
    /// </summary>
    void FacebookPostFreeStar() {
        Facebook.instance.postMessageWithLinkAndLinkToImage( "Play DinoBoy Rush with Me. http://www.youtube.com/watch?v=RKLwsaU0bkg", "http://www.zaldavik.com", "DinoBoy Rush", "http://www.zaldavik.com/titlescreen.PNG", "DinoBoy Rush", FacebookPostFreeStarHandler );
    }
    
    void FacebookPostFreeStarHandler( string error, object result ) {
        Debug.Log("FacebookPostFreeStarHandler");
			if( error != null ) {
				Debug.LogError(error);
			}
			
			if( error != null || result == null ) {
				return;
			}
			GlobalStorage.FreeStarFacebook( 300 );
            BroadcastMessage( "OpenCashShop" );
            UpdateStarShop();
    }
    
    /// <summary>
    /// When the user is not logged in, this initializes the Twitter plugin with the stored consumer
    /// key pair.
    /// </summary>
    void PostTwitter() {
        Debug.Log("PostTwitter");
        PostTwitterWithPicture();
        
        bool isLoggedIn = TwitterAndroid.isLoggedIn();
        
        if( isLoggedIn ) {
            Debug.Log("LoggedIn");
            PostTwitterWithPicture();
        } else {
            Debug.Log("Init");
            TwitterAndroid.init( GlobalSNS.m_twConsumerKey, GlobalSNS.m_twConsumerSecret );
        }
    }
    
    /// <summary>
    /// Encodes the assigned texture to PNG bytes for the upload; Unity requires the texture to be
    /// readable for EncodeToPNG.
    /// </summary>
    public void PostTwitterWithPicture() {
        Debug.Log("PostTwitterWithPicture");
        
        var bytes = m_twitterPic.EncodeToPNG();
        TwitterAndroid.postUpdateWithImage( "[iOS/Android] I just started playing an awesome game called DinoBoy Rush. https://www.facebook.com/appcenter/dinoboyrush", bytes );
    }
    
    /// <summary>
    /// Exercises CheckInternet with the prefix PingTest, whose Success and Fail handlers only log.
    /// </summary>
    public void PingTest() {
        CheckInternet("PingTest");
    }
    
    private void PingTestSuccess() {
        Debug.Log("PingTestSuccess");
    }
    
    private void PingTestFail() {
        Debug.Log("PingTestFail");
    }
    
	/// <summary>
	/// The Ex methods are standalone plugin calls that only log their outcome; they don't update
	/// GlobalSNS or GlobalData.
	/// </summary>
	public void FacebookInitEx() {
		FacebookAndroid.init( true );
	}
	
	public void FacebookLoginEx() {
		FacebookAndroid.loginWithReadPermissions(new string[]
		{
			"email",
			"user_birthday"
		});
	}
	
	public void FacebookLogoutEx() {
		FacebookAndroid.logout();
	}
	
	public void FacebookValidEx() {
		bool isLoggedIn = FacebookAndroid.isSessionValid();
		Debug.Log("Is session valid?: " + isLoggedIn);
	}
	
	/// <summary>
	/// Logs whether a token exists, never the token itself.
	/// </summary>
	public void FacebookSessionTokenEx() {
		string sessionToken = FacebookAndroid.getAccessToken();
		Debug.Log("session token received: " + !string.IsNullOrEmpty( sessionToken ));
	}
	
	public void FacebookScoreEx() {
		string queryString = "YOUR_FACEBOOK_APP_ID/scores?fields=score";
        Facebook.instance.graphRequest( queryString, Prime31.HTTPVerb.GET, completionHandler );
	}
	
	public void FacebookMeEx() {
		Facebook.instance.graphRequest( "me", completionHandler );
	}
	
	public void FacebookLoginMeEx() {
		bool isLoggedIn = FacebookAndroid.isSessionValid();
			
		if( isLoggedIn ) {
			string sessionToken = FacebookAndroid.getAccessToken();
			Debug.Log("session token received: " + !string.IsNullOrEmpty( sessionToken ));
			
			Facebook.instance.graphRequest( "me", completionHandler );
		}
	}
	
	/// <summary>
	/// Shared handler for the Ex requests: it logs the error, or dumps the result with
	/// Prime31.Utils.logObject.
	/// </summary>
	void completionHandler( string error, object result ) {
		if( error != null ) {
			Debug.LogError(error);
		} else {
			Prime31.Utils.logObject( result );
		}
	}
}
