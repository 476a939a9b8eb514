using UnityEngine;

/// <summary>
/// One row of the ranking or of the message box.
/// </summary>
public class Rank : MonoBehaviour {

	public UILabel m_rank = null;
	public UILabel m_name = null;
	public UILabel m_score = null;
	public UITexture m_picture = null;
	public GameObject m_giftButton = null;

	public string m_id = string.Empty;
	public string m_msgId = string.Empty;

	public void SetRank(string s) {
		m_rank.text = s;
	}

	public void SetIdUserName(string id, string name) {
		m_id = id;
		m_name.text = name;
	}

	public void SetUserScore(string s) {
		m_score.text = s;
	}

	public void SetPicture(Texture2D tex) {
		m_picture.mainTexture = tex;
	}

	// gift button of a ranking row
	void SendGift() {
		GlobalData.m_player.m_uiManager.FacebookAppRequest(m_id);
		GlobalStorage.SetAppRequestData(m_id);
		NGUITools.SetActive(m_giftButton, false);
	}

	// open button of a message row
	void OpenGift() {
		GlobalData.m_player.m_uiManager.FacebookAppRequestOpen(m_msgId);
	}
}
