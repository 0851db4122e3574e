// The host: plays Unity's player for the game. It sets the data folder and the screen, loads the
// first scene, then reads typed commands from standard input until its end (see README.md).
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
	const string FirstScene = "SplashScene";

	static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		// The GAME_DATA environment variable wins; otherwise the data folder is PersistentData
		// under the current directory. Both the folder and the screen size are set before the
		// first scene loads.
		Player.DataPath = Environment.GetEnvironmentVariable("GAME_DATA")
			?? Path.Combine(Environment.CurrentDirectory, "PersistentData");
		Player.SetScreen(720, 1280);
		UnityEngine.SceneManagement.SceneManager.LoadScene(FirstScene);
		Player.Run(2);

		string line;
		// The loop ends only when standard input ends (ReadLine returns null), and the exit code
		// is then always 0.
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped before the echo, so they leave no
			// trace in the output.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try
			{
				// The verb is the first word, lower-cased; the rest is everything after the first
				// space, trimmed. For example, "Tap  Play Button" gives "tap" and "Play Button".
				Command(line.Split(new[] { ' ' }, 2)[0].ToLowerInvariant(), line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1).Trim() : "");
			}
			catch (Exception e)
			{
				// Any failure, such as a bad number, a missing word or an unknown name, is
				// printed, and the next line is still read.
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}

	static void Command(string verb, string rest)
	{
		// Empty entries are dropped, so repeated spaces do not shift the words. A missing word
		// makes words[0] or words[1] throw, which Main reports.
		string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (verb)
		{
		case "frames": Player.Run(int.Parse(words[0])); break;
		case "seconds": Player.RunSeconds(float.Parse(words[0])); break;
		case "mouse": Player.MoveMouse(Point(rest)); Player.Run(1); break;
		case "press": Player.MoveMouse(Point(rest)); Player.Press(KeyCode.Mouse0); Player.Run(1); break;
		case "release": Player.MoveMouse(Point(rest)); Player.Release(KeyCode.Mouse0); Player.Run(1); break;
		// Press and release each get their own frame, so each one is seen in a separate frame.
		case "tap":
			Player.MoveMouse(Point(rest));
			Player.Press(KeyCode.Mouse0); Player.Run(1);
			Player.Release(KeyCode.Mouse0); Player.Run(1);
			break;
		case "key":
			// The key name is matched without regard to case, so "escape" gives KeyCode.Escape.
			var key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
			Player.Press(key); Player.Run(1);
			Player.Release(key); Player.Run(1);
			break;
		// The two characters backslash and b in the line become a backspace character.
		case "type": Player.TypeText(rest.Replace("\\b", "\b")); Player.Run(1); break;
		case "click":
			if (!Player.Click(Find(rest))) throw new Exception(rest + " has no active Button");
			Player.Run(1);
			break;
		case "show": Show(rest); Player.Run(1); break;
		case "prefs": Prefs(); break;
		case "popups": Popups(); break;
		case "texts": Texts(Find(rest).transform, ""); break;
		case "board": Board(); break;
		case "scene": Console.WriteLine(Application.loadedLevelName); break;
		case "where": Where(rest); break;
		case "load": Application.LoadLevel(rest); Player.Run(1); break;
		case "gui": foreach (var control in Player.GUIControls) Console.WriteLine(control); break;
		case "screen": Player.SetScreen(int.Parse(words[0]), int.Parse(words[1])); Player.Run(1); break;
		default: throw new Exception("unknown command " + verb);
		}
	}

	// A screen point "x y", or the screen point over a named object seen by the main camera.
	static Vector2 Point(string rest)
	{
		// Only exactly two words that both parse as numbers count as a point: "120 640" is a pixel
		// point, and "Play Button" is looked up as an object.
		var words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		if (words.Length == 2 && float.TryParse(words[0], out x) && float.TryParse(words[1], out y))
			return new Vector2(x, y);
		// The depth of the projected point is dropped by the conversion to Vector2.
		return Camera.main.WorldToScreenPoint(Find(rest).transform.position);
	}

	// A live object by name or by path ("Root/child/grandchild").
	static GameObject Find(string nameOrPath)
	{
		var found = Player.Find(nameOrPath);
		if (found == null) throw new Exception("no object " + nameOrPath);
		return found;
	}

	// Opens a legacy sprite window, popup or small popup by its type name through UIManager, as the
	// code that calls UIManager does.
	static void Show(string type)
	{
		UIManager.WindowType window;
		UIManager.PopupType popup;
		UIManager.SmallPopupType small;
		// The popup types are tried first, then windows, then small popups, so a name found in
		// more than one of them opens a popup. Enum.TryParse also accepts a number, and "3" always
		// parses as a popup.
		if (Enum.TryParse(type, out popup)) UIManager.Instance.ShowPopup(popup);
		else if (Enum.TryParse(type, out window)) UIManager.Instance.ShowWindow(window);
		else if (Enum.TryParse(type, out small)) UIManager.Instance.ShowSmallPopup(small);
		else throw new Exception("no window, popup or small popup type " + type);
	}

	static void Prefs()
	{
		var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		// A missing prefs file prints "{}", the same as empty prefs.
		Console.WriteLine(File.Exists(file) ? File.ReadAllText(file) : "{}");
	}

	static void Popups()
	{
		var ui = Object.FindObjectOfType(typeof(UIController)) as UIController;
		// Without a UIController, only the windows, popups and small popups are listed.
		if (ui != null)
		{
			Console.WriteLine("open: " + ui.OpenUI);
			if (ui.UIMainSceneCanvas != null)
				foreach (Transform panel in ui.UIMainSceneCanvas.transform)
					if (panel.gameObject.activeSelf) Console.WriteLine("panel: " + panel.name);
		}
		foreach (var w in Object.FindObjectsOfType(typeof(Window))) Console.WriteLine("window: " + ((Window)w).windowType);
		foreach (var p in Object.FindObjectsOfType(typeof(Popup))) Console.WriteLine("popup: " + ((Popup)p).popupType);
		foreach (var s in Object.FindObjectsOfType(typeof(SmallPopup))) Console.WriteLine("small popup: " + ((SmallPopup)s).smallPopupType);
	}

	static void Texts(Transform t, string indent)
	{
		// An object inactive in the hierarchy is skipped together with all of its children.
		if (!t.gameObject.activeInHierarchy) return;
		var text = t.GetComponent<Text>();
		var mesh = t.GetComponent<TextMesh>();
		if (text != null) Console.WriteLine(indent + t.name + ": " + text.text);
		if (mesh != null) Console.WriteLine(indent + t.name + ": " + mesh.text);
		foreach (Transform child in t) Texts(child, indent + "  ");
	}

	// The screen point of each live object whose text contains the words, for a tap there.
	static void Where(string words)
	{
		foreach (var c in Object.FindObjectsOfType(typeof(Text)).Concat(Object.FindObjectsOfType(typeof(TextMesh))))
		{
			var go = ((Component)c).gameObject;
			string shown = c is Text ? ((Text)c).text : ((TextMesh)c).text;
			// The match is a case-sensitive substring test.
			if (!go.activeInHierarchy || shown == null || !shown.Contains(words)) continue;
			Vector3 point = Camera.main.WorldToScreenPoint(go.transform.position);
			// The coordinates are truncated to whole pixels and line breaks become spaces, so each
			// hit fits on one line and its numbers can be given to tap.
			Console.WriteLine(string.Format("{0} {1}: {2}", (int)point.x, (int)point.y, shown.Replace("\n", " ")));
		}
	}

	static void Board()
	{
		var fm = Object.FindObjectOfType(typeof(FieldManager)) as FieldManager;
		if (fm == null || fm._gameField == null) { Console.WriteLine("no board"); return; }
		var matrix = fm._gameField.fieldMatrix;
		// fieldMatrix is a list of columns, so each printed line is one queue index across all
		// columns, and the longest column sets the count. A short column or an empty cell prints "
		// .". A gem prints its id in three places, with # when locked and * when off its cell; for
		// example, a locked gem 2 prints "  2#".
		int rows = matrix.Max(c => c.Length);
		for (int row = 0; row < rows; row++)
		{
			var sb = new StringBuilder();
			for (int x = 0; x < matrix.Count; x++)
			{
				var s = row < matrix[x].Length ? matrix[x][row] : null;
				sb.Append(s == null ? "  ." : string.Format("{0,3}", s.id) + (s.lockLevel > 0 ? "#" : "") + (Away(s, fm._gameField.backgroundMatrix[x][row]) ? "*" : ""));
			}
			Console.WriteLine(sb.ToString());
		}
		if (GameManager.Instance != null)
			Console.WriteLine("score " + GameManager.Instance.scoresCurrent + " steps " + GameManager.Instance.steps);
	}

	// A gem off its cell: falling, dragged, or nudged by the hint.
	static bool Away(Symbol gem, BackgroundCell cell)
	{
		Vector3 offset = gem.transform.position - cell.transform.position;
		// The offset is the sum of the x and y distances in world units; z is ignored.
		return Mathf.Abs(offset.x) + Mathf.Abs(offset.y) > 0.1f;
	}
}
