/*
 * Shop panel logic. It swaps between the item and cash panels, shows or hides the
 * purchase-in-progress overlay, and opens a gift box whose rewards it lists before refreshing the
 * star count.
 */
using UnityEngine;

public class UIShop : MonoBehaviour {

	public UILabel m_shopStar = null;
	public GameObject m_itemPanel = null;
	public GameObject m_cashPanel = null;
	public GameObject m_purchaseInProgress = null;
	public UILabel m_giftBoxResult = null;

	void UpdateStarShopEx() {
		m_shopStar.text = "@ " + GlobalStorage.m_star;
	}

	void OpenCashShop() {
		NGUITools.SetActive(m_itemPanel, false);
		NGUITools.SetActive(m_cashPanel, true);
	}

	void OpenPreviousPanel() {
		NGUITools.SetActive(m_cashPanel, false);
		NGUITools.SetActive(m_itemPanel, true);
	}

	void OpenPurchaseInProgressShop() {
		NGUITools.SetActive(m_purchaseInProgress, true);
	}

	void ClosePurchaseInProgressShop() {
		NGUITools.SetActive(m_purchaseInProgress, false);
	}

	void OpenGiftBox() {
		int helmet, mask, glasses, star;
		// GlobalStorage.OpenGiftBox returns the rewards through the out parameters. Example: a
		// star value of 50 shows as "Star +50" on the first line of the result label.
		GlobalStorage.OpenGiftBox(out helmet, out mask, out glasses, out star);

		m_giftBoxResult.text = "Star +" + star + "\nHelmet +" + helmet + "\nMask +" + mask + "\nGlasses +" + glasses;

		GlobalData.m_player.m_uiManager.PlaySoundBoxOpen();
		UpdateStarShopEx();
	}
}
