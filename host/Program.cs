/*
 * Runs the game headless and scripts it from standard input. Startup picks the data folder from
 * "--data" or a temp subfolder, loads the scene, steps a frame, creates Global.Instance and runs
 * one wait; after that, each input line is one command. UI commands find their target by path
 * among the active objects under the NGUI root, deliver a message and step a frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// Plays the engine's part: starts the game in scene "Main", runs frames and feeds it commands from standard input.
public static class HostProgram
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Path.GetTempPath(), "sniper-data");
		// Stopping one short of the end ignores a trailing "--data" with no value; if it is given
		// twice, the later value wins.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data")
			{
				data = args[i + 1];
			}
		}
		Directory.CreateDirectory(data);
		Application.persistentDataPath = Path.GetFullPath(data);
		// LoadLevel here only records the name in Engine.pendingLevel and loads nothing itself.
		Application.LoadLevel(Global.Main);
		Engine.Frame();
		_ = Global.Instance;
		Engine.Run(1f);

		string line;
		while (!Engine.IsQuit && (line = Console.ReadLine()) != null)
		{
			// Empty entries are dropped, so "drag  Btn 3 -2" with doubled spaces still gives drag,
			// Btn, 3, -2.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			// A missing argument or an unparsable number throws. The error is printed and the next
			// line is still read.
			try
			{
				if (!Command(words))
				{
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns false only for "quit", which ends the read loop; an unknown word prints an error and
	/// the loop goes on.
	/// </summary>
	private static bool Command(string[] words)
	{
		switch (words[0])
		{
		case "click":
			Send(words[1], "OnClick", null);
			break;
		case "drag":
			Send(words[1], "OnDrag", new Vector2(Number(words[2]), Number(words[3])));
			break;
		case "press":
			Send(words[1], "OnPress", true);
			break;
		case "release":
			Send(words[1], "OnPress", false);
			break;
		case "back":
			Engine.PressBack();
			Engine.Frame();
			break;
		case "wait":
			Engine.Run(Number(words[1]));
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("error: unknown command " + words[0]);
			break;
		}
		return true;
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same under any locale, and "0,5" throws.
	/// </summary>
	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Matches a full path or a suffix after a slash: "Btn" matches "Panel/Btn" but not
	/// "Panel/MyBtn". When several objects match, the last one in depth-first order wins.
	/// </summary>
	private static void Send(string path, string message, object value)
	{
		GameObject target = null;
		foreach (KeyValuePair<string, GameObject> item in ActiveObjects())
		{
			if (item.Key == path || item.Key.EndsWith("/" + path))
			{
				target = item.Value;
			}
		}
		if (target == null)
		{
			Console.WriteLine("error: no active object " + path);
			return;
		}
		target.SendMessage(message, value);
		Engine.Frame();
	}

	private static void Show()
	{
		PrintState();
		foreach (KeyValuePair<string, GameObject> item in ActiveObjects())
		{
			UILabel label = item.Value.GetComponent<UILabel>();
			if (label != null && label.enabled)
			{
				Console.WriteLine(item.Key + " = " + label.text.Replace("\n", "\\n"));
			}
			UISprite sprite = item.Value.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && sprite.fillAmount < 1f)
			{
				Console.WriteLine(item.Key + " fill=" + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			}
		}
	}

	private static void PrintState()
	{
		jalriNor.UI.IUIState state = NGUIManager.Instance.CurrentState;
		Console.WriteLine("state: " + (state == null ? "none" : state.Key()));
	}

	// Active objects under the UI root, depth first, with their paths below the root.
	private static List<KeyValuePair<string, GameObject>> ActiveObjects()
	{
		List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
		Transform root = NGUIManager.Instance.nguiRootHolder.GetRootTransform();
		for (int i = 0; i < root.childCount; i++)
		{
			Collect(root.GetChild(i), root.GetChild(i).name, list);
		}
		return list;
	}

	/// <summary>
	/// An inactive object is skipped along with its whole subtree. The root itself is never listed,
	/// so paths start at its children.
	/// </summary>
	private static void Collect(Transform t, string path, List<KeyValuePair<string, GameObject>> list)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		list.Add(new KeyValuePair<string, GameObject>(path, t.gameObject));
		for (int i = 0; i < t.childCount; i++)
		{
			Collect(t.GetChild(i), path + "/" + t.GetChild(i).name, list);
		}
	}
}
