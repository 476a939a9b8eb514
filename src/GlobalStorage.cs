using System;
using System.Collections;

#if UNITY_ANDROID
using Prime31;
#else
#endif

using UnityEngine;

public class GlobalStorage
{
	static bool m_initialized = false;
	public static float m_version;

	// common data
	public static int m_star;
	public static int m_highScore;

	// achievement data
	public static int m_maxDistance;
	public static int m_mostStars;

	public static int m_totalPlay;
	public static int m_totalDistance;
	public static int m_totalStars;
	public static int m_totalBossClear;

	// upgrade data
	public static int m_x2Level = 1;
	public static int m_flyLevel = 1;
	public static int m_invincibleLevel = 1;
	public static int m_fireLevel = 1;
	public static int m_minStarLevel = 1;
	public static int m_magnetLevel = 1;
	public static int m_sandwatchLevel = 1;

	// item data
	public static int m_itemGlasses;
	public static int m_itemHelmet;
	public static int m_itemMask;
	public static int m_itemExtraLife;
	public static int m_itemHead500;
	public static int m_itemHead1000;

	// option data
	public static int m_optionSound;
	public static int m_optionControl;
	public static int m_optionVibe;

	public static int m_unlockLevel;
	public static int m_unlockChar;
	public static int m_currnetChar;
	public static int m_postSNS;
	public static int m_tutorialON;
	
	// price table
	public static int m_priceBox = 2000;

	public static int m_priceGlasses = 500;
	public static int m_priceHelmet = 500;
	public static int m_priceMask = 500;
	public static int m_priceHead500 = 500;
	public static int m_priceHead1000 = 1000;
	public static int m_priceExtraLife = 3000;

	public static int m_priceFox = 30000;
	public static int m_pricePanda = 30000;
	public static int m_priceMoose = 30000;

	public static ArrayList m_prices;

	public static ArrayList m_charNames;
	public static ArrayList m_charDescs;

	public static ArrayList m_charPrices;

	public static int m_star10K;
	public static int m_star50K;
	public static int m_star100K;

	public static bool m_IAPAvailable = false;

	public GlobalStorage()
	{
	}

	public static void Initialize()
	{
		Debug.Log ("### GlobalStorage:Initialize() 1");
		if (m_initialized == true)
			return;

		PlayerPrefsEx.Init ();
		m_initialized = true;

		m_version = PlayerPrefsEx.GetFloat ("Version", 0.0f);
		if (m_version == 0.9f)
		{

		}
		else
		{
			PlayerPrefsEx.SetFloat ("Version", 0.9f);
			PlayerPrefsEx.Save ();
		}

		// common data
		m_star = PlayerPrefsEx.GetInt ("Star", 0);
		m_maxDistance = PlayerPrefsEx.GetInt ("MaxDistance", 0);	
		m_highScore = PlayerPrefsEx.GetInt ("HighScore", 0);

		// achievement data
		m_mostStars = PlayerPrefsEx.GetInt ("MostStars", 0);
	
		m_totalPlay = PlayerPrefsEx.GetInt ("TotalPlay", 0);
		m_totalDistance = PlayerPrefsEx.GetInt ("TotalDistance", 0);
		m_totalStars = PlayerPrefsEx.GetInt ("TotalStars", 0);
		m_totalBossClear = PlayerPrefsEx.GetInt ("TotalBossClear", 0);

		// upgrade data
		m_x2Level = PlayerPrefsEx.GetInt ("X2Level", 1);
		m_flyLevel = PlayerPrefsEx.GetInt ("FlyLevel", 1);
		m_invincibleLevel = PlayerPrefsEx.GetInt ("InvincibleLevel", 1);
		m_fireLevel = PlayerPrefsEx.GetInt ("FireLevel", 1);
		m_minStarLevel = PlayerPrefsEx.GetInt ("MinStar", 1);
		m_magnetLevel = PlayerPrefsEx.GetInt ("MagnetLevel", 1);
		m_sandwatchLevel = PlayerPrefsEx.GetInt ("SandwatchLevel", 1);

		// item data
		m_itemGlasses = PlayerPrefsEx.GetInt ("ItemGlasses", 0);
		m_itemHelmet = PlayerPrefsEx.GetInt ("ItemHelmet", 0);
		m_itemMask = PlayerPrefsEx.GetInt ("ItemMask", 0);
		m_itemExtraLife = PlayerPrefsEx.GetInt ("ItemExtraLife", 0);
		m_itemHead500 = PlayerPrefsEx.GetInt ("ItemHead500", 0);
		m_itemHead1000 = PlayerPrefsEx.GetInt ("ItemHead1000", 0);

		// star in app purchae
		m_star10K = PlayerPrefsEx.GetInt ("star10k", 0);
		m_star50K = PlayerPrefsEx.GetInt ("star50k", 0);
		m_star100K = PlayerPrefsEx.GetInt ("star100k", 0);

		// option data
		m_optionSound = PlayerPrefsEx.GetInt ("OptionSound", 1);
		if (m_optionSound == 0) {
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		}
		m_optionControl = PlayerPrefsEx.GetInt ("OptionControl", 1);
		m_optionVibe = PlayerPrefsEx.GetInt ("OptionVibe", 1);

		m_unlockLevel = PlayerPrefsEx.GetInt ("UnockLevel", 0);
		m_unlockLevel = 4;
		m_unlockChar = PlayerPrefsEx.GetInt ("UnlockChar", 0);
		m_currnetChar = PlayerPrefsEx.GetInt ("CurrentChar", 0);
		m_postSNS = PlayerPrefsEx.GetInt ("PostSNS", 0);
		m_tutorialON = PlayerPrefsEx.GetInt ("Tutorial", 1);

		for (int i = 0; i < 13; i++) {
			GlobalAchievement.m_bIsArchieved[i] = PlayerPrefsEx.GetInt ("A" + i.ToString (), 0) > 0;
			Debug.Log("*** GlobalAchievement.m_bIsArchieved[i] = " + GlobalAchievement.m_bIsArchieved[i]);
		}

		m_prices = new ArrayList ();
		m_prices.Add (0);
		m_prices.Add (500);
		m_prices.Add (1200);
		m_prices.Add (3000);
		m_prices.Add (7500);
		m_prices.Add (12000);

		// price
		m_charPrices = new ArrayList ();
		m_charPrices.Add (0);

		m_charPrices.Add (m_priceFox);
		m_charPrices.Add (m_pricePanda);
		m_charPrices.Add (m_priceMoose);

		m_charPrices.Add (70000);
		m_charPrices.Add (70000);
		m_charPrices.Add (70000);

		m_charPrices.Add (120000);
		m_charPrices.Add (120000);
		m_charPrices.Add (120000);

		m_charNames = new ArrayList ();
		m_charNames.Add ("Dino");
		m_charNames.Add ("Dodge Fox");
		m_charNames.Add ("Panda");
		m_charNames.Add ("Moose");

		m_charNames.Add ("Dino1");
		m_charNames.Add ("Dino2");
		m_charNames.Add ("Dino3");

		m_charNames.Add ("Dino4");
		m_charNames.Add ("Dino5");
		m_charNames.Add ("Dino6");


		m_charDescs = new ArrayList ();
		m_charDescs.Add ("Dino");
		m_charDescs.Add ("Dodge Fox");
		m_charDescs.Add ("Panda");
		m_charDescs.Add ("Moose");

		m_charDescs.Add ("Dino1");
		m_charDescs.Add ("Dino2");
		m_charDescs.Add ("Dino3");

		m_charDescs.Add ("Dino4");
		m_charDescs.Add ("Dino5");
		m_charDescs.Add ("Dino6");

		Debug.Log ("### GlobalStorage:Initialize() 2");
	}

	private static void SaveAchievement(long highScore, long distance, long stars, long totalBossClears)
	{
		for (int i = 0; i < GlobalAchievement.m_newArchieved.Count; i++) {
			PlayerPrefsEx.SetInt("A" + GlobalAchievement.m_newArchieved[i], 1);
		}

		GlobalAchievement.EndGame (highScore, distance, stars, totalBossClears);
	}

	public static void EndGame(bool isGameClear, int star, int score, int distance, int bossClear)
	{
		long achievementHighScore = 0;
		long achievementDistance = 0;
		long achievementStars = 0;
		long achievementBossClear = 0;

		m_star += star;
		PlayerPrefsEx.SetInt ("Star", m_star);

		if (GlobalData.m_player != null) {
			GlobalData.m_player.m_uiManager.m_isHighScore = false;
			GlobalData.m_player.m_uiManager.m_isLongDistance = false;
			GlobalData.m_player.m_uiManager.m_isMostStars = false;
		}

		Debug.Log ("***************** GlobalStorage::EndGame()");
		if (m_highScore < score) {
			m_highScore = score;
			if(GlobalSNS.m_isFBLoggedIn == false) {
				PlayerPrefsEx.SetInt ("HighScore", m_highScore);
			}
			achievementHighScore = score;

			// highscore!!
			if (GlobalData.m_player != null)
				GlobalData.m_player.m_uiManager.m_isHighScore = true;

			Debug.Log ("if (m_highScore < score) ");
		}
		
		if (m_maxDistance < distance) {
			m_maxDistance = distance;
			PlayerPrefsEx.SetInt ("MaxDistance", m_maxDistance);
			achievementDistance = distance;

			if (GlobalData.m_player != null)
				GlobalData.m_player.m_uiManager.m_isLongDistance = true;
		}
		
		if (m_mostStars < star) {
			m_mostStars = star;
			PlayerPrefsEx.SetInt ("MostStars", m_mostStars);
			achievementStars = star;

			if (GlobalData.m_player != null)
				GlobalData.m_player.m_uiManager.m_isMostStars = true;
		}
		
		m_totalPlay++;
		PlayerPrefsEx.SetInt ("TotalPlay", m_totalPlay);
		
		m_totalDistance += distance;
		PlayerPrefsEx.SetInt ("TotalDistance", m_totalDistance);
		
		m_totalStars += star;
		PlayerPrefsEx.SetInt ("TotalStars", m_totalStars);

		if (bossClear > 0) {
			m_totalBossClear += bossClear;
			PlayerPrefsEx.SetInt ("TotalBossClear", m_totalBossClear);
			achievementBossClear = m_totalBossClear;
		}

		SaveAchievement (achievementHighScore, achievementDistance, achievementStars, achievementBossClear);

		PlayerPrefsEx.Save ();
	}

	public static bool UpgradeX2()
	{
		int level = m_x2Level;
		int price = (int)m_prices[level];
		if (m_star >= price) {
			m_star -= price;
			m_x2Level += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("X2Level", m_x2Level);
			PlayerPrefsEx.Save ();

			// achievement
			if (m_x2Level > 5) {
				GlobalAchievement.AchievementSuccess (12); // master of this game
				SaveAchievement (0, 0, 0, 0);
			}

			if (m_x2Level > 1 
				&& m_flyLevel > 1
                    && m_fireLevel > 1
                        && m_invincibleLevel > 1
					&& m_minStarLevel > 1) {
				GlobalAchievement.AchievementSuccess (11); // taste of all
				SaveAchievement (0, 0, 0, 0);
			}

			return true;
		} else {
			return false;
		}
	}

	public static bool	UpgradeFly()
	{
		int level = m_flyLevel;
		int price = (int)m_prices[level];
		if (m_star >= price) {
			m_star -= price;
			m_flyLevel += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("FlyLevel", m_flyLevel);
			PlayerPrefsEx.Save ();

			// achievement
			if (m_flyLevel > 5) {
				GlobalAchievement.AchievementSuccess (12); // master of this game
				SaveAchievement (0, 0, 0, 0);
			}

			if (m_x2Level > 1 
				&& m_flyLevel > 1
                    && m_fireLevel > 1
                        && m_invincibleLevel > 1
			&& m_minStarLevel > 1) {
				GlobalAchievement.AchievementSuccess (11); // taste of all
				SaveAchievement (0, 0, 0, 0);
			}

			return true;
		} else {
			return false;
		}
	}

	public static bool UpgradeInvincible()
	{
		int level = m_invincibleLevel;
		int price = (int)m_prices[level];
		if (m_star >= price) {
			m_star -= price;
			m_invincibleLevel += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("InvincibleLevel", m_invincibleLevel);
			PlayerPrefsEx.Save ();

			// achievement
			if (m_invincibleLevel > 5) {
				GlobalAchievement.AchievementSuccess (12); // master of this game
				SaveAchievement (0, 0, 0, 0);
			}

			if (m_x2Level > 1 
				&& m_flyLevel > 1
                    && m_fireLevel > 1
                        && m_invincibleLevel > 1
					&& m_minStarLevel > 1) {
				GlobalAchievement.AchievementSuccess (11); // taste of all
				SaveAchievement (0, 0, 0, 0);
			}

			return true;
		} else {
			return false;
		}
	}
	
	public static bool UpgradeFire()
	{
		int level = m_fireLevel;
		int price = (int)m_prices[level];
		if (m_star >= price) {
			m_star -= price;
			m_fireLevel += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("FireLevel", m_fireLevel);
			PlayerPrefsEx.Save ();

			// achievement
			if (m_fireLevel > 5) {
				GlobalAchievement.AchievementSuccess (12); // master of this game
				SaveAchievement (0, 0, 0, 0);
			}

			if (m_x2Level > 1 
				&& m_flyLevel > 1
                    && m_fireLevel > 1
                        && m_invincibleLevel > 1
					&& m_minStarLevel > 1) {
				GlobalAchievement.AchievementSuccess (11); // taste of all
				SaveAchievement (0, 0, 0, 0);
			}

			return true;
		} else {
			return false;
		}
	}
	
	public static bool UpgradeMinStar()
	{
		Debug.Log("UpgradeMinStar()");
		Debug.Log("UpgradeMinStar() B");

		int level = m_minStarLevel;
		int price = (int)m_prices[level];
		if (m_star >= price) {
			Debug.Log("UpgradeMinStar() C");

			m_star -= price;
			m_minStarLevel += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("MinStar", m_minStarLevel);
			PlayerPrefsEx.Save ();

			// achievement
			if (m_minStarLevel > 5) {
				GlobalAchievement.AchievementSuccess (12); // master of this game
				SaveAchievement (0, 0, 0, 0);
			}

			if (m_x2Level > 1 
				&& m_flyLevel > 1
                    && m_fireLevel > 1
                        && m_invincibleLevel > 1
					&& m_minStarLevel > 1) {
				GlobalAchievement.AchievementSuccess (11); // taste of all
				SaveAchievement (0, 0, 0, 0);
			}

			return true;
		} else {
			return false;
		}
	}

	public static bool UpgradeMagnet()
	{
		Debug.Log ("UpgradeMagnet()");
		int level = m_magnetLevel;
		int price = (int)m_prices[level];
		if (m_star >= price) {
			m_star -= price;
			m_magnetLevel += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("MagnetLevel", m_magnetLevel);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	} 

	public static bool UpgradeSandwatch()
	{
		Debug.Log ("UpgradeSandwatch()");
		int level = m_sandwatchLevel;
		int price = (int)m_prices[level];
		if (m_star >= price) {
			m_star -= price;
			m_sandwatchLevel += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("SandwatchLevel", m_sandwatchLevel);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}

	public static bool BuyGlasses()
	{
		int price = m_priceGlasses;
		if (m_star >= price) {
			m_star -= price;
			m_itemGlasses += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("ItemGlasses", m_itemGlasses);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}

	public static bool BuyHelmet()
	{
		int price = m_priceHelmet;
		if (m_star >= price) {
			m_star -= price;
			m_itemHelmet += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("ItemHelmet", m_itemHelmet);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}

	public static bool BuyMask()
	{
		int price = m_priceMask;
		if (m_star >= price) {
			m_star -= price;
			m_itemMask += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("ItemMask", m_itemMask);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}

	public static bool BuyBox(out int helmet, out int mask, out int glasses, out int star)
	{
		int price = m_priceBox;
		helmet = 0;
		mask = 0;
		glasses = 0;
		star = 0;
		if (m_star >= price) {
			int temp = UnityEngine.Random.Range(0, 1000);
			if(temp / 100 == 7){
				//item found
				helmet = 1;
				temp = temp % 10;
				if(temp < 5){
					helmet = helmet + temp; 
				}
			}

			temp = UnityEngine.Random.Range(1000, 2000) - 1000;
			if(temp / 100 == 8){
				//item found
				mask = 1;
				temp = temp % 10;
				if(temp < 5){
					mask = mask + temp; 
				}
			}

			temp = UnityEngine.Random.Range(2000, 3000) - 2000;
			if(temp / 100 == 9){
				//item found
				glasses = 1;
				temp = temp % 10;
				if(temp < 5){
					glasses = glasses + temp; 
				}
			}

			if(helmet + mask + glasses <= 3){
				temp = UnityEngine.Random.Range(200, 1000);
				temp = temp + UnityEngine.Random.Range(200, 1000);
				temp = temp + UnityEngine.Random.Range(200, 1000);
				star = temp;
			}

			m_star -= price;
			m_itemHelmet += helmet;
			m_itemMask += mask;
			m_itemGlasses += glasses;
			m_star += star;

			PlayerPrefsEx.SetInt ("ItemHelmet", m_itemHelmet);
			PlayerPrefsEx.SetInt ("ItemMask", m_itemMask);
			PlayerPrefsEx.SetInt ("ItemGlasses", m_itemGlasses);
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}

	public static bool OpenGiftBox(out int helmet, out int mask, out int glasses, out int star)
	{
		helmet = 0;
		mask = 0;
		glasses = 0;
		star = 0;

		int star_rate = UnityEngine.Random.Range(0, 500) / 100;
		if (star_rate < 4) {
			star = UnityEngine.Random.Range(50, 200);
		} else if (star_rate == 4) {
			int item_rate = UnityEngine.Random.Range(0, 300) / 100;
			if (item_rate == 0) {
				helmet = 1;
			} else if (item_rate == 1) {
				mask = 1;
			} else {
				glasses = 1;
			}
		}

		m_itemHelmet += helmet;
		m_itemMask += mask;
		m_itemGlasses += glasses;
		m_star += star;

		PlayerPrefsEx.SetInt ("ItemHelmet", m_itemHelmet);
		PlayerPrefsEx.SetInt ("ItemMask", m_itemMask);
		PlayerPrefsEx.SetInt ("ItemGlasses", m_itemGlasses);
		PlayerPrefsEx.SetInt ("Star", m_star);
		PlayerPrefsEx.Save ();

		return true;
	}

	public static bool BuyDino()
	{
		m_currnetChar = 0;
		PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
		PlayerPrefsEx.Save ();
		GlobalData.m_player.SetMainPlayer ();
		return true;
	}

	public static bool BuyFox()
	{
		if ((m_unlockChar & 1) > 0) {
			m_currnetChar = 1;
			PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
			PlayerPrefsEx.Save ();
			GlobalData.m_player.SetMainPlayer ();
			return true;
		} else {
			int price = m_priceFox;
			if (m_star >= price) {
				m_star -= price;
				m_unlockChar |= 1;
				m_currnetChar = 1;
				PlayerPrefsEx.SetInt ("Star", m_star);
				PlayerPrefsEx.SetInt ("UnlockChar", m_unlockChar);
				PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
				PlayerPrefsEx.Save ();
				m_currnetChar = 1;
				GlobalData.m_player.SetMainPlayer ();
				return true;
			} else {
				return false;
			}
		}
	}

	public static bool BuyPanda()
	{
		if ((m_unlockChar & 2) > 0) {
			m_currnetChar = 2;
			PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
			PlayerPrefsEx.Save ();
			GlobalData.m_player.SetMainPlayer ();
			return true;
		} else {
			int price = m_pricePanda;
			if (m_star >= price) {
				m_star -= price;
				m_unlockChar |= 2;
				m_currnetChar = 2; 
				PlayerPrefsEx.SetInt ("Star", m_star);
				PlayerPrefsEx.SetInt ("UnlockChar", m_unlockChar);
				PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
				PlayerPrefsEx.Save ();
				m_currnetChar = 2;
				GlobalData.m_player.SetMainPlayer ();
				return true;
			} else {
				return false;
			}
		}
	}

	public static bool BuyMoose()
	{
		if ((m_unlockChar & 4) > 0) {
			m_currnetChar = 3;
			PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
			PlayerPrefsEx.Save ();
			GlobalData.m_player.SetMainPlayer ();
			return true;
		} else {
			int price = m_priceMoose;
			if (m_star >= price) {
				m_star -= price;
				m_unlockChar |= 4;
				m_currnetChar = 3;
				PlayerPrefsEx.SetInt ("Star", m_star);
				PlayerPrefsEx.SetInt ("UnlockChar", m_unlockChar);
				PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
				PlayerPrefsEx.Save ();
				m_currnetChar = 3;
				GlobalData.m_player.SetMainPlayer ();
				return true;
			} else {
				return false;
			}
		}
	}

	public static bool BuyChar(int index, int bit, int cost)
	{	
		if ((m_unlockChar & bit) > 0) {
			m_currnetChar = index;
			PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
			PlayerPrefsEx.Save ();
			GlobalData.m_player.SetMainPlayer ();
			return true;
		} else {
			int price = cost;
			if (m_star >= price) {
				m_star -= price;
				m_unlockChar |= bit; 
				m_currnetChar = index;
				PlayerPrefsEx.SetInt ("Star", m_star);
				PlayerPrefsEx.SetInt ("UnlockChar", m_unlockChar);
				PlayerPrefsEx.SetInt ("CurrentChar", m_currnetChar);
				PlayerPrefsEx.Save ();
				m_currnetChar = index;
				GlobalData.m_player.SetMainPlayer ();
				return true;
			} else {
				return false;
			}
		}
	}

	public static bool BuyStar(int star)
	{
		string name = string.Empty;
		if (star == 10000)
			name = "star10k";
		else if (star == 50000)
			name = "star50k";
		else if (star == 100000)
			name = "star100k";

		m_star += star;
		PlayerPrefsEx.SetInt ("Star", m_star);

		int temp = PlayerPrefsEx.GetInt (name, 0);
		temp++;

		PlayerPrefsEx.SetInt (name, temp);

		PlayerPrefsEx.Save ();
		return true;
	}

	public static bool BuyExtraLife()
	{
		int price = m_priceExtraLife;
		if (m_star >= price) {
			m_star -= price;
			m_itemExtraLife += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("ItemExtraLife", m_itemExtraLife);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}
	
	public static bool BuyHead500()
	{
		int price = m_priceHead500;
		if (m_star >= price) {
			m_star -= price;
			m_itemHead500 += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("ItemHead500", m_itemHead500);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}
	
	public static bool BuyHead1000()
	{
		int price = m_priceHead1000;
		if (m_star >= price) {
			m_star -= price;
			m_itemHead1000 += 1;
			PlayerPrefsEx.SetInt ("Star", m_star);
			PlayerPrefsEx.SetInt ("ItemHead1000", m_itemHead1000);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}
	
	public static bool UseExtraLife()
	{
		if (m_itemExtraLife > 0) {
			m_itemExtraLife -= 1;
			PlayerPrefsEx.SetInt ("ItemExtraLife", m_itemExtraLife);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}
	
	public static bool UseHead500()
	{
		if (m_itemHead500 > 0) {
			m_itemHead500 -= 1;
			PlayerPrefsEx.SetInt ("ItemHead500", m_itemHead500);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}
	
	public static bool UseHead1000()
	{
		if (m_itemHead1000 > 0) {
			m_itemHead1000 -= 1;
			PlayerPrefsEx.SetInt ("ItemHead1000", m_itemHead1000);
			PlayerPrefsEx.Save ();
			return true;
		} else {
			return false;
		}
	}

	public static void SNSBonus()
	{
	}

	public static void UnlockLevels()
	{
		m_unlockLevel = 4;
		PlayerPrefsEx.SetInt ("UnockLevel", m_unlockLevel);
		PlayerPrefsEx.Save ();
	}

	public static void VideoAdReward(int star)
	{
		Debug.Log ("VideoAdReward() " + star);
		m_star += star;
		PlayerPrefsEx.SetInt ("Star", m_star);
		PlayerPrefsEx.Save();
		GlobalData.m_player.m_uiManager.UpdateStar ();
	}

	public static void IncreaseConsumeInfo(string id, int number)
	{
		id = "consume_" + id;
		int consume = PlayerPrefsEx.GetInt (id, 0);
		consume += number;
		consume = Mathf.Clamp (consume, 0, consume);

		PlayerPrefsEx.SetInt (id, consume);
	}

	public static int GetCounsumeInfo(string id)
	{
		id = "consume_" + id;
		int consume = PlayerPrefsEx.GetInt (id, 0);
		return consume;
	}

	public static void TutorialOff ()
	{
		m_tutorialON = 0;
		PlayerPrefsEx.SetInt ("Tutorial", m_tutorialON);
		PlayerPrefsEx.Save();
	}

	public static bool IsAppRequestAvailable (string id)
	{
		string strkey = "fb" + id;

		int saveday = PlayerPrefsEx.GetInt (strkey, 0);
		System.DateTime today = System.DateTime.Now;
		int todayDay = today.Year * 1000 + today.DayOfYear;
		if (todayDay > saveday) {
			return true; // yes
		} else {
			return false;
		}
	}

	public static void SetAppRequestData(string id)
	{
		string strkey = "fb" + id;

		System.DateTime today = System.DateTime.Now;
		int todayDay = today.Year * 1000 + today.DayOfYear;
		PlayerPrefsEx.SetInt (strkey, todayDay);
	}

	public static void AddStar (int count)
	{
		m_star += count;
		PlayerPrefsEx.SetInt ("Star", m_star);
		PlayerPrefsEx.Save();
	}

	public static void FreeStarFacebook (int count)
	{
		m_postSNS = PlayerPrefsEx.GetInt ("PostSNS", 0);
		if ((m_postSNS & 0x01) == 0) {
			m_star += count;
			PlayerPrefsEx.SetInt ("Star", m_star);
			m_postSNS |= 0x01;
			PlayerPrefsEx.SetInt ("PostSNS", m_postSNS);
			PlayerPrefsEx.Save ();
		} 
	}

	public static void FreeStarTwitter (int count)
	{
		m_postSNS = PlayerPrefsEx.GetInt ("PostSNS", 0);
		if ((m_postSNS & 0x02) == 0) {
			m_star += count;
			PlayerPrefsEx.SetInt ("Star", m_star);
			m_postSNS |= 0x02;
			PlayerPrefsEx.SetInt ("PostSNS", m_postSNS);
			PlayerPrefsEx.Save ();
		} 
	}
}
