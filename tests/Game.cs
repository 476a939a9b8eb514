using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts each test from a new install: fresh statics, an empty save folder, the network at this machine.
static class Game
{
	private static Dictionary<FieldInfo, object> s_initial;

	public static void Reset(string graph = null)
	{
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		Environment.SetEnvironmentVariable("UNITY_NET_HOST", "127.0.0.1");
		Environment.SetEnvironmentVariable("FACEBOOK_GRAPH", graph);
		Engine.Reset();
		s_initial ??= new[] { typeof(GlobalData), typeof(GlobalStorage), typeof(GlobalSNS), typeof(GlobalAchievement), typeof(GlobalStage), typeof(UIManager) }
			.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral)
			.ToDictionary(field => field, field => field.GetValue(null));
		foreach ((FieldInfo field, object value) in s_initial)
			field.SetValue(null, value switch
			{
				Array array => Array.CreateInstance(array.GetType().GetElementType(), array.Length),
				ICollection => Activator.CreateInstance(value.GetType()),
				_ => value
			});
		AudioListener.pause = false;
		AudioListener.volume = 1;
		GlobalAchievement.Init();
		GlobalStorage.Initialize();
	}

	// Loads the store again from its file, as a new start of the game does.
	public static void Reload()
	{
		typeof(GlobalStorage).GetField("m_initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		GlobalStorage.Initialize();
	}

	// The Game scene as the host builds it, past the start's internet and Facebook check.
	public static UIManager Start(string graph = null, string netHost = "127.0.0.1")
	{
		Reset(graph);
		Environment.SetEnvironmentVariable("UNITY_NET_HOST", netHost);
		Scenes.BuildGame();
		Engine.Run(3);
		return GlobalData.m_player.m_uiManager;
	}

	// A graph file of the test's own for the Facebook stand-in.
	public static string Graph(string json)
	{
		string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "graph.json");
		File.WriteAllText(path, json.Replace('\'', '"'));
		return path;
	}

	// What the game and the stand-ins print while the action runs.
	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	public static GameObject Find(string name) => Program.All().First(go => go.name == name);

	public static bool Shown(string name) => Find(name).activeInHierarchy;

	public static string Text(string name) => Find(name).GetComponent<UILabel>().text;

	public static bool Playing(string name) => Find(name).GetComponent<AudioSource>().isPlaying;

	public static Vector3 At(string name) => Find(name).transform.position;
}
