/*
 * Shows or hides the lock icons on the three difficulty buttons according to the unlock level held
 * in GlobalStorage.
 */
using UnityEngine;

public class UIMainMenu : MonoBehaviour {

    public UISprite m_lockBeginner = null;
    public UISprite m_lockAdvanced = null;
    public UISprite m_lockChallenge = null;

    public UISprite m_buttonBeginner = null;
    public UISprite m_buttonAdvanced = null;
    public UISprite m_buttonChallenge = null;

    /// <summary>
    /// Opaque grey at 150/255, about 0.59 per channel; m_unlockedColor is opaque white.
    /// </summary>
    private Color m_lockedColor = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f, 255f / 255.0f);
    private Color m_unlockedColor = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);

	// Use this for initialization
	void Start () 
    {
	}

    /// <summary>
    /// Level 0 locks all three, 1 unlocks Beginner, 2 also unlocks Advanced; any other value,
    /// including negatives or 3 and above, unlocks all. Each lock sprite must be assigned, since
    /// its gameObject is read.
    /// </summary>
    private void InitUnlockLevel()
    {
        if(GlobalStorage.m_unlockLevel == 0)
        {
            NGUITools.SetActive(m_lockBeginner.gameObject, true);
            NGUITools.SetActive(m_lockAdvanced.gameObject, true);
            NGUITools.SetActive(m_lockChallenge.gameObject, true);
        }
        else if(GlobalStorage.m_unlockLevel == 1)
        {
            NGUITools.SetActive(m_lockBeginner.gameObject, false);
            NGUITools.SetActive(m_lockAdvanced.gameObject, true);
            NGUITools.SetActive(m_lockChallenge.gameObject, true);
        }
        else if(GlobalStorage.m_unlockLevel == 2)
        {
            NGUITools.SetActive(m_lockBeginner.gameObject, false);
            NGUITools.SetActive(m_lockAdvanced.gameObject, false);
            NGUITools.SetActive(m_lockChallenge.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(m_lockBeginner.gameObject, false);
            NGUITools.SetActive(m_lockAdvanced.gameObject, false);
            NGUITools.SetActive(m_lockChallenge.gameObject, false);
        }
    }

}
