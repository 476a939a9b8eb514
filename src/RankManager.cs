/*
 * Fills the ranking rows and the message rows, which are Rank components, from GlobalSNS's users
 * and app requests. It shows one row per entry, up to the number of rows, and hides the rest.
 * Pictures that arrive later are applied by id through SetRankPicture and SetRequestPicture.
 */
using System.Collections;
using UnityEngine;

public class RankManager : MonoBehaviour {

	public Rank[] m_ranks;
	public Rank[] m_requests;

	public void UpdateUserRank() {
		UpdateRanks(false);
	}

	public void UpdateUserRankGiftSend() {
		UpdateRanks(true);
	}

	// Logged in: one row a user in ranking order. Logged out: me with the local high score.
	void UpdateRanks(bool giftSend) {
		int count = 0;

		if (GlobalSNS.m_isFBLoggedIn) {
			// Example: 7 users and 5 rows fill rows 0 to 4 and hide none; 2 users fill rows 0 and
			// 1, and rows 2 to 4 are hidden below.
			for (; count < GlobalSNS.GetUserCount() && count < m_ranks.Length; count++) {
				Hashtable user = GlobalSNS.GetUser(count);
				Rank row = m_ranks[count];

				row.SetRank(user["rank"].ToString());
				row.SetIdUserName(user["id"].ToString(), user["name"].ToString());
				row.SetUserScore(user["score"].ToString());
				// GetPicture gives null for a picture not yet loaded; SetRankPicture fills it in
				// later.
				row.SetPicture(GlobalSNS.GetPicture(row.m_id));

				if (giftSend) {
					// In gift mode the button shows only on other users' rows that GlobalStorage
					// allows a request to. Otherwise the button keeps its earlier state.
					NGUITools.SetActive(row.m_giftButton, row.m_id != GlobalSNS.m_userID && GlobalStorage.IsAppRequestAvailable(row.m_id));
				}
				NGUITools.SetActive(row.gameObject, true);
			}
		} else if (m_ranks.Length > 0) {
			// The single "Me" row gets an empty id, so later picture updates match it only for an
			// empty id.
			Rank row = m_ranks[0];
			row.SetRank("1");
			row.SetIdUserName(string.Empty, "Me");
			row.SetUserScore(GlobalStorage.m_highScore.ToString());
			row.SetPicture(null);
			NGUITools.SetActive(row.m_giftButton, false);
			NGUITools.SetActive(row.gameObject, true);
			count = 1;
		}

		for (int i = count; i < m_ranks.Length; i++) {
			NGUITools.SetActive(m_ranks[i].gameObject, false);
		}
	}

	public void UpdateAppRequest() {
		int count = 0;

		for (; count < GlobalSNS.GetAppRequestsCount() && count < m_requests.Length; count++) {
			Hashtable request = GlobalSNS.GetAppRequest(count);
			Rank row = m_requests[count];

			row.SetIdUserName(request["id"].ToString(), request["name"].ToString());
			row.m_msgId = request["msg_id"].ToString();
			row.SetPicture(GlobalSNS.GetPicture(row.m_id));
			NGUITools.SetActive(row.gameObject, true);
		}

		for (int i = count; i < m_requests.Length; i++) {
			NGUITools.SetActive(m_requests[i].gameObject, false);
		}
	}

	public void SetRankPicture(string id, Texture2D tex) {
		SetPicture(m_ranks, id, tex);
	}

	public void SetRequestPicture(string id, Texture2D tex) {
		SetPicture(m_requests, id, tex);
	}

	void SetPicture(Rank[] rows, string id, Texture2D tex) {
		foreach (Rank row in rows) {
			// Every row with a matching id is updated, not just the first one.
			if (row.m_id == id)
				row.SetPicture(tex);
		}
	}
}
