// Plugin stand-in for the Twitter sign-in service: no Twitter account here; it logs what it is given.
using UnityEngine;

public static class TwitterAndroid
{
	public static bool isLoggedIn() => false;

	public static void init(string consumerKey, string consumerSecret)
	{
		Debug.Log("TwitterAndroid.init: " + consumerKey);
	}

	public static void postUpdateWithImage(string status, byte[] image)
	{
		Debug.Log("TwitterAndroid.postUpdateWithImage: " + status + " (" + image.Length + " bytes of PNG)");
	}
}
