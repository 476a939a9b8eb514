// Plugin stand-in for the Facebook Graph API: answers from the graph that FacebookAndroid loaded,
// calling back at once with Hashtable/ArrayList results. No open session: an error.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { GET, POST }

	public static class Utils
	{
		public static void logObject(object obj) => Debug.Log(JsonSerializer.Serialize(obj));
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public string accessToken => FacebookAndroid.getAccessToken();

		public void graphRequest(string path, Action<string, object> completionHandler) => graphRequest(path, HTTPVerb.GET, null, completionHandler);

		public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler) => graphRequest(path, verb, null, completionHandler);

		/// <summary>
		/// The Graph API answers over the network after the call returns. This stub computes the
		/// answer from the loaded graph and calls completionHandler before returning.
		/// </summary>
		public void graphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			Answer(() => Graph(path, verb, parameters), path, completionHandler);
		}

		/// <summary>
		/// Returns a token built from appId at once; no request is made and appSecret is ignored.
		/// </summary>
		public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler) => completionHandler("app-token-" + appId);

		public void getFriends(Action<string, object> completionHandler)
		{
			Answer(() => Data(FacebookAndroid.Users.Cast<Hashtable>().Where(u => (string)u["id"] != FacebookAndroid.Me).Select(Who)), "friends", completionHandler);
		}

		public void getScores(string userId, Action<string, object> completionHandler)
		{
			Answer(() => Scores(u => (string)u["id"] == userId), userId + "/scores", completionHandler);
		}

		/// <summary>
		/// Nothing is posted: the message is only logged and answered with a new id.
		/// </summary>
		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
		{
			Debug.Log("Facebook post: " + message + " " + link);
			Answer(() => new Hashtable { ["id"] = FacebookAndroid.NewId() }, "me/feed", completionHandler);
		}

		private static void Answer(Func<object> answer, string path, Action<string, object> completionHandler)
		{
			object result = FacebookAndroid.isSessionValid() ? answer() : null;
			completionHandler(result == null ? (FacebookAndroid.isSessionValid() ? "unknown path " : "no open session for ") + path : null, result);
		}

		private static object Graph(string path, HTTPVerb verb, Dictionary<string, object> parameters)
		{
			string[] parts = path.Split('?');
			string query = parts.Length > 1 ? parts[1] : string.Empty;
			string[] segments = parts[0].Split('/');
			string me = FacebookAndroid.Me;
			if (parts[0] == "me")
				return new Hashtable { ["id"] = me, ["name"] = FacebookAndroid.User(me)["name"], ["username"] = FacebookAndroid.User(me)["username"] };
			if (segments.Length == 2 && segments[1] == "scores")
			{
				if (verb == HTTPVerb.GET)
					return Scores(u => u.ContainsKey("score"));
				FacebookAndroid.User(me)["score"] = long.Parse(parameters["score"].ToString());
				return true;
			}
			if (segments.Length == 2 && segments[1] == "apprequests")
				return Data(FacebookAndroid.Requests.Cast<Hashtable>().Where(r => (string)r["to"] == segments[0]).Select(r => new Hashtable
				{
					["id"] = r["id"], ["from"] = Who(FacebookAndroid.User((string)r["from"])), ["data"] = r["data"], ["created_time"] = r["created_time"]
				}));
			if (segments.Length == 2 && verb == HTTPVerb.POST && (segments[1] == "og.likes" || segments[1] == "likes"))
				return new Hashtable { ["id"] = FacebookAndroid.NewId() };
			Hashtable request = FacebookAndroid.Requests.Cast<Hashtable>().FirstOrDefault(r => (string)r["id"] == parts[0]);
			if (request != null && verb == HTTPVerb.POST && query.Contains("method=delete"))
			{
				FacebookAndroid.Requests.Remove(request);
				return true;
			}
			Hashtable user = FacebookAndroid.User(parts[0]);
			if (user != null && query.Contains("fields=username"))
				return new Hashtable { ["id"] = user["id"], ["username"] = user["username"] };
			return null;
		}

		private static Hashtable Scores(Func<Hashtable, bool> which)
		{
			return Data(FacebookAndroid.Users.Cast<Hashtable>().Where(u => u.ContainsKey("score") && which(u)).OrderByDescending(u => (long)u["score"])
				.Select(u => new Hashtable { ["user"] = Who(u), ["score"] = u["score"] }));
		}

		private static Hashtable Who(Hashtable user) => new Hashtable { ["id"] = user["id"], ["name"] = user["name"] };

		private static Hashtable Data(IEnumerable<Hashtable> rows) => new Hashtable { ["data"] = new ArrayList(rows.ToList()) };
	}
}
