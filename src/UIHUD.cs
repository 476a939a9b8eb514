/*
 * Mirrors item ownership in GlobalStorage onto six HUD icons. Nothing here watches the counts, so
 * SetItemIcons must run again after they change. NGUITools.SetActive skips an icon that is unset.
 */
using UnityEngine;

public class UIHUD : MonoBehaviour {

	public GameObject m_iconGlasses = null;
	public GameObject m_iconHelmet = null;
	public GameObject m_iconMask = null;
	public GameObject m_iconExtraLife = null;
	public GameObject m_iconHead500 = null;
	public GameObject m_iconHead1000 = null;

	// An item's icon shows when at least one is owned.
	public void SetItemIcons() {
		NGUITools.SetActive(m_iconGlasses, GlobalStorage.m_itemGlasses > 0);
		NGUITools.SetActive(m_iconHelmet, GlobalStorage.m_itemHelmet > 0);
		NGUITools.SetActive(m_iconMask, GlobalStorage.m_itemMask > 0);
		NGUITools.SetActive(m_iconExtraLife, GlobalStorage.m_itemExtraLife > 0);
		NGUITools.SetActive(m_iconHead500, GlobalStorage.m_itemHead500 > 0);
		NGUITools.SetActive(m_iconHead1000, GlobalStorage.m_itemHead1000 > 0);
	}
}
