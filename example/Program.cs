// The host's part: builds the intro, registers the "Game" level, and reads typed commands:
// tap, key escape, click NAME, wait SECONDS, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Roots and their direct children that were active after the last stepped frame; Frames
	/// compares each new frame against this set to print what appeared and what vanished.
	/// </summary>
	private static HashSet<GameObject> s_shown = new HashSet<GameObject>();

	public static void Main()
	{
		Engine.AddLevel("Game", Scenes.BuildGame);
		Scenes.BuildIntro();
		string line;
		// Reading stops at end of input or once a step sets Quit; the quit command returns at once
		// and prints no closing message.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			// The split gives at most two parts, so a NAME with spaces stays whole; an empty line
			// leaves words[0] empty and gets the help text.
			string[] words = line.Trim().Split(' ', 2);
			string argument = words.Length > 1 ? words[1] : string.Empty;
			switch (words[0])
			{
				case "tap":
					Engine.Tap();
					Frames(1);
					break;
				case "key":
					if (argument == "escape")
						Engine.KeyUp(KeyCode.Escape);
					Frames(1);
					break;
				case "click":
					Click(argument);
					Frames(1);
					break;
				case "wait":
					// Seconds become frames at 30 per second: "wait 0.5" runs 15 frames, while
					// "wait 0.01" rounds 0.3 down to 0 and runs none.
					Frames((int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) * 30));
					break;
				case "show":
					foreach (GameObject root in Engine.Roots)
						Show(root.transform, 0);
					break;
				case "quit":
					return;
				default:
					Console.WriteLine("? commands: tap, key escape, click NAME, wait SECONDS, show, quit");
					break;
			}
		}
		if (Engine.Quit)
			Console.WriteLine("> the game has quit");
	}

	// An active object NAME with a UIButtonMessage is clicked; otherwise NAME is sent to the UI root, as a menu button does.
	public static void Click(string name)
	{
		// Walk order decides ties: the first active object named NAME that has a UIButtonMessage
		// wins.
		UIButtonMessage button = Active().Where(go => go.name == name).Select(go => go.GetComponent<UIButtonMessage>()).FirstOrDefault(b => b != null);
		if (button != null)
			button.OnClick();
		else
			Engine.Roots.First(go => go.name == "UIRoot").SendMessage(name);
	}

	public static IEnumerable<GameObject> All() => Engine.Roots.SelectMany(root => Walk(root.transform));

	public static IEnumerable<GameObject> Active() => All().Where(go => go.activeInHierarchy);

	/// <summary>
	/// Pre-order: each object comes before its children, and children come in index order; inactive
	/// objects are included too.
	/// </summary>
	private static IEnumerable<GameObject> Walk(Transform t) => new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Walk(t.GetChild(i))));

	// Steps frames and tells which top objects and their children came and went.
	private static void Frames(int count)
	{
		// Stopping on Quit skips the remaining frames once the game has quit.
		for (int i = 0; i < count && !Engine.Quit; i++)
		{
			Engine.Step();
			// Objects deeper than a root's direct children are not tracked, so nothing is printed
			// when they appear or disappear.
			HashSet<GameObject> shown = Active().Where(go => go.transform.parent == null || go.transform.parent.parent == null).ToHashSet();
			foreach (GameObject go in shown.Except(s_shown))
				Console.WriteLine("> + " + go.name);
			foreach (GameObject go in s_shown.Except(shown))
				Console.WriteLine("> - " + go.name);
			s_shown = shown;
		}
	}

	private static void Show(Transform t, int depth)
	{
		// Checking activeSelf skips an inactive object together with its whole subtree.
		if (!t.gameObject.activeSelf)
			return;
		UILabel label = t.gameObject.GetComponent<UILabel>();
		string text = label != null && label.text.Length > 0 ? ": \"" + label.text.Replace("\n", "\\n") + "\"" : string.Empty;
		AudioSource sound = t.gameObject.GetComponent<AudioSource>();
		// For example, an object "Bgm" at depth 1 whose source is playing prints "|   Bgm
		// (playing)".
		text += sound != null && sound.isPlaying ? " (playing)" : string.Empty;
		Console.WriteLine("| " + new string(' ', depth * 2) + t.gameObject.name + text);
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), depth + 1);
	}
}
