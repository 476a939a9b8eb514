// Plugin stand-in for the store's billing service: it logs its start, and no purchase ever goes through.
using UnityEngine;

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init: billing stand-in, purchases answer unpaid");
	}
}
