/*
 * Holds the achievement data. AchievementStep is one tier with its target, its coin reward and the
 * id that links it to the older save format. AchievementSavaData is the stored progress: count and
 * number of redeemed steps, keyed by type and animal. AchievementInfo pairs the configured tiers
 * with a private progress record and an optional row. Each change to the record is followed by
 * entry.SetData, so the row reflects it. Compare gives the order used to sort the panel.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementStep {
    public int target;
    public int rewards;
    /// <summary>
    /// -1 means the step has no counterpart in the older save; conversion only matches ids of 0 or
    /// more.
    /// </summary>
    public int oldId = -1;
}

[Serializable]
public class AchievementSavaData {
    public AchievementType type;
    public AnimalType animal;
    public float count;
    public int numRedeemed;

    public void SetData(AchievementType _type, AnimalType _animal, float _count, int _numRedeemed) {
        type = _type;
        animal = _animal;
        count = _count;
        numRedeemed = _numRedeemed;
    }
    public void SetData(AchievementSavaData _data) {
        // A null source leaves every field unchanged.
        if (_data != null) {
            type = _data.type;
            animal = _data.animal;
            count = _data.count;
            numRedeemed = _data.numRedeemed;
        }
    }
}

[Serializable]
public class AchievementInfo {
    public string locaID;
    public AchievementType type;
    public AnimalType animal;
    public AchievementStep[] steps;
    public int prio;
    public bool hidden;
    /// <summary>
    /// Null until SetData or CreateEntry runs. Until then redeemCount and eventCount read 0.
    /// </summary>
    AchievementSavaData saveData;
    public AchievementEntry entry { get; protected set; }
   
    /// <summary>
    /// Number of steps redeemed, which is also the index of the next step to redeem.
    /// </summary>
    public int redeemCount { get { return saveData != null ? saveData.numRedeemed : 0; } }
    public float eventCount { get { return saveData != null ? saveData.count : 0; } }
    /// <summary>
    /// undef when there is no row, as with hidden achievements.
    /// </summary>
    public AchiementState entryState { get { return entry != null ? entry.state : AchiementState.undef; } }
    
    public void SetData(float _count, int _redeemed) {
        saveData = new AchievementSavaData();
        saveData.SetData(type, animal, _count, _redeemed);

        if (entry != null)
            entry.SetData(this);
    }
    public void SetData(AchievementSavaData _data) {
        // Each load builds a new record and copies the fields into it, so the caller's record is
        // not kept.
        saveData = new AchievementSavaData();
        saveData.SetData(_data);

        if (entry != null)
            entry.SetData(this);
    }

    public AchievementEntry CreateEntry(GameObject _prefab, Transform _parent) {
        // Hidden achievements get no row, and a row that already exists is returned again.
        if (hidden)
            return null;

        if (entry != null)
            return entry;

        GameObject go = GameObject.Instantiate<GameObject>(_prefab);
        entry = go.GetComponent<AchievementEntry>();
        // Runs before the record may exist; the count properties read 0 in that case.
        entry.SetData(this);
        go.transform.SetParent(_parent, false);
        go.name = locaID;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        // Makes sure shown achievements have a record before Redeem or OnEvent changes it.
        if (saveData == null) {
            saveData = new AchievementSavaData();
            saveData.SetData(type, animal, 0, 0);
        }

        return entry;
    }
    
    public AchievementSavaData GetSaveData() {
        // Returns a copy, so changes by the caller do not reach the live record.
        AchievementSavaData data = new AchievementSavaData();
        data.SetData(saveData);
        return data;
    }

    public int Redeem() {
        if (saveData.numRedeemed >= steps.Length)
            return 0;

        // Steps rewards 10, 20 and 50 with one step redeemed: the count goes to 2 and
        // steps[1].rewards, 20, is returned.
        saveData.numRedeemed++;

        if (entry != null)
            entry.SetData(this);

        return steps[saveData.numRedeemed - 1].rewards;
    }

    public void OnEvent(float _value) {
        saveData.count += _value;

        if (entry != null)
            entry.SetData(this);
    }

    public void UpdateSiblingIndex() {
        if (entry == null)
            return;

        entry.SetData(this);
        entry.transform.SetAsLastSibling();
    }

    public static int Compare(AchievementInfo x, AchievementInfo y) {
        // Nulls sort before everything else.
        if (x == null && y == null) {
            return 0;
        }
        else if ((x == null)) {
            return -1;
        }
        else if ((y == null)) {
            return 1;
        }

        if (x == y)
            return 0;
        
        int xVal = x.CalculateComparisonValue();
        int yVal = y.CalculateComparisonValue();

        return xVal.CompareTo(yVal);
    }
    /// <summary>
    /// Sort key: a band for the state (complete 12288, progress 8192, undef 4096, redeemed 0) plus
    /// progress on the shown step times 1000, floored. A row in progress at 0.37 scores 8192 + 370
    /// = 8562.
    /// </summary>
    private int CalculateComparisonValue() {
        int val = 0;

        switch (entryState) {
            case AchiementState.complete:
            val += 3 << 12; 
            break;
            case AchiementState.progress:
            val += 1 << 13;
            break;
            case AchiementState.undef:
            val += 1 << 12; 
            break;
            case AchiementState.redeemed:
            val += 0; 
            break;
        }

        // Held to the last step once everything is redeemed, matching the step the row shows.
        int step = redeemCount < steps.Length ? redeemCount : steps.Length - 1;
        float progress = eventCount / steps[step].target;
        val += Mathf.FloorToInt(progress * 1000);
        return val;
    }
}
