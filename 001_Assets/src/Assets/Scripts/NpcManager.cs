using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is a singleton that contains all the npcs in world.
/// </summary>
public class NpcManager : MonoBehaviour {
    // Collection of npcs in game
    public Npc[] npcs;

    // Collections in various needed combinations
    Dictionary<AnimalCombination, List<Npc>> NPCsByAnimalCombination;

    // Singleton implementation
    static NpcManager instance;

    /// <summary>
    /// Starts as a no-op so it can be invoked without a null check.
    /// </summary>
    public static Action<bool> onNpcButtonVisibilityChanged = (visible) => {};

    /// <summary>
    /// Every static method reads instance, so they all require this Awake to have run.
    /// </summary>
    public void Awake() {
        instance = this;

        // buffer npcs
        NPCsByAnimalCombination = new Dictionary<AnimalCombination, List<Npc>>();
        for (int i = 0; i < npcs.Length; ++i) {
            if (npcs[i].image == null) {
                Debug.LogError("npc " + npcs[i].id + " - has no image!");
            }

            // NPCs wanting the same combination share one list. This relies on AnimalCombination's
            // equality as a dictionary key.
            AnimalCombination wantedCombination = new AnimalCombination(npcs[i].wantedAnimals);
            if (NPCsByAnimalCombination.ContainsKey(wantedCombination)) {
                NPCsByAnimalCombination[wantedCombination].Add(npcs[i]);
            } else {
                NPCsByAnimalCombination.Add(wantedCombination, new List<Npc>() {npcs[i]});
            }
        }
    }

    /// <summary>
    /// Get a random NPC based on available animals
    /// </summary>
    /// <returns>npc</returns>
    public static Npc GetRandomNPC() {
        List<Npc> available = GetAllowedNpcs();
        // The integer Random.Range excludes max, so index is 0..Count-1. With an empty list it
        // yields 0, which the fallback below catches.
        int index = UnityEngine.Random.Range(0, available.Count);

        if (available == null || available.Count == 0 || index >= available.Count) {
            // Fallback is the fourth configured NPC, so npcs must hold at least four entries.
            return instance.npcs[3];
        }

        available[index].FailedAdoption = false;
        return available[index];
    }

    /// <summary>
    /// Fill given NPC index/ id list with given amount of NPCs. No sanity checks at all
    /// </summary>
    /// <param name="amount">Number of NPCs to generate</param>
    public static List<Npc> GetRandomNPCs(int amount) {
        List<Npc> available = GetAllowedNpcs();
        // The list is built fresh on each call, so shuffling it leaves npcs untouched.
        available.Shuffle();

        // Clamped so GetRange never reads past the end. Asking for 5 with 3 allowed returns 3.
        if (amount > available.Count) {
            amount = available.Count;
        }

        return available.GetRange(0, amount);
    }

    /// <summary>
    /// Get a random NPC for an animal combination
    /// </summary>
    /// <returns>NPC</returns>
    public static Npc GetRandomNpcForAnimalCombination(AnimalCombination combination) {
        // Returns null when no NPC wants exactly this combination.
        if (!instance.NPCsByAnimalCombination.ContainsKey(combination)) {
            return null;
        }
        int npcIndex = UnityEngine.Random.Range(0, instance.NPCsByAnimalCombination[combination].Count);
        return instance.NPCsByAnimalCombination[combination][npcIndex];
    }

    /// <summary>
    /// Get all allowed npcs; useful for the most simple random npc generation
    /// </summary>
    /// <returns></returns>
    public static List<Npc> GetAllowedNpcs() {
        // An NPC qualifies if any one of its wanted animals is allowed. The Contains check adds
        // each NPC only once.
        List<AnimalType> availableAnimalTypes = Game.animalFactory.GetAllowedAnimalTypes();
        List<Npc> available = new List<Npc>();

        for (int i = 0; i < instance.npcs.Length; ++i) {
            Npc npc = instance.npcs[i];
            for (int j = 0; j < npc.wantedAnimals.Length; ++j) {
                for (int k = 0; k < availableAnimalTypes.Count; ++k) {
                    if (!available.Contains(npc) && npc.wantedAnimals[j] == availableAnimalTypes[k]) {
                        available.Add(npc);
                        break;
                    }
                }
            }
        }

        return available;
    }

    /// <summary>
    /// Get NPC by id
    /// </summary>
    /// <param name="_npcId">NPC id</param>
    /// <returns>NPC</returns>
    public static Npc GetNpc(int _npcId) {
        // Linear search. If ids repeat, the first match wins.
        for (int i = 0; i < instance.npcs.Length; ++i) {
            if (instance.npcs[i].id == _npcId) {
                return instance.npcs[i];
            }
        }

        Debug.LogError("npc not found for id: " + _npcId);
        return null;
    }

    /// <summary>
    /// Set npc button visible
    /// </summary>
    /// <param name="_visible">Turn Visible on or off</param>
    public static void SetNpcButtonVisible(bool _visible) {
        onNpcButtonVisibilityChanged(_visible);
    }

    /// <summary>
    /// Get collection of the animal combinations that exist thanks to npcs available in the game
    /// </summary>
    /// <returns>List of AnimalCombinations</returns>
    public static List<AnimalCombination> GetAnimalCombinations() {
        // One entry per distinct combination, in dictionary enumeration order.
        List<AnimalCombination> availableCombinations = new List<AnimalCombination>();

        foreach (KeyValuePair<AnimalCombination,List<Npc>> keyValuePair in instance.NPCsByAnimalCombination) {
            availableCombinations.Add(keyValuePair.Key);
        }
        return availableCombinations;
    }
}  // class NpcManager implements MonoBehaviour
