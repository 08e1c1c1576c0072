// Stand-in for UnityEngine.SceneManagement: one active scene, built in code by the builder the player
// registered for its build index (StandIn/PlayerLoop.cs). LoadScene happens at the end of the frame.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public void GetRootGameObjects(List<GameObject> _rootGameObjects)
		{
			_rootGameObjects.Clear();
			_rootGameObjects.AddRange(Engine.s_SceneRoots);
		}
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings
		{
			get { return PlayerLoop.s_Scenes.Count; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene();
		}

		public static void LoadScene(int _sceneBuildIndex)
		{
			PlayerLoop.s_PendingScene = _sceneBuildIndex;
		}
	}

	public static class SceneUtility
	{
		public static string GetScenePathByBuildIndex(int _buildIndex)
		{
			return PlayerLoop.s_Scenes.TryGetValue(_buildIndex, out KeyValuePair<string, System.Action> s) ? "Assets/Scenes/" + s.Key + ".unity" : "";
		}
	}
}
