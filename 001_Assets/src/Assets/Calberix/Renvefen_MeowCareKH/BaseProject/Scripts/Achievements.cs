/*
 * Runs the achievements panel and routes gameplay progress to the right AchievementInfo. Init
 * stores the static instance, builds one row per shown achievement and hooks the coin and tutorial
 * events. The static methods work through that instance, so Init must run before SetSaveData,
 * OnEvent or the streak methods. SetSaveData loads the current save format or converts the older
 * format. OnEvent adds to counts, Show re-sorts the rows and OnAchievement redeems a step for
 * coins. After most changes, onNewItems is given the number of achievements ready to redeem.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achievements : UIGroup {
    public AchievementInfo[] achievements;
    public GameObject entryPrefab;
    public Transform entryParent;
    public Transform bgScroll;
    public CrossPromoSingleBanner banner;
    public Text txtCoins;
    public static Achievements instance { get; protected set; }
    /// <summary>
    /// Starts as a no-op delegate, so it can be invoked without a null check.
    /// </summary>
    public static System.Action<int> onNewItems = (int a) => { };

    /// <summary>
    /// The live run of consecutive matches. The npcMatchingStreak achievement's count is raised to
    /// it but never lowered by OnEvent.
    /// </summary>
    int currentMatchingStreak;

    public override void Init() {
        instance = this;
        SaveData.OnCoinsUpdated += OnCoinsUpdated;
        // The prefab stays an inactive template; CreateEntry activates each clone it makes.
        entryPrefab.SetActive(false);

        // Hidden achievements get no row; CreateEntry returns null for them.
        for (int i = 0; i < achievements.Length; i++)
            achievements[i].CreateEntry(instance.entryPrefab, instance.entryParent);

        Reset();
        // Removing before adding keeps a repeated Init from subscribing twice.
        Game.OnTutorialEnd -= OnTutorialEnd;
        Game.OnTutorialEnd += OnTutorialEnd;

        base.Init();
    }
    public override void Reset() {
        txtCoins.text = SaveData.coins.ToString();
        onNewItems(GetCountCompleted());
    }
    public static void SetSaveData(AchievementSavaData[] _newData, AchievementData _oldData, int[] _matchedAnimals, int _decoBitmask, int _daysPlayed, int _currentMatchingStreak) {
        // A missing or empty array in the new format means the older save format is converted.
        if (_newData == null || _newData.Length < 1) {
            // convert old saveData to new saveData
            int numDecosBought = 0;
            // Counts the set bits of the 32-bit mask: 0b1011 gives 3 decorations.
            for (int i = 0; i < 32; i++) {
                if ((_decoBitmask & (1 << i)) != 0)
                    numDecosBought++;
            }

            for (int i = 0; i < instance.achievements.Length; i++) {
                int numRedeems = 0;
                AchievementInfo info = instance.achievements[i];

                // Redeem count is the number of steps whose oldId appears in the old completed
                // list. Steps left at oldId -1 never count.
                for (int j = 0; j < info.steps.Length; j++) {
                    if (info.steps[j].oldId >= 0 && _oldData.completedAchievements != null) {
                        for (int k = 0; k < _oldData.completedAchievements.Length; k++) {
                            if (_oldData.completedAchievements[k] == info.steps[j].oldId) {
                                numRedeems++;
                                break;
                            }
                        }
                    }
                }

                switch (info.type) {
                    case AchievementType.npcMatch:
                    // The matched-animal array is indexed by the achievement's animal enum value.
                    info.SetData(_matchedAnimals[(int)info.animal], numRedeems);
                    break;
                    case AchievementType.perfectCleanupDays:
                    info.SetData(_oldData.perfectlyCleanedDays, numRedeems);
                    break;
                    case AchievementType.perfectCaredDays:
                    info.SetData(_oldData.perfectlyCaredDays, numRedeems);
                    break;
                    case AchievementType.healedAnimals:
                    info.SetData(_oldData.numHealedAnimals, numRedeems);
                    break;
                    case AchievementType.decoBought:
                    info.SetData(numDecosBought, numRedeems);
                    break;
                    case AchievementType.StrokeMeter:
                    info.SetData(_oldData.totalStrokeDistance, numRedeems);
                    break;
                    case AchievementType.playedDays:
                    info.SetData(_daysPlayed, numRedeems);
                    break;
                    case AchievementType.npcMatchingStreak:
                    info.SetData(_oldData.bestNpcMatchingStreak, numRedeems);
                    break;
                    case AchievementType.childNpcMatching:
                    info.SetData(_oldData.numSuccessfulChildMatchings, numRedeems);
                    break;
                    case AchievementType.playedOutside:
                    info.SetData(_oldData.numPlayedBallGame, numRedeems);
                    break;
                    case AchievementType.fetchedWater:
                    info.SetData(_oldData.numFetchedWater, numRedeems);
                    break;
                    case AchievementType.wasteToBin:
                    info.SetData(_oldData.numPutWasteToBin, numRedeems);
                    break;
                    case AchievementType.clickedProf:
                    info.SetData(_oldData.numClickedProf, numRedeems);
                    break;
                    default:
                    // Types with no old counterpart start with count 0 and nothing redeemed.
                    info.SetData(0, 0);
                    break;
                }
            }

            instance.currentMatchingStreak = _oldData.npcMatchingStreak;
        }
        else {
            for (int i = 0; i < _newData.Length; i++) {
                // Records are matched by type and animal, not by position. Records with no match
                // are skipped (FindInfo logs them), and achievements with no record keep their
                // current data.
                AchievementInfo info = FindInfo(_newData[i].type, _newData[i].animal);

                if (info != null)
                    info.SetData(_newData[i]);
            }
            instance.currentMatchingStreak = _currentMatchingStreak;
        }

        onNewItems(GetCountCompleted());
    }
    public static AchievementSavaData[] GetSaveData() {
        // One record per achievement in current array order. Show reorders that array, but loading
        // matches by type and animal, so the order in the save does not matter.
        AchievementSavaData[] data = new AchievementSavaData[instance.achievements.Length];

        for (int i = 0; i < instance.achievements.Length; i++)
            data[i] = instance.achievements[i].GetSaveData();

        return data;
    }
    public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant) {
        if (_show) {
            // Sorts ascending by AchievementInfo.Compare. The loop below walks from the end and
            // moves each row to the last sibling, so the highest value ends up on top. Values 100,
            // 5000 and 12288 end up ordered 12288, 5000, 100.
            System.Collections.Generic.List<AchievementInfo> achievementInfos = new System.Collections.Generic.List<AchievementInfo>(achievements);
            achievementInfos.Sort(AchievementInfo.Compare);
            achievements = achievementInfos.ToArray();

            for (int i = achievements.Length - 1; i >= 0; i--) {
                achievements[i].UpdateSiblingIndex();
            }

            banner.UpdateBanner();

            // The background is moved to first after the banner, so it ends at index 0, the banner
            // at 1, and the rows follow.
            banner.transform.SetAsFirstSibling();
            bgScroll.SetAsFirstSibling();

            ScrollRect scrollView = GetComponentInChildren<ScrollRect>(true);
            // Each opening starts the list scrolled to the top.
            if (scrollView != null)
                scrollView.verticalNormalizedPosition = 1;
        }
        base.Show(_show, _newState, _lastState, _instant);
    }
    public void OnClose() {
        SoundPlayer.Instance.Play(ESound.decoItemClose);
        UISystem.RevertAdditiveState(UIStateID.achievements);
    }
    public void OnAchievement(AchievementEntry _entry) {
        for (int i = 0; i < achievements.Length; i++) {
            if (achievements[i].entry == _entry) {
                // Redeem returns the reward of the step just redeemed, or 0 if every step was
                // already redeemed. The coins fly from that row's coin icon.
                UICoins.AddCoins(achievements[i].entry.GetCoinsOrigin(), achievements[i].Redeem());
                break;
            }
        }

        onNewItems(GetCountCompleted());
    }
    public void OnCoinsUpdated(int _coins) {
        txtCoins.text = _coins.ToString();
    }

    public static void OnEvent(AchievementType _type) {
        OnEvent(_type, AnimalType.None, 1);
    }
    public static void OnEvent(AchievementType _type, float _value) {
        OnEvent(_type, AnimalType.None, _value);
    }
    public static void OnEvent(AchievementType _type, AnimalType _animal) {
        OnEvent(_type, _animal, 1);
    }
    /// <summary>
    /// A streak event ignores the value and adds 1 to the live streak. The achievement's count is
    /// raised only when the streak beats it. Every other type adds the value to the first matching
    /// achievement.
    /// </summary>
    public static void OnEvent(AchievementType _type, AnimalType _animal, float _value) {
        if (_type == AchievementType.npcMatchingStreak) {
            instance.currentMatchingStreak++;

            AchievementInfo matchingStreakInfo = FindInfo(AchievementType.npcMatchingStreak, AnimalType.None);

            if (instance.currentMatchingStreak > matchingStreakInfo.eventCount)
                matchingStreakInfo.SetData(instance.currentMatchingStreak, matchingStreakInfo.redeemCount);
        }
        else {
            FindInfo(_type, _animal).OnEvent(_value);
        }

        onNewItems(GetCountCompleted());
    }
    void OnTutorialEnd() {
        // Finishing the tutorial sets the count to 1 and keeps the redeem count.
        AchievementInfo info = FindInfo(AchievementType.tutorialFinish, AnimalType.None);
        if (info != null)
            info.SetData(1, info.redeemCount);
    }
    public static void ResetMatchingStreak() {
        instance.currentMatchingStreak = 0;

        AchievementInfo matchingStreakInfo = FindInfo(AchievementType.npcMatchingStreak, AnimalType.None);

        // The streak achievement's count is also set back to 0, keeping its redeem count.
        matchingStreakInfo.SetData(instance.currentMatchingStreak, matchingStreakInfo.redeemCount);
    }
    public static int GetCurrentatchingStreak() {
        return instance.currentMatchingStreak;
    }

    static AchievementInfo FindInfo(AchievementType _type, AnimalType _animal) {
        for (int i = 0; i < instance.achievements.Length; i++) {
            if (instance.achievements[i].type == _type) {
                // Matches on type, then accepts the same animal, an achievement for None or All,
                // or a query for All. The first match in the current array order wins, so a (type,
                // None) achievement also answers queries for any specific animal.
                if (instance.achievements[i].animal == _animal || instance.achievements[i].animal == AnimalType.None || instance.achievements[i].animal == AnimalType.All || _animal == AnimalType.All) {
                    return instance.achievements[i];
                }
            }
        }

        Debug.LogError("AchievementInfo " + _type + ", animal:" + _animal);
        return null;
    }
    /// <summary>
    /// Returns 0 before Init. Hidden achievements have no row, report undef and are never counted.
    /// </summary>
    public static int GetCountCompleted() {
        if (instance == null)
            return 0;

        int countCompleted = 0;
        for (int i = 0; i < instance.achievements.Length; i++) {
            if (instance.achievements[i].entryState == AchiementState.complete)
                countCompleted++;
        }

        return countCompleted;
    }

    public override bool OnBack() {
        // Back is handled only while the animator's "show" flag is set. The return value tells the
        // caller whether it was used.
        if (animator.GetBool("show")) {
            OnClose();
            return true;
        }
        return false;
    }
}
