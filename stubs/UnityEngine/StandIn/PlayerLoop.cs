// Stand-in for the Unity player's main loop, driven by the console player and the tests: scenes built in
// code by registered builders, frames of a fixed length in Unity's order, prefabs, quitting and a reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class PlayerLoop
	{
		// seconds of game time per frame
		public static float frameTime = 1f / 30f;

		internal static readonly SortedDictionary<int, KeyValuePair<string, Action>> s_Scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();
		internal static int s_PendingScene = -1;
		static readonly HashSet<RuntimeInitializeLoadType> s_InitializeMethodsRun = new HashSet<RuntimeInitializeLoadType>();

		// Application.Quit was called (or Quit): the player ends the run
		public static bool quitRequested { get; private set; }

		// the scene with this build index is made by _build (objects, components, field values)
		public static void RegisterScene(int _buildIndex, string _name, Action _build)
		{
			s_Scenes[_buildIndex] = new KeyValuePair<string, Action>(_name, _build);
		}

		// builds scene 0 and runs its Awake/OnEnable; Start comes with the first frame
		public static void LoadFirstScene()
		{
			RunInitializeMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
			BuildScene(0);
			RunInitializeMethods(RuntimeInitializeLoadType.AfterSceneLoad);
		}

		static void BuildScene(int _buildIndex)
		{
			Engine.s_Building = true;
			try
			{
				s_Scenes[_buildIndex].Value();
			}
			finally
			{
				Engine.s_Building = false;
			}
			foreach (GameObject root in Engine.LoadedRoots())
			{
				if (root.IsLive)
					Engine.Activate(root);
			}
		}

		// the game's [RuntimeInitializeOnLoadMethod] methods, once per process (their static state stays)
		static void RunInitializeMethods(RuntimeInitializeLoadType _loadType)
		{
			if (!s_InitializeMethodsRun.Add(_loadType))
				return;
			try
			{
				Assembly.Load(new AssemblyName("Assembly-CSharp"));
			}
			catch (IOException)
			{
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic || Array.FindIndex(a.GetReferencedAssemblies(), n => n.Name == "UnityEngine") < 0)
					continue;
				foreach (Type t in a.GetTypes())
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						RuntimeInitializeOnLoadMethodAttribute attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (attr != null && attr.m_LoadType == _loadType)
							Engine.Invoke(m, null, null);
					}
				}
			}
		}

		// one frame: Start, Update, coroutines, engine components, LateUpdate, end-of-frame coroutines,
		// destroys, a pending scene load
		public static void RunFrame()
		{
			Time.Advance(frameTime);
			foreach (MonoBehaviour mb in Engine.s_Behaviours.ToArray())
			{
				if (mb.m_EnabledCalled && !mb.m_Started)
				{
					mb.m_Started = true;
					Engine.Send(mb, "Start");
				}
			}
			SendToStarted("Update");
			Engine.RunCoroutines(false);
			foreach (Component c in Engine.s_Ticks.ToArray())
			{
				if (!c.m_EnabledCalled)
					continue;
				try
				{
					((IEngineTick)c).EngineTick(Time.deltaTime);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			SendToStarted("LateUpdate");
			Engine.RunCoroutines(true);
			Engine.RunDestroys();
			if (s_PendingScene >= 0)
				LoadPendingScene();
			Engine.Compact();
			PlayerInput.keysDown.Clear();
		}

		static void SendToStarted(string _message)
		{
			foreach (MonoBehaviour mb in Engine.s_Behaviours.ToArray())
			{
				if (mb.m_EnabledCalled && mb.m_Started)
					Engine.Send(mb, _message);
			}
		}

		static void LoadPendingScene()
		{
			int index = s_PendingScene;
			s_PendingScene = -1;
			if (!s_Scenes.ContainsKey(index))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject root in Engine.s_SceneRoots.ToArray())
				Engine.DestroyNow(root);
			BuildScene(index);
		}

		// frames for that much unscaled time (stops early when the game quits)
		public static void RunFor(float _seconds)
		{
			int frames = (int)Math.Ceiling(_seconds / frameTime - 1e-4);
			for (int i = 0; i < frames && !quitRequested; i++)
				RunFrame();
		}

		// as Application.Quit: OnApplicationQuit once on the live MonoBehaviours
		public static void Quit()
		{
			if (quitRequested)
				return;
			quitRequested = true;
			SendToLive("OnApplicationQuit");
		}

		static void SendToLive(string _message, params object[] _args)
		{
			foreach (MonoBehaviour mb in Engine.s_Behaviours.ToArray())
			{
				if (mb.m_Awoken && !mb.m_Destroyed && mb.m_GameObject.IsLive)
					Engine.Send(mb, _message, _args);
			}
		}

		// a prefab asset: in no scene, never gets lifecycle calls, not found by FindObjectOfType; Instantiate
		// clones it into the scene. Parent its children to it before adding their components.
		public static GameObject CreatePrefab(string _name)
		{
			GameObject go = new GameObject(_name, false);
			go.m_Kind = Engine.kPrefab;
			return go;
		}

		// Application.persistentDataPath (PlayerPrefs live there); default: <app folder>/PersistentData
		public static void SetDataPath(string _path)
		{
			Application.s_DataPath = Path.GetFullPath(_path);
			PlayerPrefs.Reset();
		}

		// Application.version (default "1.0.0")
		public static void SetVersion(string _version)
		{
			Application.s_Version = _version;
		}

		// Application.internetReachability: NotReachable when offline
		public static void SetOffline(bool _offline)
		{
			Application.s_Offline = _offline;
		}

		// Debug.isDebugBuild: a development build
		public static void SetDebugBuild(bool _debug)
		{
			Debug.s_DebugBuild = _debug;
		}

		// the active scene's root objects, and the DontDestroyOnLoad ones, in order
		public static List<GameObject> GetRootObjects()
		{
			return new List<GameObject>(Engine.s_SceneRoots);
		}

		public static List<GameObject> GetDontDestroyOnLoadObjects()
		{
			return new List<GameObject>(Engine.s_DdolRoots);
		}

		// drops every object, scene, registry, the time and the input, so a test can start afresh
		// (the data path, version, offline and debug-build settings stay)
		public static void Reset()
		{
			Engine.Reset();
			s_Scenes.Clear();
			s_PendingScene = -1;
			quitRequested = false;
			Time.Reset();
			Random.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			Application.targetFrameRate = -1;
			PlayerInput.pointerTarget = null;
			PlayerInput.pointerPosition = Vector3.zero;
			PlayerInput.pointerHeld = false;
			PlayerInput.keysHeld.Clear();
			PlayerInput.keysDown.Clear();
		}
	}
}
