using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The player's commands, one a line: what the player's finger and the phone would do.
public static class Commands
{
	const string Usage = "commands: wait SECONDS | tap | call Type.Method [arg] | click NAME | set Type.field.member VALUE | touch OBJECT TAG | answer [yes|no] | show | scene NAME | quit";

	// Runs one command line; false when it was quit.
	public static bool Execute (string line)
	{
		string[] words = line.Trim ().Split (new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string rest = words.Length > 1 ? words [1].Trim () : "";
		try {
			switch (words [0]) {
			case "wait":
				EngineLoop.Run (float.Parse (rest, CultureInfo.InvariantCulture));
				break;
			case "tap":
				Input.Tap ();
				EngineLoop.Frame ();
				break;
			case "call":
				Call (rest);
				EngineLoop.Frame ();
				break;
			case "click":
				Click (rest);
				EngineLoop.Frame ();
				break;
			case "set":
				Set (rest);
				break;
			case "touch":
				Touch (rest);
				break;
			case "answer":
				if (!NativePopUps.Answer (rest != "no"))
					Console.WriteLine ("no popup is open");
				EngineLoop.Frame ();
				break;
			case "show":
				Show ();
				break;
			case "scene":
				Application.LoadLevel (rest);
				EngineLoop.Frame ();
				break;
			case "quit":
				Application.Quit ();
				return false;
			default:
				Console.WriteLine (Usage);
				break;
			}
		} catch (Exception e) {
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.WriteLine ("error: " + e.GetType ().Name + ": " + e.Message);
		}
		return true;
	}

	// `call Type.Method [arg]`: a public method of the scene's component of that type, as a scene
	// button or event would call it, or a static query (one that returns a value). No setter of
	// the game's records or the store's test hooks is reachable, so no purchase is passed by.
	static void Call (string rest)
	{
		string[] parts = rest.Split (new char[] { ' ' }, 2);
		string[] names = parts [0].Split ('.');
		string arg = parts.Length > 1 ? parts [1].Trim () : null;
		Type type = FindType (names [0]);
		int count = arg == null ? 0 : 1;
		MethodInfo method = type.GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault (m => m.Name == names [1] && m.GetParameters ().Length == count && (!m.IsStatic || m.ReturnType != typeof (void)));
		if (method == null)
			throw new ArgumentException ("no public method or static query " + parts [0] + " with " + count + " argument(s)");
		object target = null;
		if (!method.IsStatic) {
			target = SceneComponent (type);
			if (target == null)
				throw new ArgumentException ("no active " + type.Name + " in the scene");
		}
		object[] args = count == 0 ? new object[0] : new object[] { Convert (arg, method.GetParameters () [0].ParameterType) };
		object result = method.Invoke (target, args);
		Console.WriteLine ("called " + parts [0] + (method.ReturnType == typeof (void) ? "" : " = " + result));
	}

	static readonly string[] Overlays = { "UserBlockCanvas", "NoInternetUI", "LoadingUI", "LoadingGUI", "PleaseWaitUI", "PleaseWaitGUI", "CustomAdViewerGUI", "NoAdsSubscriptionUI" };

	// `click NAME`: the active, enabled button named NAME, else the first whose name starts with it.
	static void Click (string name)
	{
		IEnumerable<Button> buttons = UnityEngine.Object.FindObjectsOfType<Button> ().Where (b => b.gameObject.activeInHierarchy);
		// A full-screen overlay takes the taps meant for what lies under it.
		GameObject top = Active ().LastOrDefault (g => Overlays.Contains (g.name));
		if (top != null)
			buttons = buttons.Where (b => Under (b.transform, top.transform));
		Button button = buttons.FirstOrDefault (b => b.gameObject.name == name) ?? buttons.FirstOrDefault (b => b.gameObject.name.StartsWith (name));
		if (button == null) {
			Console.WriteLine ("no button " + name + " to click (buttons: " + string.Join (", ", buttons.Select (b => b.gameObject.name)) + ")");
			return;
		}
		if (!button.enabled) {
			Console.WriteLine (button.gameObject.name + " is disabled");
			return;
		}
		Console.WriteLine ("clicked " + button.gameObject.name);
		button.onClick.Invoke ();
	}

	// `set Type.field.member VALUE`: e.g. EmailManager.EmailInput.text or HomeManager.DifficultyLevelDropdown.value.
	static void Set (string rest)
	{
		string[] parts = rest.Split (new char[] { ' ' }, 2);
		string[] names = parts [0].Split ('.');
		string value = parts.Length > 1 ? parts [1] : "";
		Type type = FindType (names [0]);
		object target = SceneComponent (type);
		if (target == null)
			throw new ArgumentException ("no active " + type.Name + " in the scene");
		for (int i = 1; i < names.Length - 1; i++)
			target = Member (target.GetType (), names [i]).Get (target);
		Accessor member = Member (target.GetType (), names [names.Length - 1]);
		member.Set (target, Convert (value, member.Type));
		Console.WriteLine (parts [0] + " = " + value);
	}

	// `touch OBJECT TAG`: the named object meets the first active object with that tag.
	static void Touch (string rest)
	{
		string[] parts = rest.Split (' ');
		GameObject a = GameObject.Find (parts [0]);
		GameObject b = Active ().FirstOrDefault (g => g.tag == parts [1]);
		if (a == null || b == null) {
			Console.WriteLine ("nothing to touch: " + (a == null ? parts [0] : "no active " + parts [1]));
			return;
		}
		Console.WriteLine (a.name + " touches " + b.name);
		Physics2D.Touch (a, b);
	}

	// `show`: the scene, the game state, the open popups and the active objects with their text.
	static void Show ()
	{
		Console.WriteLine ("scene: " + Application.loadedLevelName + ", state: " + GameStateManager.GameState);
		foreach (string popup in NativePopUps.Open)
			Console.WriteLine ("popup: " + popup);
		// Objects with no text are counted by name, so many copies take one line.
		List<string> lines = new List<string> ();
		Dictionary<string, int> counts = new Dictionary<string, int> ();
		foreach (GameObject g in Active ()) {
			Text text = g.GetComponent<Text> ();
			InputField input = g.GetComponent<InputField> ();
			if (text != null) {
				// A button's label is shown under the button's name.
				lines.Add ((g.name == "Text" ? g.transform.parent.name + "/" : "") + g.name + ": " + text.text);
			} else if (g.GetComponent<Toggle> () != null) {
				lines.Add (g.name + ": " + (g.GetComponent<Toggle> ().isOn ? "[x]" : "[ ]"));
			} else if (input != null) {
				lines.Add (g.name + ": [" + input.text + "]");
			} else if (g.GetComponent<Image> () != null && g.GetComponent<Image> ().overrideSprite != null) {
				// The image a script put on it (a radio button's check, a selected frame).
				lines.Add (g.name + " <" + g.GetComponent<Image> ().overrideSprite.name + ">");
			} else if (counts.ContainsKey (g.name)) {
				counts [g.name]++;
			} else {
				counts [g.name] = 1;
				lines.Add (g.name);
			}
		}
		foreach (string l in lines)
			Console.WriteLine ("  " + l + (counts.ContainsKey (l) && counts [l] > 1 ? " x" + counts [l] : ""));
	}

	static IEnumerable<GameObject> Active ()
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject> ().Where (g => g.activeInHierarchy);
	}

	static bool Under (Transform t, Transform top)
	{
		for (; t != null; t = t.parent)
			if (t == top)
				return true;
		return false;
	}

	static Type FindType (string name)
	{
		Type type = typeof (APIManager).Assembly.GetTypes ().FirstOrDefault (t => t.Name == name);
		if (type == null)
			throw new ArgumentException ("no type " + name);
		return type;
	}

	static object SceneComponent (Type type)
	{
		return UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ().FirstOrDefault (c => type.IsInstanceOfType (c) && c.gameObject.activeInHierarchy);
	}

	static object Convert (string value, Type type)
	{
		if (type == typeof (string))
			return value;
		if (type.IsEnum)
			return Enum.Parse (type, value, true);
		return System.Convert.ChangeType (value, type, CultureInfo.InvariantCulture);
	}

	// A field or property, read and written alike.
	class Accessor
	{
		public Type Type;
		public Func<object, object> Get;
		public Action<object, object> Set;
	}

	static Accessor Member (Type type, string name)
	{
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
		FieldInfo field = type.GetField (name, flags);
		if (field != null)
			return new Accessor { Type = field.FieldType, Get = field.GetValue, Set = field.SetValue };
		PropertyInfo property = type.GetProperty (name, flags);
		if (property != null)
			return new Accessor { Type = property.PropertyType, Get = property.GetValue, Set = property.SetValue };
		throw new ArgumentException ("no member " + name + " in " + type.Name);
	}
}
