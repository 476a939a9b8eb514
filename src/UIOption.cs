/*
 * Writes the current sound, control and vibration settings from GlobalStorage into three labels.
 */
using UnityEngine;

public class UIOption : MonoBehaviour {

	public UILabel m_soundLabel = null;
	public UILabel m_controlLabel = null;
	public UILabel m_vibeLabel = null;

	void InitOption() {
		m_soundLabel.text = (GlobalStorage.m_optionSound == 1) ? "ON" : "OFF";

		// Control 1 shows Button and 2 shows Tilt; any other value, 0 included, shows Swipe.
		if (GlobalStorage.m_optionControl == 1) {
			m_controlLabel.text = "Button";
		} else if (GlobalStorage.m_optionControl == 2) {
			m_controlLabel.text = "Tilt";
		} else {
			m_controlLabel.text = "Swipe";
		}

		m_vibeLabel.text = (GlobalStorage.m_optionVibe == 1) ? "ON" : "OFF";
	}
}
