// what an achievement counts
public enum AchievementType
{
	/// <summary>
	/// The running streak is saved apart from the achievements, in SaveData.currentMatchingStreak.
	/// </summary>
	npcMatch,
	perfectCleanupDays,
	perfectCaredDays,
	healedAnimals,
	decoBought,
	StrokeMeter,
	playedDays,
	npcMatchingStreak,
	childNpcMatching,
	playedOutside,
	fetchedWater,
	wasteToBin,
	clickedProf,
	treatsGiven,
	tutorialFinish
}
