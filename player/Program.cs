/*
 * Runs the built game from the command line. Main reads the flags, and Start sets the data path,
 * registers both scenes and loads the first. Each standard-input line then goes to Execute until
 * quit or end of input. look walks the scene and DontDestroyOnLoad roots and prints the visible UI
 * or one object's fields. The input commands find an object by path, put PlayerInput's pointer on
 * it, and press its button or fire EventTrigger events at it. Settle then runs one or two seconds
 * of frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Player.Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	// Does what Unity's player does for the built game: builds the scenes in code, runs frames, takes the
	// player's input as typed commands (one a line from standard input) and prints what is on screen.
	public static class Program
	{
		// game time run after each command, so that UI animations settle
		const float kSettleSeconds = 1f;

		// dotnet run --project player [-- --data DIR] [--version V] [--offline] [--debug]; DIR defaults to ./playerdata;
		// --version sets the app's version, --offline takes the device off the internet, --debug makes a development build
		public static int Main(string[] _args)
		{
			string data = "playerdata";
			for (int i = 0; i < _args.Length; i++)
			{
				// A flag that takes a value consumes the next word through ++i; as the last word
				// it is skipped, so a bare trailing --data keeps playerdata, and unknown words are
				// ignored.
				if (_args[i] == "--data" && i + 1 < _args.Length)
					data = _args[++i];
				else if (_args[i] == "--version" && i + 1 < _args.Length)
					PlayerLoop.SetVersion(_args[++i]);
				else if (_args[i] == "--offline")
					PlayerLoop.SetOffline(true);
				else if (_args[i] == "--debug")
					PlayerLoop.SetDebugBuild(true);
			}
			// The Boot scene is loaded and settled before the first line is read, so the first
			// command already sees it.
			Start(data);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!Execute(line))
					return 0;
			}
			Execute("quit");
			return 0;
		}

		// the data folder (saved games, preferences), the scenes, and the first scene started as Unity would
		public static void Start(string _dataDir)
		{
			PlayerLoop.SetDataPath(_dataDir);
			PlayerLoop.RegisterScene(0, "Boot", BootScene.Build);
			PlayerLoop.RegisterScene(1, "Game", GameScene.Build);
			PlayerLoop.LoadFirstScene();
			Settle();
		}

		// runs one command line; false once the run has ended
		public static bool Execute(string _line)
		{
			// Words are split on spaces and tabs with empties dropped, so "  look   UI " becomes
			// look and UI; a blank line returns true without echoing.
			string[] words = _line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return true;
			Console.WriteLine("> " + string.Join(" ", words));
			string arg = words.Length > 1 ? words[1] : null;
			switch (words[0])
			{
				case "look":
					if (arg == null)
						LookScreen();
					else
						LookObject(arg);
					break;
				case "click":
					Click(arg);
					break;
				case "tap":
					Tap(arg);
					break;
				case "drag":
					Drag(arg, words.Length > 2 ? words[2] : null);
					break;
				case "key":
					Key(arg);
					break;
				case "wait":
					// With no argument this waits zero seconds; invariant parsing takes 0.5 on any
					// locale and rejects 0,5.
					if (float.TryParse(arg ?? "0", NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
						PlayerLoop.RunFor(seconds);
					else
						Console.WriteLine("not a number of seconds: " + arg);
					break;
				case "quit":
					PlayerLoop.Quit();
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
			return !PlayerLoop.quitRequested;
		}

		// a second's frames; another second when a scene was loaded meanwhile
		static void Settle()
		{
			// The roots before and after are compared item by item; a scene load replaces them, so
			// Boot loading Game inside the first second gives Game a second of its own.
			List<GameObject> roots = PlayerLoop.GetRootObjects();
			PlayerLoop.RunFor(kSettleSeconds);
			if (!PlayerLoop.GetRootObjects().SequenceEqual(roots))
				PlayerLoop.RunFor(kSettleSeconds);
		}

		//------------------------------------------------------------
		// look
		//------------------------------------------------------------

		static IEnumerable<GameObject> Roots()
		{
			// Scene roots come before DontDestroyOnLoad roots, so Find tries a scene object first
			// when names clash.
			return PlayerLoop.GetRootObjects().Concat(PlayerLoop.GetDontDestroyOnLoadObjects());
		}

		static void LookScreen()
		{
			if (UnityEngine.Object.FindObjectOfType<UISystem>() != null && UISystem.currentState != null)
			{
				UIStateData state = UISystem.currentState;
				// The editor name is added only when it differs from the id's text: id 3 with
				// editorID "3" prints just 3.
				bool named = !string.IsNullOrEmpty(state.editorID) && state.editorID != state.id.ToString();
				Console.WriteLine("UI state: " + state.id + (named ? " (" + state.editorID + ")" : "") + (UISystem.nextState != state ? ", changing to " + UISystem.nextState.id : ""));
			}
			foreach (GameObject root in Roots())
				LookUI(root, root.name);
			foreach (string sound in SoundLog.lines)
				Console.WriteLine("  sound: " + sound);
			// Sounds logged since the last look are printed once, then dropped.
			SoundLog.lines.Clear();
		}

		// each active UI object with its text, button or slider; an animated group in its hidden state is not on screen
		static void LookUI(GameObject _go, string _path)
		{
			// Returning here skips the whole subtree, so children of an inactive or hidden group
			// never print.
			if (!_go.activeInHierarchy || Build.ShowsNothing(_go.GetComponent<Animator>()))
				return;
			// Only UI objects print a line; 3D objects are still walked for their UI children.
			if (_go.transform is RectTransform)
			{
				List<string> shows = new List<string>();
				Text text = _go.GetComponent<Text>();
				if (text != null && text.enabled)
					shows.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
				Button button = _go.GetComponent<Button>();
				if (button != null && button.enabled)
					shows.Add(button.interactable ? "[button]" : "[button, not interactable]");
				Slider slider = _go.GetComponent<Slider>();
				if (slider != null && slider.enabled)
					shows.Add("[slider " + Short(slider.value) + "]");
				if (shows.Count > 0)
					Console.WriteLine("  " + _path + " " + string.Join(" ", shows));
			}
			foreach (Transform child in _go.transform)
				LookUI(child.gameObject, _path + "/" + child.name);
		}

		static void LookObject(string _path)
		{
			GameObject go = Find(_path);
			if (go == null)
				return;
			Console.WriteLine(_path + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (a parent is off)" : "inactive"));
			foreach (Component c in go.GetComponents<Component>())
			{
				Behaviour b = c as Behaviour;
				Console.WriteLine("  " + c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : ""));
				foreach (FieldInfo f in Fields(c.GetType()))
					Console.WriteLine(Cut("    " + f.Name + ": " + Short(f.GetValue(c), 0)));
				Graphic graphic = c as Graphic;
				if (graphic != null && Values(graphic.material) != null)
					Console.WriteLine("    material: " + graphic.material.name + " " + Values(graphic.material));
			}
		}

		// the values a material holds (nothing renders them), null when it holds none
		static string Values(Material _material)
		{
			// The material's non-public m_Floats dictionary, read by reflection.
			IDictionary<string, float> floats = (IDictionary<string, float>)typeof(Material).GetField("m_Floats", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_material);
			return floats.Count == 0 ? null : "{" + string.Join(", ", floats.Select(kv => kv.Key + "=" + Short(kv.Value))) + "}";
		}

		// public and serialized fields, base classes first, the engine's own bases left out
		static IEnumerable<FieldInfo> Fields(Type _type)
		{
			// Recursion stops at the engine's bases; concatenating the base's fields first puts
			// inherited fields ahead of declared ones.
			if (_type == null || _type == typeof(MonoBehaviour) || _type == typeof(Behaviour) || _type == typeof(Component) || _type == typeof(UnityEngine.Object) || _type == typeof(object))
				return Enumerable.Empty<FieldInfo>();
			// DeclaredOnly gives each level only its own fields, so none repeats; kept are public
			// or [SerializeField] fields not marked [NonSerialized].
			return Fields(_type.BaseType).Concat(_type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))));
		}

		static string Short(object _value, int _depth = 0)
		{
			// Unity objects come before the null check: a destroyed one equals null through
			// Unity's == and prints null, a live one prints its name.
			if (_value is UnityEngine.Object o)
				return o == null ? "null" : o.name;
			if (_value == null)
				return "null";
			if (_value is string s)
				return "\"" + s.Replace("\n", "\\n") + "\"";
			if (_value is bool b)
				return b ? "true" : "false";
			// At most two decimals: 2f prints 2, 1.5f prints 1.5, 0.333f prints 0.33.
			if (_value is float f)
				return f.ToString("0.##", CultureInfo.InvariantCulture);
			if (_value is Delegate || _value is UnityEngine.Events.UnityEvent || _value is Type)
				return _value.GetType().Name;
			if (_value is IEnumerable list)
			{
				List<object> items = list.Cast<object>().ToList();
				// Lists at depth 0 and 1 show up to six items, so ten items print "[10] " with six
				// and ", ..."; at depth 2 only the count.
				if (_depth > 1)
					return "[" + items.Count + "]";
				return "[" + items.Count + "] " + string.Join(", ", items.Take(6).Select(i => Short(i, _depth + 1))) + (items.Count > 6 ? ", ..." : "");
			}
			Type type = _value.GetType();
			if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine" || type.Namespace?.StartsWith("System") == true)
				return Convert.ToString(_value, CultureInfo.InvariantCulture);
			// Other objects expand field by field at depth 0 and 1; deeper ones print just their
			// type name.
			if (_depth > 1)
				return type.Name;
			return "{" + string.Join(", ", Fields(type).Select(fi => fi.Name + "=" + Short(fi.GetValue(_value), _depth + 1))) + "}";
		}

		static string Cut(string _line)
		{
			return _line.Length > 160 ? _line.Substring(0, 157) + "..." : _line;
		}

		// an object by its path from a scene root, inactive ones included
		static GameObject Find(string _path)
		{
			if (_path == null)
			{
				Console.WriteLine("which object?");
				return null;
			}
			int slash = _path.IndexOf('/');
			string first = slash < 0 ? _path : _path.Substring(0, slash);
			foreach (GameObject root in Roots())
			{
				if (root.name != first)
					continue;
				// The first segment picks a root by name and the rest goes to Transform.Find, so
				// UI/Request/BtnYes looks for Request/BtnYes under root UI; same-named roots are
				// tried in turn.
				Transform t = slash < 0 ? root.transform : root.transform.Find(_path.Substring(slash + 1));
				if (t != null)
					return t.gameObject;
			}
			Console.WriteLine("no object " + _path);
			return null;
		}

		// an object the pointer can reach: active, no UI group it is in is hidden, and not behind the camera
		static GameObject FindActive(string _path)
		{
			GameObject go = Find(_path);
			if (go != null && !go.activeInHierarchy)
			{
				Console.WriteLine(_path + " is not active");
				return null;
			}
			// Every ancestor, the object included, is checked; one hidden animated group hides
			// everything below it.
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
			{
				if (Build.ShowsNothing(t.GetComponent<Animator>()))
				{
					Console.WriteLine(_path + " is not on screen: " + t.name + " is hidden");
					return null;
				}
			}
			// Only for 3D objects: a screen-space z of zero or less puts the point at or behind
			// the camera.
			if (go != null && !(go.transform is RectTransform) && Camera.main != null && Camera.main.WorldToScreenPoint(go.transform.position).z <= 0f)
			{
				Console.WriteLine(_path + " is not on screen: it is behind the camera");
				return null;
			}
			return go;
		}

		//------------------------------------------------------------
		// input
		//------------------------------------------------------------

		static void Click(string _path)
		{
			GameObject go = FindActive(_path);
			if (go == null)
				return;
			Button button = go.GetComponent<Button>();
			if (button == null)
				Console.WriteLine(_path + " has no button");
			else if (!button.enabled)
				Console.WriteLine(_path + ": the button is disabled");
			else if (!button.interactable)
				Console.WriteLine(_path + " is not interactable");
			else
			{
				// The pointer is placed before Press so handlers reading PlayerInput see this
				// object; an exception in Press is logged and Settle still runs.
				PointAt(go);
				Catch(button.Press);
				Settle();
			}
		}

		static void Tap(string _path)
		{
			GameObject go = FindActive(_path);
			EventTrigger trigger = go != null ? Handler(go) : null;
			if (trigger == null)
				return;
			Vector2 pos = PointAt(go);
			// A tap fires down, up and click at one spot, as a real tap would.
			Fire(trigger, EventTriggerType.PointerDown, pos, pos);
			Fire(trigger, EventTriggerType.PointerUp, pos, pos);
			Fire(trigger, EventTriggerType.PointerClick, pos, pos);
			Settle();
		}

		static void Drag(string _from, string _to)
		{
			GameObject from = FindActive(_from);
			// The target is looked up only after the source is found, but all events go to the
			// source's handler.
			GameObject to = from != null ? FindActive(_to) : null;
			EventTrigger trigger = to != null ? Handler(from) : null;
			if (trigger == null)
				return;
			Vector2 start = PointAt(from);
			// The pointer stays held over two frames, one after BeginDrag and one after the single
			// Drag, so per-frame code sees a drag in progress.
			PlayerInput.pointerHeld = true;
			Fire(trigger, EventTriggerType.PointerDown, start, start);
			Fire(trigger, EventTriggerType.BeginDrag, start, start);
			PlayerLoop.RunFrame();
			Vector2 end = PointAt(to);
			// The whole move is one Drag with delta end minus start; the press position stays at
			// start through EndDrag and PointerUp.
			Fire(trigger, EventTriggerType.Drag, end, start, end - start);
			PlayerLoop.RunFrame();
			PlayerInput.pointerHeld = false;
			Fire(trigger, EventTriggerType.EndDrag, end, start);
			Fire(trigger, EventTriggerType.PointerUp, end, start);
			Settle();
		}

		static void Key(string _name)
		{
			KeyCode key;
			if (!Enum.TryParse(_name, true, out key))
			{
				Console.WriteLine("no key " + _name);
				return;
			}
			PlayerInput.keysDown.Add(key);
			PlayerLoop.RunFrame();
			Settle();
		}

		// the pointer goes to the object; answers its screen position
		static Vector2 PointAt(GameObject _go)
		{
			// A UI object's transform position is used as its screen position; a 3D one is
			// projected by the main camera, or (0, 0) without one; depth is dropped.
			Vector3 pos = _go.transform.position;
			if (!(_go.transform is RectTransform))
				pos = Camera.main != null ? Camera.main.WorldToScreenPoint(pos) : Vector3.zero;
			PlayerInput.pointerTarget = _go;
			PlayerInput.pointerPosition = new Vector3(pos.x, pos.y, 0f);
			return new Vector2(pos.x, pos.y);
		}

		// who gets the pointer events: a UI object's nearest EventTrigger, for a 3D object the input catcher's
		static EventTrigger Handler(GameObject _go)
		{
			bool ui = _go.transform is RectTransform;
			// For UI the walk up finds the nearest active trigger; for 3D the loop is skipped and
			// the catcher found by name takes the events.
			for (Transform t = ui ? _go.transform : null; t != null; t = t.parent)
			{
				EventTrigger trigger = t.GetComponent<EventTrigger>();
				if (trigger != null && trigger.isActiveAndEnabled)
					return trigger;
			}
			GameObject catcher = ui ? null : GameObject.Find(GameScene.kInputCatcher);
			if (catcher != null)
				return catcher.GetComponent<EventTrigger>();
			Console.WriteLine(ui ? "nothing at " + _go.name + " takes pointer events" : "no input catcher in the scene");
			return null;
		}

		static void Fire(EventTrigger _trigger, EventTriggerType _type, Vector2 _pos, Vector2 _pressPos, Vector2 _delta = default(Vector2))
		{
			PointerEventData data = new PointerEventData(EventSystem.current) { pointerId = -1, position = _pos, pressPosition = _pressPos, delta = _delta };
			Catch(() => _trigger.Fire(_type, data));
		}

		// an exception in a handler is logged, as Unity's event system does, and the run goes on
		static void Catch(Action _call)
		{
			try
			{
				_call();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
