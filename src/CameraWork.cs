/*
 * Moves the camera's transform to one of three stored spots. Each Cam method copies only the
 * position, so the rotation stays as it was, and an unset spot throws.
 */
using UnityEngine;

public class CameraWork : MonoBehaviour {

	public Transform m_spotMain = null;
	public Transform m_spotGame = null;
	public Transform m_spotShop = null;

	public void CamMain() {
		transform.position = m_spotMain.position;
	}

	public void CamGame() {
		transform.position = m_spotGame.position;
	}

	public void CamShop() {
		transform.position = m_spotShop.position;
	}
}
