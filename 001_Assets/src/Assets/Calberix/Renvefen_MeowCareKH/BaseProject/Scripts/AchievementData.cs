/// <summary>
/// the old achievement counters of a savegame; Achievements.SetSaveData converts them
/// </summary>
[System.Serializable]
public class AchievementData
{
    // average animal condition (0..1) of a perfectly cared day
    public const float perfectAnimalResult = 0.9f;

    public int[] completedAchievements = new int[0];
    public int npcMatchingStreak;
    public int bestNpcMatchingStreak;
    public int perfectlyCleanedDays;
    public int perfectlyCaredDays;
    public int numHealedAnimals;
    public int numSuccessfulChildMatchings;
    public int numPlayedBallGame;
    public int numFetchedWater;
    public int numPutWasteToBin;
    public int numClickedProf;
    public float totalStrokeDistance;
}
