using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Renvefen.Framework;

/// <summary>
/// one savegame slot; the static part is the current game and the coins
/// </summary>
[System.Serializable]
public class SaveData
{
	public static SaveData currentData { get; private set; }
	public static int saveSlot { get; private set; }

	public static Action<int> OnCoinsUpdated = (int a) => { };

	// coins belong to the player, not to a slot: the ingame store keeps them
	private static int s_Coins;
	public static int coins
	{
		get { return s_Coins; }
		set
		{
			s_Coins = value;
			OnCoinsUpdated(s_Coins);
		}
	}

	// day & visitors
	public int day;
	public float accumulatedMs;
	public NPCSetSaveData npcSet;
	public bool npcsEnabled;
	public int specialNpcId;
	public int dailyNpcMatchSuccess;
	public int dailyNpcMatchFailed;
	public bool cleanedBoxToday;

	// tutorial
	public int tutorialQuestId;
	public int tutorialQuestStep;
	public QuestState tutorialQuestState;

	// seasonal gifts
	public int[] giftIds;
	public int giftTime;
	public int giftYear;

	// animals & items
	public AnimalSaveData[] animalData;
	public int maxAnimalId;
	public int[] purchasedAnimalIds;
	public int[] itemSlots;

	// decos & achievements
	public DecoItemSavedata[] decoItems;
	public AchievementData achievementData;
	public AchievementSavaData[] achievements;
	public int currentMatchingStreak;

	public static string GetSaveFileName(int _slot)
	{
		return "savegame" + _slot;
	}

	public static void AddCoins(int _amount)
	{
		Store.IngameStore.AddCoins(_amount);
	}

	/// <summary>
	/// starts a new game in the given slot
	/// </summary>
	public static void Create(int _slot)
	{
		SaveData data = new SaveData();
		data.day = 1;
		data.tutorialQuestId = 0;
		data.tutorialQuestStep = 0;
		data.tutorialQuestState = QuestState.None;
		data.giftIds = new int[0];
		data.animalData = new AnimalSaveData[0];
		data.purchasedAnimalIds = new int[0];
		data.itemSlots = new int[Inventory.numSlots];
		for (int i = 0; i < data.itemSlots.Length; i++)
			data.itemSlots[i] = -1;
		data.achievementData = new AchievementData();
		data.achievements = new AchievementSavaData[0];
		// decoItems stay null: DecoShop shows every deco as new

		currentData = data;
		saveSlot = _slot;
	}

	/// <summary>
	/// the game saved in the slot, or null
	/// </summary>
	public static SaveData Read(int _slot)
	{
		byte[] bytes;
		if (!SaveManager.Load(GetSaveFileName(_slot), out bytes))
			return null;

		return JsonUtility.FromJson<SaveData>(Encoding.UTF8.GetString(bytes));
	}

	/// <summary>
	/// continues the game saved in the slot
	/// </summary>
	public static bool Load(int _slot)
	{
		SaveData data = Read(_slot);
		if (data == null)
			return false;

		currentData = data;
		saveSlot = _slot;
		return true;
	}

	/// <summary>
	/// collects the game's state and writes the current slot
	/// </summary>
	public static void Save()
	{
		SaveData data = currentData;

		List<Animal> animals = Game.animalFactory.animals;
		data.animalData = new AnimalSaveData[animals.Count];
		for (int i = 0; i < animals.Count; i++)
		{
			data.animalData[i] = new AnimalSaveData();
			data.animalData[i].LoadFromAnimal(animals[i]);
		}
		data.maxAnimalId = Game.animalFactory.maxAnimalId;
		data.itemSlots = Inventory.GetSaveData();

		data.day = Game.dayCycle.day;
		data.accumulatedMs = Game.dayCycle.accumulatedMs;
		data.npcSet = Game.dayCycle.CurrentSet != null ? Game.dayCycle.CurrentSet.GetSaveData() : null;

		data.decoItems = DecoShop.GetSaveData();
		data.achievements = Achievements.GetSaveData();
		data.currentMatchingStreak = Achievements.GetCurrentatchingStreak();

		SaveManager.Save(GetSaveFileName(saveSlot), Encoding.UTF8.GetBytes(JsonUtility.ToJson(data)));
	}

	/// <summary>
	/// puts this game into the scene (the inventory follows in Game.UpdateInventoryItems)
	/// </summary>
	public void Apply()
	{
		for (int i = 0; i < animalData.Length; i++)
		{
			animalData[i].CreateAnimalFromSaveData();
		}
		Game.animalFactory.maxAnimalId = maxAnimalId;

		Game.dayCycle.SetSaveData(day, accumulatedMs, npcSet);

		DecoShop.SetSaveData(decoItems, 0);
		// no old-format matches or decos: AnimalType values stay below 64
		Achievements.SetSaveData(achievements, achievementData, new int[64], 0, day - 1, currentMatchingStreak);
	}
}
