using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NPC Set is used to handler a bunch of npcs at the same time
/// </summary>
public class NPCSet {
    List<Npc> _npcs;  // Collection of npcs for this set
    List<int> _indices;  // Indices, that are available in this npc set
    int _currentIndex;  // Current index from our indices list.

    // Constructor - calculates npcs for a given amount
    public NPCSet(int numberOfNPCs, int forcedNpcIndex = -1) {
        _npcs = new List<Npc>(numberOfNPCs);

        _indices = new List<int>(numberOfNPCs);
        _currentIndex = 0;

        // Picks NPCs without checking whether the wanted animals are covered.
        CalculateSetForCollectionLax(numberOfNPCs, forcedNpcIndex);
    }

    // Constructor from save data
    public NPCSet(NPCSetSaveData data) {
        _npcs = new List<Npc>(data.NPCs.Length);
        // Save ids that no longer resolve are skipped, so _npcs can be shorter than data.NPCs.
        foreach (var entry in data.NPCs) {
            var current = NpcManager.GetNpc(entry);
            if (current != null) {
                _npcs.Add(current);
            }
        }

        _indices = new List<int>(data.Indices);
        _currentIndex = data.CurrentIndex;
    }

    /// <summary>
    /// Count how many npcs there are in the set
    /// </summary>
    public int Count {
        get {
            return _npcs.Count;
        }
    }

    /// <summary>
    /// Count how many npcs of the set are completed
    /// </summary>
    public int CompletedCount {
        get {
            // Each added NPC gets one index and completing it removes that index, so the
            // difference is the completed count.
            return _npcs.Count - _indices.Count;
        }
    }

    /// <summary>
    /// Are we completet?
    /// </summary>
    public bool Completed {
        get {
            // An empty set counts as completed, since 0 >= 0.
            return CompletedCount >= _npcs.Count;
        }
    }

    /// <summary>
    /// Test if we are at the last listed NPC (active one)
    /// </summary>
    public bool IsAtLastNPC {
        get {
            return this._currentIndex == this._indices.Count - 1;
        }
    }

    /// <summary>
    /// Test if we are at the first listed NPC (active one)
    /// </summary>
    public bool IsAtFirstNPC {
        get {
            return this._currentIndex == 0;
        }
    }

    /// <summary>
    /// Calculate NPC set based on combinations of required animals. Ensures each animal is needed in the set.
    /// If that is not possible, no nicce solution will be calculated.
    /// </summary>
    /// <param name="amount">Amount of npcs wanted</param>
    /// <param name="forcedNPCIndex">Index of an npc that is forced to be in the set; -1 means no forced index</param>
    /// <param name="combinations">Simulated combinations of available npcs</param>
    /// <param name="animals">Simulated animals</param>
    void CalculateSetForCollection(int amount, int forcedNPCIndex = -1, List<AnimalCombination> combinations = null,
        List<AnimalType> animals = null) {
        // fill animals to simulate all animals of the world
        if (animals == null) {
            // Each animal adds its type once, so repeated types stay in the list as separate
            // entries.
            animals = new List<AnimalType>();
            foreach (Animal anim in Game.animalFactory.animals) {
                animals.Add(anim.props.properties.animalType);
            }
        }

        // Combination is used as a bit mask of every type still in the simulated pool.
        AnimalCombination simulatedAnimalCombination = new AnimalCombination(animals);

        // fill combinations with all possibilities
        if (combinations == null) {
            combinations = NpcManager.GetAnimalCombinations();
        }

        // Stops once amount is reached or when animals or combinations run out, so the set can end
        // up smaller than amount.
        while (_npcs.Count < amount && animals.Count > 0 && combinations.Count > 0) {
            Npc selectedNpc;
            AnimalCombination selectedCombination;
            int combinationIndex;

            // when one is forced, check that it fits with our set
            if (_npcs.Count == 0 && forcedNPCIndex > -1) {
                // The forced NPC is taken as the first pick, without the coverage and count checks
                // that random picks get.
                selectedNpc = NpcManager.GetNpc(forcedNPCIndex);
                selectedCombination = new AnimalCombination(selectedNpc.wantedAnimals);

                // find index of npc in combinations list
                combinationIndex = combinations.IndexOf(selectedCombination);
            } else {
                // otherwise randomly pick a npc
                combinationIndex = UnityEngine.Random.Range(0, combinations.Count);
                selectedCombination = combinations[combinationIndex];

                // test if selected combination is part of simulated animals and
                // if we have enough animals for the combination left

                // we will fail if the animal types, that we did not yet reach with our npcs, is greater than
                // the amount of npcs we would like to have
                if ((simulatedAnimalCombination.Combination & selectedCombination.Combination) !=
                    selectedCombination.Combination ||
                    animals.Count - selectedCombination.IncludedTypes.Length < amount - _npcs.Count - 1) {
                    // A combination is dropped when it needs a type missing from the pool, or when
                    // taking its types leaves fewer animals than NPCs still to pick after this
                    // one. Example: 5 animals, amount 3, none picked, 2 types: 3 left >= 2 needed,
                    // so it is kept.
                    combinations.RemoveAt(combinationIndex);
                    continue;
                }

                selectedNpc = NpcManager.GetRandomNpcForAnimalCombination(selectedCombination);
            }

            if (!AddNPC(selectedNpc)) {
                // A null or duplicate NPC costs the combination. Every pass therefore either grows
                // the set or shrinks the candidates.
                combinations.RemoveAt(combinationIndex);
            } else {
                // remove animals from simulated pool
                foreach (AnimalType animType in selectedCombination.IncludedTypes) {
                    // List.Remove drops only the first match, so one animal per included type
                    // leaves the pool.
                    animals.Remove(animType);
                }
                // The mask is rebuilt because a type may have vanished from the pool.
                simulatedAnimalCombination = new AnimalCombination(animals);
            }
        }
    }

    /// <summary>
    /// Calculate NPC set without any further sanity checks
    /// </summary>
    /// <param name="amount">Amount of npcs wanted</param>
    /// <param name="forcedNPCIndex">Index of an npc that is forced to be in the set; -1 means no forced index</param>
    void CalculateSetForCollectionLax(int amount, int forcedNPCIndex = -1) {
        if (forcedNPCIndex > -1) {
            // The forced NPC always uses up one slot, even when AddNPC refuses it.
            AddNPC(NpcManager.GetNpc(forcedNPCIndex));
            amount--;
        }

        // One spare is requested, so a single rejected duplicate still leaves amount candidates.
        List<Npc> currentSet = NpcManager.GetRandomNPCs(amount + 1);
        foreach (Npc npc in currentSet) {
            // amount > 0 is checked first, so nothing is added once the quota is met.
            if (amount > 0 && AddNPC(npc)) {
                amount--;
            }
        }
    }

    /// <summary>
    /// Add a new npc to the collection.
    /// Be aware, that no nicce sanity check is used.
    /// </summary>
    /// <param name="npc">Npc</param>
    /// <returns>Adding succeeded</returns>
    public bool AddNPC(Npc npc) {
        if (npc == null || _npcs.Contains(npc)) {
            return false;
        }

        // The index must be taken before Add, so that it equals the new NPC's position in _npcs.
        _indices.Add(_npcs.Count);
        _npcs.Add(npc);

        return true;
    }

    /// <summary>
    /// Complete last selected NPC
    /// </summary>
    public void CompleteNPC() {
        // When the set is completed this receives null, IndexOf yields -1 and nothing happens.
        CompleteNPC(GetCurrentNPC());
    }

    /// <summary>
    /// Complete npc; Will lead to complete the collection, if applicable.
    /// </summary>
    /// <param name="npc">Npc</param>
    public void CompleteNPC(Npc npc, bool doNotTrack = false) {
        int index = _npcs.IndexOf(npc);
        if (index == -1) {
            return;
        }

        // If the last open entry is current, step back so _currentIndex stays in range after
        // removal. Example: indices [0,2] with current 1 gives current 0 and one entry left.
        if (_currentIndex + 1 == _indices.Count) {
            _currentIndex--;
        }

        // List.Remove matches by value, so this drops the NPC's entry wherever it sits in
        // _indices.
        _indices.Remove(index);

        // track if set is completed
        if (Completed && !doNotTrack) {
            AnalyticsHelper.TrackAnimalsCaredStatus(AnalyticsHelper.PetCareTimes.NPCsCompleted);
        }
    }

    /// <summary>
    /// Get current npc (as indices are randomly shuffled, this will be a random npc from our set)
    /// </summary>
    /// <returns>current npc or null, if we are completed</returns>
    public Npc GetCurrentNPC() {
        if (!Completed) {
            // _currentIndex is a position in _indices, whose value is the position in _npcs.
            return _npcs[_indices[_currentIndex]];
        }
        return null;
    }

    /// <summary>
    /// Clicked on next npc (will do nothing if there is no further uncompleted idnex)
    /// </summary>
    /// <returns>next NPC (current of nothing can be altered with next)</returns>
    public Npc GetNextNpc() {
        // At either end the current NPC is returned unchanged. There is no wrap-around.
        if (this.IsAtLastNPC) {
            return this.GetCurrentNPC();
        }

        ++this._currentIndex;

        return this.GetCurrentNPC();
    }

    /// <summary>
    /// Clicked on previous npc (will do nothing if there is no further uncompleted idnex)
    /// </summary>
    /// <returns>previous NPC (current of nothing can be altered with previous)</returns>
    public Npc GetPreviousNpc() {
        if (this.IsAtFirstNPC) {
            return this.GetCurrentNPC();
        }

        --this._currentIndex;

        return this.GetCurrentNPC();
    }

    /// <summary>
    /// Get a npc set save data object filled with current data
    /// </summary>
    /// <returns>Npc Set Save data</returns>
    public NPCSetSaveData GetSaveData() {
        NPCSetSaveData data = new NPCSetSaveData();

        // NPC ids are saved by position. Indices refer to those positions, so the order must be
        // kept.
        data.CurrentIndex = _currentIndex;
        data.NPCs = new int[_npcs.Count];
        for (int i = 0; i < _npcs.Count; i++) {
            data.NPCs[i] = _npcs[i].id;
        }
        data.Indices = _indices.ToArray();

        return data;
    }
}

/// <summary>
/// Used to buffer npc status
/// </summary>
[Serializable]
public sealed class Npc {
    public string name; // name of the NPC
    public int id;
    public int age; // we do not want to reveal age ;) but it is a nice story element for the app
    public Sprite image;
    public AnimalType[] wantedAnimals;
    public float requiredAnimalCondition = 0.6f;
    public bool FailedAdoption;

    public Npc() { }

    /// <summary>
    /// Keys are the prefix plus the id, e.g. id 5 gives NPC_NAME5 and NPC_STORY5.
    /// </summary>
    public string GetNameLocaId() { return "NPC_NAME" + id; }
    public string GetStoryLocaId() { return "NPC_STORY" + id; }

    public override string ToString() { return String.Format("[Npc {0}]", id); }
}
