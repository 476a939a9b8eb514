// Engine stand-in: a real ICMP echo and a real HTTP GET, sent to UNITY_NET_HOST instead of the host the code names.
using System;
using System.Diagnostics;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>
	/// Both Ping and WWW finish their request inside the constructor, so isDone is already true,
	/// unlike Unity's versions, which complete in the background over later frames.
	/// </summary>
	public class Ping
	{
		public bool isDone { get; private set; }
		public int time { get; private set; } = -1;
		public string ip { get; private set; }

		public Ping(string address)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_NET_HOST")?.Split(':')[0] ?? address;
			try
			{
				Stopwatch watch = Stopwatch.StartNew();
				System.Net.NetworkInformation.PingReply reply = new System.Net.NetworkInformation.Ping().Send(host, 1000);
				if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
				{
					time = Math.Max(1, (int)Math.Ceiling(watch.Elapsed.TotalMilliseconds));
					ip = reply.Address.ToString();
				}
			}
			catch (System.Net.NetworkInformation.PingException)
			{
			}
			isDone = true;
		}

		public void DestroyPing()
		{
		}
	}

	public class WWW
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public bool isDone { get; private set; }
		public string error { get; private set; }
		public Texture2D texture { get; private set; }

		public WWW(string url)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_NET_HOST");
			if (host != null)
				url = "http://" + host + new Uri(url).PathAndQuery;
			try
			{
				byte[] bytes = s_client.GetByteArrayAsync(url).Result;
				// Width and height from a PNG header, when the bytes hold one.
				texture = bytes.Length >= 24 ? new Texture2D(Size(bytes, 16), Size(bytes, 20)) : new Texture2D(0, 0);
			}
			catch (AggregateException e)
			{
				error = e.InnerException.Message;
			}
			isDone = true;
		}

		private static int Size(byte[] bytes, int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
	}
}
