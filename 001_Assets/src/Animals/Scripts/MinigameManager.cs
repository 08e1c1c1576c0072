/*
 * Allows only one minigame at a time. StartGame looks up the prefab for a type, instantiates it,
 * records the type, hands the animal, item and area to the matching component, then raises
 * onMinigameStart. StopGame destroys the game, resets the type to none, raises
 * onMinigameStart(none) and saves. The state is static, so minigame components end themselves by
 * calling StopGame. The instance is set in the constructor, which FindPrefab needs.
 */
using System;
using UnityEngine;

[Serializable]
public class MinigamePrefab
{
	public MinigameType type;

	public GameObject prefab;
}

public class MinigameManager : MonoBehaviour
{
	public MinigamePrefab[] prefabs;

	/// <summary>
	/// Also fired with none when a game stops.
	/// </summary>
	public static Action<MinigameType> onMinigameStart = delegate(MinigameType a)
	{
	};

	private static MinigameManager instance;

	private static GameObject activeGame;

	public MinigameManager()
	{
		MinigameManager.instance = this;
		MinigameManager.activeMinigame = MinigameType.none;
	}

	public static MinigameType activeMinigame { get; protected set; }

	/// <summary>
	/// Setup runs right after Instantiate, so the component has its data before its own Start.
	/// </summary>
	public static void StartGame(MinigameType _type, Animal _animal, Item _item, OutdoorArea _area)
	{
		if (MinigameManager.activeGame != null)
		{
			Debug.LogWarning("cannot start minigame, there is already a game active");
			return;
		}
		GameObject prefab = MinigameManager.FindPrefab(_type);
		if (prefab == null)
		{
			Debug.LogError("no prefab for this minigame found! check the list in the minigame manager");
			return;
		}
		MinigameManager.activeGame = UnityEngine.Object.Instantiate(prefab);
		MinigameManager.activeGame.name = "Minigame_" + _type.ToString();
		MinigameManager.activeMinigame = _type;
		switch (_type)
		{
		case MinigameType.PlayOutdoor:
		{
			DogPlayMinigame dogPlayMinigame = MinigameManager.activeGame.GetComponent<DogPlayMinigame>();
			dogPlayMinigame.Setup(_item, _area);
			AnalyticsHelper.TrackPetToys(_animal, _item.name, "MiniGame");
			break;
		}
		case MinigameType.Stroke:
		{
			StrokeMinigame strokeMinigame = MinigameManager.activeGame.GetComponent<StrokeMinigame>();
			strokeMinigame.Setup(_animal, _item);
			break;
		}
		}
		MinigameManager.onMinigameStart(_type);
	}

	/// <summary>
	/// Does nothing if no game is active. Unity's Destroy is deferred, so the minigame's OnDestroy
	/// runs later in the frame.
	/// </summary>
	public static void StopGame()
	{
		if (MinigameManager.activeGame != null)
		{
			UnityEngine.Object.Destroy(MinigameManager.activeGame);
			MinigameManager.activeGame = null;
			MinigameManager.activeMinigame = MinigameType.none;
			MinigameManager.onMinigameStart(MinigameType.none);
			SaveData.Save();
		}
	}

	/// <summary>
	/// Returns the first prefab entry with this type, or null.
	/// </summary>
	private static GameObject FindPrefab(MinigameType _type)
	{
		for (int i = 0; i < MinigameManager.instance.prefabs.Length; i++)
		{
			if (_type == MinigameManager.instance.prefabs[i].type)
			{
				return MinigameManager.instance.prefabs[i].prefab;
			}
		}
		return null;
	}

	public static GameObject GetActiveGame()
	{
		return MinigameManager.activeGame;
	}
}
