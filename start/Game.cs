using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part: registers a builder for each scene of SceneMap and each prefab that
/// Resources.Load asks for, runs frames, and carries out the typed commands.
/// </summary>
public class Game
{
	public bool Quit => Engine.QuitRequested;

	public void Boot()
	{
		Engine.Reset();
		FB.Reset();
		GameServer.StartFor(Environment.GetEnvironmentVariable("HB_SERVER"));
		Scenes.Register();
		Prefabs.Register();
		Engine.LoadLevelNow((int)SceneMap.FlashScreen);
	}

	public const string Help =
@"click NAME    click the button (GameObject) named NAME (A/B: a B inside an A)
tap [NAME]    a tap (mouse click and touch) on the screen's centre, or on NAME's place
jump          press the Jump button
key escape    press the Escape key
frames N      run N frames
wait S        run S seconds of frames
show          the current scene and the texts of the visible labels
quit          quit the game";

	public string Execute(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
		switch (words[0].ToLowerInvariant())
		{
			case "help": return Help;
			case "click":
				var button = FindVisible(arg);
				if (button == null) return "No visible button named " + arg;
				if (button.GetComponent<UIButtonMessage>() == null && button.GetComponent<MouseEventListener>() != null)
				{
					// What reads the pointer itself gets a press and a release on its place on the screen.
					var at = Camera.main.WorldToScreenPoint(button.GetComponent<Collider>().bounds.center);
					Press(at);
					Input.SetMouse(false, false, true, at);
					Input.SetTouch(at, TouchPhase.Ended);
				}
				else button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Engine.Frame();
				return "";
			case "tap":
				var target = arg == "" ? null : FindVisible(arg);
				if (arg != "" && target == null) return "No visible object named " + arg;
				// The named object's place, as the camera of its screen (or the main one) shows it.
				var place = target == null ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0)
					: (target.transform.root.GetComponentInChildren<Camera>() ?? Camera.main).WorldToScreenPoint(target.transform.position);
				Press(place);
				if (target == null) return "";
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);  // NGUI's click on what is tapped
				Engine.Frame();
				return "";
			case "jump":
				Input.PressButton("Jump");
				Engine.Frame();
				return "";
			case "key":
				if (!Enum.TryParse(arg, true, out KeyCode key)) return "Unknown key " + arg;
				Input.PressKey(key);
				Engine.Frame();
				return "";
			case "frames":
				for (int i = int.Parse(arg); i > 0 && !Quit; i--) Engine.Frame();
				return "";
			case "wait":
				Engine.Advance(float.Parse(arg, CultureInfo.InvariantCulture));
				return "";
			case "show": return Show();
			case "quit":
				if (!Quit) Application.Quit();
				return "";
			default: return "Unknown command " + words[0] + "; type help";
		}
	}

	/// <summary>A frame with the mouse pressed and a touch begun at that place on the screen.</summary>
	static void Press(Vector3 at)
	{
		Input.SetMouse(true, true, false, at);
		Input.SetTouch(at, TouchPhase.Began);
		Engine.Frame();
	}

	/// <summary>The active GameObject of that name; the most recently built where there are several.
	/// "A/B" names a B inside an A.</summary>
	public static GameObject FindVisible(string name) =>
		Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).LastOrDefault(g => Named(g.transform, name.Split('/')));

	static bool Named(Transform t, string[] path)
	{
		if (t.name != path[^1]) return false;
		int i = path.Length - 2;
		for (var a = t.parent; a != null && i >= 0; a = a.parent) if (a.name == path[i]) i--;
		return i < 0;
	}

	public static string SceneName => ((SceneMap)Application.loadedLevel).ToString();

	/// <summary>The texts of the visible labels, in the order they were built.</summary>
	public static List<string> Labels() =>
		Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text))
			.Select(l => l.name + ": " + l.text).ToList();

	/// <summary>The names of the visible buttons that answer a click.</summary>
	public static List<string> Buttons() =>
		Object.FindObjectsOfType(typeof(UIButtonMessage)).Cast<UIButtonMessage>().Where(b => b.enabled).Select(b => b.name)
			.Concat(Object.FindObjectsOfType(typeof(MouseEventListener)).Cast<Component>().Where(l => l.collider != null).Select(l => l.name)).Distinct().ToList();

	/// <summary>The wizards (screens and message boxes) that are open.</summary>
	public static List<string> Wizards() =>
		Object.FindObjectsOfType(typeof(JS_UIControl)).Cast<JS_UIControl>().Select(w => w.name).ToList();

	public string Show()
	{
		var text = new StringBuilder("Scene: " + SceneName);
		text.Append("\n  wizards: " + string.Join(", ", Wizards()));
		text.Append("\n  buttons: " + string.Join(", ", Buttons()));
		foreach (var label in Labels()) text.Append("\n  " + label);
		return text.ToString();
	}
}
