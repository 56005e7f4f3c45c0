using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Platform.Android;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Does what the Unity player does: builds the scene, runs frames, feeds touches, clicks and keys,
/// and prints what the screen shows. One command a line:
/// wait S · click NAME · hold · release · swipe DX · back · show · pause · resume · quit
/// </summary>
public class Host
{
	//Frames a swipe takes to move
	const int SwipeFrames = 10;

	public SceneBuilder Scene;
	//Settings given to the engine at Start (null: left as the environment has them)
	public string DataDir;
	public string UrlMap;
	//True once the app has quit (the quit command or the game's own Application.Quit)
	public bool Quit;

	public Host(string dataDir = null, string urlMap = null)
	{
		DataDir = dataDir;
		UrlMap = urlMap;
	}

	/// <summary>The player's server folder, which the default URL map serves.</summary>
	public static string ServerDir
	{
		get { return Path.Combine(AppContext.BaseDirectory, "server") + Path.DirectorySeparatorChar; }
	}

	/// <summary>Maps the example hosts and the currency conversion service to the server folder.</summary>
	public static string DefaultUrlMap
	{
		get
		{
			string to = "file://" + ServerDir;
			return "https://config.example/=" + to + ";https://cdn.example/=" + to + ";http://www.lanmetia.com/=" + to;
		}
	}

	/// <summary>Settings, a fresh engine, the scene built and activated.</summary>
	public void Start()
	{
		if (DataDir != null)
		{
			Environment.SetEnvironmentVariable("BOOP_DATA_DIR", DataDir);
		}
		if (UrlMap != null)
		{
			Environment.SetEnvironmentVariable("BOOP_URL_MAP", UrlMap);
		}
		else if (Environment.GetEnvironmentVariable("BOOP_URL_MAP") == null)
		{
			Environment.SetEnvironmentVariable("BOOP_URL_MAP", DefaultUrlMap);
		}
		// A fresh process: the engine and the stand-ins' records
		Engine.Reset();
		NativePopups.Reset();
		NativeShare.Reset();
		StoreConsole.Reset();
		Analytics.Flurry.Reset();
		Heyzap.HeyzapAds.Reset();
		Branch.Reset();
		OneSignal.Reset();
		Quit = false;
		Scene = SceneBuilder.Load();
	}

	/// <summary>Runs the commands, one a line, and returns what they printed.</summary>
	public string Run(string commands)
	{
		TextWriter original = Console.Out;
		StringWriter captured = new StringWriter();
		Console.SetOut(captured);
		try
		{
			foreach (string line in commands.Split('\n'))
			{
				if (Quit)
				{
					break;
				}
				Execute(line);
			}
		}
		finally
		{
			Console.SetOut(original);
		}
		return captured.ToString();
	}

	/// <summary>Runs one command; false once the app has quit.</summary>
	public bool Execute(string line)
	{
		string command = line.Trim();
		string arg = string.Empty;
		int space = command.IndexOf(' ');
		if (space > 0)
		{
			arg = command.Substring(space + 1).Trim();
			command = command.Substring(0, space);
		}

		float number;
		switch (command)
		{
		case "":
			break;
		case "wait":
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				Unknown(line);
				break;
			}
			Engine.Run(number);
			break;
		case "click":
			Click(arg);
			break;
		case "hold":
			Input.SetPointer(true, TouchPoint);
			Engine.Step();
			break;
		case "release":
			Input.SetPointer(false, TouchPoint);
			Engine.Step();
			break;
		case "swipe":
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				Unknown(line);
				break;
			}
			Swipe(number);
			break;
		case "back":
			Input.QueueKeyDown(KeyCode.Escape);
			Engine.Step();
			break;
		case "show":
			Console.Write(Show());
			break;
		case "pause":
			Engine.ApplicationPause(true);
			Engine.Step();
			break;
		case "resume":
			Engine.ApplicationPause(false);
			Engine.Step();
			break;
		case "quit":
			Engine.ApplicationQuit();
			Quit = true;
			break;
		default:
			Unknown(line);
			break;
		}

		// The game asked to quit (Application.Quit)
		if (!Quit && Application.quitRequested)
		{
			Engine.ApplicationQuit();
			Quit = true;
		}
		return !Quit;
	}

	static void Unknown(string line)
	{
		Console.WriteLine("unknown command: " + line.Trim());
	}

	//A touch on the play area, away from the UI
	static Vector3 TouchPoint
	{
		get { return new Vector3(Screen.width * 0.5f, Screen.height * 0.25f, 0f); }
	}

	/// <summary>Answers a native popup's button of that text, else presses the active, interactable button of that name.</summary>
	public void Click(string name)
	{
		foreach (NativePopup popup in NativePopups.Pending)
		{
			if (Array.IndexOf(popup.Buttons, name) >= 0)
			{
				NativePopups.Answer(name);
				Engine.Step();
				return;
			}
		}

		Button button = FindButton(name);
		if (button == null)
		{
			Console.WriteLine("no button " + name);
			return;
		}

		EventSystem.current.pointerOverUI = true;
		EventSystem.current.SetSelectedGameObject(button.gameObject);
		button.onClick.Invoke();
		Engine.Step();
		EventSystem.current.pointerOverUI = false;
		EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>Press at the screen centre, move DX pixels over a few frames, release.</summary>
	public void Swipe(float dx)
	{
		Vector3 start = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		Input.SetPointer(true, start);
		Engine.Step();
		for (int i = 1; i <= SwipeFrames; i++)
		{
			Input.SetPointer(true, start + new Vector3(dx * i / SwipeFrames, 0f, 0f));
			Engine.Step();
		}
		Input.SetPointer(false, start + new Vector3(dx, 0f, 0f));
		Engine.Step();
		Engine.Step();
	}

	// ---------------------------------------------------------------- the screen

	/// <summary>The first active, interactable button of that name, in hierarchy order.</summary>
	public static Button FindButton(string name)
	{
		foreach (GameObject go in ActiveObjects())
		{
			if (go.name == name)
			{
				Button b = go.GetComponent<Button>();
				if (b != null && b.enabled && b.interactable)
				{
					return b;
				}
			}
		}
		return null;
	}

	/// <summary>Every object active in the hierarchy, depth first in hierarchy order.</summary>
	public static List<GameObject> ActiveObjects()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject root in Engine.SceneRoots)
		{
			AddActive(root.transform, list);
		}
		return list;
	}

	static void AddActive(Transform t, List<GameObject> list)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		list.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
		{
			AddActive(t.GetChild(i), list);
		}
	}

	static string Name(GameObject go)
	{
		return go.name.Replace("(Clone)", string.Empty);
	}

	static string Xy(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", v.x, v.y);
	}

	static string Quote(string s)
	{
		return "\"" + s.Replace("\r", string.Empty).Replace("\n", "\\n") + "\"";
	}

	/// <summary>What the screen shows: the states, every text, every button, the sliders, native popups, and during play the hand and the nose.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		GameController gc = GameController.instance;
		sb.Append("state ").Append(gc.GameState).Append("  menu ").Append(gc.UI.getMenuState()).Append('\n');

		List<string> buttons = new List<string>();
		List<string> sliders = new List<string>();
		string star = null;
		foreach (GameObject go in ActiveObjects())
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
			{
				sb.Append(Name(go)).Append(": ").Append(Quote(text.text)).Append('\n');
			}
			Button button = go.GetComponent<Button>();
			if (button != null && button.enabled && button.interactable)
			{
				buttons.Add(Name(go));
			}
			Slider slider = go.GetComponent<Slider>();
			if (slider != null)
			{
				sliders.Add(Name(go) + "=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
			}
			if (go.name == "BonusStar")
			{
				star = "  star " + Xy(go.transform.position) + " " + go.GetComponent<AnimationCallbacks>().getBonusStarLayer();
			}
		}
		sb.Append("buttons:");
		foreach (string b in buttons)
		{
			sb.Append(' ').Append(b);
		}
		sb.Append('\n');
		if (sliders.Count > 0)
		{
			sb.Append("sliders: ").Append(string.Join(" ", sliders)).Append('\n');
		}

		foreach (NativePopup popup in NativePopups.Pending)
		{
			sb.Append("popup ").Append(Quote(popup.Title)).Append(": ").Append(Quote(popup.Message));
			foreach (string b in popup.Buttons)
			{
				sb.Append(" [").Append(b).Append(']');
			}
			sb.Append('\n');
		}

		if (gc.GameState == GameController.GAMESTATE.GAME)
		{
			sb.Append("hand ").Append(Xy(gc.handController.FingerTipPosition));
			sb.Append("  nose ").Append(Xy(gc.nosePosition));
			sb.Append("  score ").Append(gc.Score).Append("  strikes ").Append(gc.Strikes);
			if (star != null)
			{
				sb.Append(star);
			}
			sb.Append('\n');
		}
		return sb.ToString();
	}
}
