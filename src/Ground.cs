/*
 * Moves a ground segment along negative z at the shared GlobalData.m_speed each frame and despawns
 * it once its end marker passes z = -5; AwakeEx lets a reused segment reset to its first-recorded
 * local position.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

	public Transform	m_startSpot;
	public Transform	m_endSpot;

	private Vector3		m_positionOriginal;

	private bool		m_isFirstTime = true;

	// Use this for initialization
	void Awake() {
		// The first Awake records the starting position, and every later call restores it.
		if (m_isFirstTime) {
			m_positionOriginal = transform.localPosition;
			m_isFirstTime = false;
		} else {
			transform.localPosition = m_positionOriginal;
		}
	}

	void Start() {
	}

	public void AwakeEx()
	{
		Awake ();
	}
	
	public void StartEx()
	{
		Start ();
	}

	
	// Update is called once per frame
	void Update () {
		UpdateMovement ();
	}
	
	void UpdateMovement ()
	{
		float speed = GlobalData.m_speed;
		Vector3 pos = transform.position;
		pos.z   -= speed * Time.deltaTime;
		transform.position = pos;
		
		float posEnd = m_endSpot.position.z;
		if (posEnd < -5) {
			// Despawns the root object, so the whole hierarchy goes back to PoolManager, not just
			// this child.
			PoolManager.Despawn(transform.root.gameObject);
		}
	}
}
