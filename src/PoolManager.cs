using System.Collections;
using UnityEngine;

public class PoolManager
{
	static ArrayList m_pool = new ArrayList();

	// Takes the piece out of play and keeps it for the next spawn.
	public static void Despawn(GameObject go)
	{
		NGUITools.SetActive(go, false);
		if (!m_pool.Contains(go))
			m_pool.Add(go);
	}
}
