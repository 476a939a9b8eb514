/*
 * Static cache of the Facebook side: the signed-in user's id, the friends' ranking, pending app
 * requests and downloaded pictures. Users and requests are Hashtables with fixed keys, kept in the
 * order they are added. Index lookups go through ItemAt, which gives null out of range instead of
 * throwing. Pictures are keyed by user id.
 */
using System.Collections;
using UnityEngine;

public class GlobalSNS
{
	public static bool m_isFBLoggedIn = false;

	public static string m_appID = "YOUR_FACEBOOK_APP_ID";
	public static string m_appSecret = "YOUR_FACEBOOK_APP_SECRET";
	public static string m_appAccessToken = string.Empty;

	public static string m_userID = string.Empty;
	public static string m_name = string.Empty;
	public static string m_userName = string.Empty;
	public static int m_fbScore = 0;

	public static string m_msgIdToRemove = string.Empty;
	public static int m_countUserName = 0;

	public static string m_fbCommunityPage = "YOUR_FACEBOOK_COMMUNITY_PAGE";
	public static string m_fbCommunityPageId = "YOUR_FACEBOOK_COMMUNITY_PAGE_ID";

	public static string m_twConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
	public static string m_twConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

	static ArrayList m_users = new ArrayList();
	static ArrayList m_appRequests = new ArrayList();
	static Hashtable m_pictures = new Hashtable();

	//-----------------------
	// Users ( ranking order )
	//-----------------------
	public static void AddUser(int rank, string id, string name, string score)
	{
		Hashtable user = new Hashtable();
		user["rank"] = rank;
		user["id"] = id;
		user["name"] = name;
		user["score"] = score;
		m_users.Add(user);
	}

	public static Hashtable GetUser(int index)
	{
		return ItemAt(m_users, index);
	}

	public static Hashtable GetUser(string id)
	{
		// Linear search: the first user with that id wins, and an unknown id gives null.
		foreach (Hashtable user in m_users) {
			if (user["id"].ToString() == id)
				return user;
		}
		return null;
	}

	public static int GetUserCount()
	{
		return m_users.Count;
	}

	public static void RemoveAllUsers()
	{
		m_users.Clear();
	}

	public static void SetUserNameById(string id, string username)
	{
		Hashtable user = GetUser(id);
		if (user != null)
			user["name"] = username;
	}

	// The best-ranked friend above me whose score is below the given score.
	public static Hashtable GetPassedUser(int score)
	{
		Hashtable me = GetUser(m_userID);
		int myRank = (me != null) ? (int)me["rank"] : int.MaxValue;

		// Returns the first match in list order, which is the best-ranked one only while users
		// were added by rank. Example: A rank 1 score 900, B rank 2 score 500, me rank 3; a score
		// of 600 skips A, since 900 is not below it, and returns B.
		foreach (Hashtable user in m_users) {
			// Scores are stored as strings, and int.Parse throws on a non-numeric one.
			if (user["id"].ToString() != m_userID && (int)user["rank"] < myRank && int.Parse(user["score"].ToString()) < score)
				return user;
		}
		return null;
	}

	//-----------------------
	// App requests
	//-----------------------
	public static void AddAppRequest(string msgId, string fromId, string fromName, string data, string createdTime)
	{
		Hashtable request = new Hashtable();
		request["msg_id"] = msgId;
		request["id"] = fromId;
		request["name"] = fromName;
		request["data"] = data;
		request["created_time"] = createdTime;
		m_appRequests.Add(request);
	}

	public static Hashtable GetAppRequest(int index)
	{
		return ItemAt(m_appRequests, index);
	}

	static Hashtable ItemAt(ArrayList list, int index)
	{
		if (index < 0 || index >= list.Count)
			return null;
		return (Hashtable)list[index];
	}

	public static int GetAppRequestsCount()
	{
		return m_appRequests.Count;
	}

	public static void RemoveAllAppRequests()
	{
		m_appRequests.Clear();
	}

	public static void RemoveAppRequestByMsgId(string msgId)
	{
		// Walks backwards so that RemoveAt cannot shift an unvisited request into the index just
		// checked. Every request with that id is removed.
		for (int i = m_appRequests.Count - 1; i >= 0; i--) {
			if (((Hashtable)m_appRequests[i])["msg_id"].ToString() == msgId)
				m_appRequests.RemoveAt(i);
		}
	}

	//-----------------------
	// Pictures
	//-----------------------
	public static void AddPicture(string id, Texture2D tex)
	{
		// A second picture for the same id replaces the first.
		m_pictures[id] = tex;
	}

	public static Texture2D GetPicture(string id)
	{
		// An id that was never added gives null.
		return m_pictures[id] as Texture2D;
	}
}
