// Plugin stand-in for the Facebook sign-in service: a plain stand-in that keeps its accounts in the
// graph file named by FACEBOOK_GRAPH (unset: no Facebook account on this device).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum FacebookSessionDefaultAudience { Everyone }

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;

	internal static void SessionOpened() => sessionOpenedEvent?.Invoke();
	internal static void LoginFailed(string error) => loginFailedEvent?.Invoke(error);
}

public static class FacebookAndroid
{
	internal static Hashtable s_graph;
	private static string s_path;
	private static bool s_session;
	private static int s_lastId = 9000;

	internal static string Me => s_graph["me"] as string;
	internal static ArrayList Users => s_graph["users"] as ArrayList ?? new ArrayList();
	internal static ArrayList Requests => (ArrayList)(s_graph["requests"] ?? (s_graph["requests"] = new ArrayList()));
	internal static string NewId() => (++s_lastId).ToString();
	internal static Hashtable User(string id) => Users.Cast<Hashtable>().FirstOrDefault(u => (string)u["id"] == id);

	// Loads the graph once (again only when FACEBOOK_GRAPH names another file).
	public static void init(bool printDebug)
	{
		string path = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH");
		if (s_graph != null && path == s_path)
			return;
		s_path = path;
		s_graph = path == null ? new Hashtable() : (Hashtable)Read(JsonDocument.Parse(File.ReadAllText(path)).RootElement);
		s_session = s_graph["session"] is true && Me != null;
		Debug.Log("FacebookAndroid.init: " + (path ?? "no graph"));
	}

	public static bool isSessionValid() => s_session;

	public static string getAccessToken() => s_session ? "access_token=token-" + Me : null;

	/// <summary>
	/// The SDK shows a login screen and reports the outcome later. Here the session opens or fails
	/// at once, depending on whether the graph names a "me" account.
	/// </summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("FacebookAndroid.loginWithReadPermissions: " + string.Join(",", permissions));
		s_session = Me != null;
		if (s_session)
			FacebookManager.SessionOpened();
		else
			FacebookManager.LoginFailed("no Facebook account on this device");
	}

	/// <summary>
	/// Only logs; no publish permissions are requested, unlike the SDK.
	/// </summary>
	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
	{
		Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions: " + string.Join(",", permissions) + " " + audience);
	}

	public static void logout()
	{
		s_session = false;
	}

	// An "apprequests" dialog with "to" adds a request from me to that user.
	public static void showDialog(string name, Dictionary<string, string> parameters)
	{
		Debug.Log("FacebookAndroid.showDialog: " + name + " " + string.Join(", ", parameters));
		if (name == "apprequests" && s_session && parameters.TryGetValue("to", out string to))
			Requests.Add(new Hashtable { ["id"] = NewId(), ["from"] = Me, ["to"] = to, ["data"] = parameters["data"], ["created_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss+0000") });
	}

	private static object Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = Read(property.Value);
				return table;
			case JsonValueKind.Array:
				return new ArrayList(element.EnumerateArray().Select(Read).ToList());
			case JsonValueKind.Number:
				return element.GetInt64();
			case JsonValueKind.True:
			case JsonValueKind.False:
				return element.GetBoolean();
			default:
				return element.GetString();
		}
	}
}
