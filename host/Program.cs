// The host example: it does the engine's part that Unity would (scenes, frames, input) and reads
// the player's typed commands from standard input, one a line. See README.md for the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from a console: each typed line becomes a simulated input or a query, and
/// commands that change state are followed by one engine frame.
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		// The data folder defaults to "save"; "--data dir" replaces it, and a trailing "--data"
		// with no value after it is ignored.
		string data = "save";
		for (int i = 0; i < args.Length; i++)
			if (args [i] == "--data" && i + 1 < args.Length)
				data = args [++i];
		Directory.CreateDirectory (data);
		PlayerPrefs.FilePath = System.IO.Path.Combine (data, "prefs.txt");
		SavedGameClient.Folder = System.IO.Path.Combine (data, "saves");
		Scenes.Register (args.Contains ("--debug"));

		Engine.LoadNow ("Main Menu");
		Engine.Frame ();
		string line;
		// Reading stops after "quit" or at end of input, and both paths fall through to saving the
		// prefs.
		while (!Engine.QuitRequested && (line = Console.ReadLine ()) != null) {
			// Runs of spaces collapse, so "click  Play" and "click Play" name the same object, and
			// blank lines are skipped.
			string[] words = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// Any failure, such as a short line reaching a missing w[2], is printed after "? " and
			// the loop goes on with the next line.
			try {
				Command (words);
			} catch (Exception e) {
				Console.WriteLine ("? " + e.Message);
			}
		}
		PlayerPrefs.Save ();
		return 0;
	}

	static GameObject Find (string name)
	{
		// When several objects share a name, the last active match in SceneObjects order wins.
		GameObject found = Engine.SceneObjects.LastOrDefault (o => o.name == name && o.activeInHierarchy);
		if (found == null)
			throw new ArgumentException ("no active object named '" + name + "'");
		return found;
	}

	static string Rest (string[] words, int from)
	{
		// Joins the words from index from onward, so object names made of several words survive
		// the split.
		return string.Join (" ", words.Skip (from));
	}

	/// <summary>
	/// Commands that only read state, plus wait and quit, return before the trailing frame; the
	/// others break out of the switch to reach it.
	/// </summary>
	static void Command (string[] w)
	{
		RealTimeClient room = PlayGamesPlatform.Instance.RealTime;
		switch (w [0]) {
		case "call":
			Call (w [1], w [2], w.Skip (3).ToArray ());
			break;
		case "click":
			Button button = Find (Rest (w, 1)).GetComponent<Button> ();
			if (button == null || !button.isActiveAndEnabled || !button.interactable)
				throw new ArgumentException ("'" + Rest (w, 1) + "' is not a button that can be pressed");
			button.onClick.Invoke ();
			break;
		case "slide":
			// The last word is the value and the rest is the name: "slide AudioVolume 0.5" gives
			// Rest "AudioVolume 0.5", whose last space is at 11, so the name is "AudioVolume" and
			// the value 0.5; with no value, LastIndexOf gives -1 and Substring throws.
			Find (Rest (w, 1).Substring (0, Rest (w, 1).LastIndexOf (' '))).GetComponent<Slider> ().value = float.Parse (w.Last (), CultureInfo.InvariantCulture);
			break;
		case "tap":
			Input.SimulateTouch (Find (Rest (w, 1)).transform.position);
			break;
		case "key":
			// Any argument is ignored, and the key sent is always Escape.
			Input.SimulateKey (KeyCode.Escape);
			break;
		case "wait":
			// Invariant culture keeps "0.5" a half in any locale.
			Engine.Run (float.Parse (w [1], CultureInfo.InvariantCulture));
			return;
		case "texts":
			foreach (GameObject o in Engine.SceneObjects.Where (o => o.activeInHierarchy)) {
				Text text = o.GetComponent<Text> ();
				// Empty texts are skipped and newlines are shown as \n, so each object stays on
				// one output line.
				if (text != null && text.isActiveAndEnabled && text.text != string.Empty)
					Console.WriteLine (Path (o.transform) + " = " + text.text.Replace ("\n", "\\n"));
			}
			return;
		case "board":
			// What the screen shows of the board: the selector's target and every tile.
			if (Selector.instance != null && Selector.instance.isActiveAndEnabled)
				Console.WriteLine ("Selector: " + Selector.instance.WhichRoundString + " color=" + Selector.instance.Color + " shape=" + Selector.instance.Shape
					+ " count=" + Selector.instance.SelectorText.text + (Selector.instance.WhichRound == GameConsts.RoundSelectorPattern
					? " pattern=" + string.Concat (Selector.instance.Pattern.Take (Grid.instance.GridSize * Grid.instance.GridSize).Select (b => b ? '#' : '.')) : ""));
			foreach (GridTile tile in Engine.SceneObjects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<GridTile> ()).Where (t => t != null))
				Console.WriteLine (tile.name + " " + tile.Color + " " + tile.Shape + (tile.TileBoxCollider.enabled && tile.ID != -1 ? "" : " taken"));
			return;
		case "prefs":
			string key = Rest (w, 1);
			// A non-empty string is shown first, else a non-zero float, else the int; a key whose
			// string is empty, float zero and int zero prints "0".
			Console.WriteLine (key + " = " + (!PlayerPrefs.HasKey (key) ? "(none)" : PlayerPrefs.GetString (key) != string.Empty ? PlayerPrefs.GetString (key)
				: PlayerPrefs.GetFloat (key) != 0 ? PlayerPrefs.GetFloat (key).ToString (CultureInfo.InvariantCulture) : PlayerPrefs.GetInt (key).ToString ()));
			return;
		case "room":
			// An unknown room subcommand does nothing, yet the frame after the switch still runs.
			if (w [1] == "add")
				room.AddPeer (w [2], Rest (w, 3));
			else if (w [1] == "send")
				room.Deliver (w [2], w.Skip (3).Select (h => Convert.ToByte (h, 16)).ToArray ());
			else if (w [1] == "round")
				room.Deliver (w [2], new byte[] { 1, 72, byte.Parse (w [3]) }.Concat (RoundsGenerator.SerializeString (w [4])).ToArray ());
			else if (w [1] == "leave")
				room.Disconnect (w [2]);
			else if (w [1] == "invite")
				PlayGamesPlatform.Instance.ReceiveInvitation (w [2], Rest (w, 3));
			break;
		case "quit":
			Engine.QuitRequested = true;
			return;
		default:
			throw new ArgumentException ("unknown command " + w [0]);
		}
		Engine.Frame ();
	}

	static string Path (Transform t)
	{
		// Builds the slash-separated path from the root down, e.g. "Canvas/Menu/Play/Label".
		return t.parent == null ? t.name : Path (t.parent) + "/" + t.name;
	}

	/// <summary>What a scene button wired to that method does: the method runs with the typed arguments.</summary>
	static void Call (string component, string method, string[] args)
	{
		// Takes the last active component whose short type name matches, then the first public
		// instance method with that name and argument count, so overloads with the same number of
		// parameters resolve to whichever comes first.
		Component target = Engine.SceneObjects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<Component> ())
			.LastOrDefault (c => c.GetType ().Name == component);
		if (target == null)
			throw new ArgumentException ("no active " + component);
		MethodInfo m = target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public)
			.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == args.Length);
		if (m == null)
			throw new ArgumentException (component + " has no method " + method + " with " + args.Length + " arguments");
		// Component parameters take the named object's component of that type; every other
		// parameter is converted from text, e.g. "3" to int 3.
		object[] values = m.GetParameters ().Select ((p, i) => typeof(Component).IsAssignableFrom (p.ParameterType)
			? (object)Find (args [i]).GetComponent (p.ParameterType)
			: Convert.ChangeType (args [i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ();
		Engine.Guard (() => m.Invoke (target, values));
	}
}
