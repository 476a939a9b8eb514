/*
 * Medal i shows exactly when GlobalAchievement flag i is set, so m_medals must not be longer than
 * the 13 flags.
 */
using UnityEngine;

public class UIStat : MonoBehaviour {

	// one medal an achievement
	public GameObject[] m_medals;

	void UpdateMedal() {
		for (int i = 0; i < m_medals.Length; i++) {
			NGUITools.SetActive(m_medals[i], GlobalAchievement.m_bIsArchieved[i]);
		}
	}
}
