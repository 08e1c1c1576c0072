/*
 * String constants that name achievements, one per field. Because they are const, their values are
 * copied into calling code at compile time, so a changed value takes effect only after the callers
 * are rebuilt.
 */
using UnityEngine;

public class AchievementID
{
	public const string pw_veterinarian = "YOUR_ACHIEVEMENT_ID_VETERINARIAN";

	public const string pw_decorator = "YOUR_ACHIEVEMENT_ID_DECORATOR";

	public const string pw_apprentice = "YOUR_ACHIEVEMENT_ID_APPRENTICE";

	public const string pw_journeyman = "YOUR_ACHIEVEMENT_ID_JOURNEYMAN";

	public const string pw_expert = "YOUR_ACHIEVEMENT_ID_EXPERT";

	public const string pw_master = "YOUR_ACHIEVEMENT_ID_MASTER";

	public const string pw_petlover = "YOUR_ACHIEVEMENT_ID_PETLOVER";

	public const string pw_cupid = "YOUR_ACHIEVEMENT_ID_CUPID";

	public const string pw_playfulone = "YOUR_ACHIEVEMENT_ID_PLAYFULONE";

	public const string pw_waterboy = "YOUR_ACHIEVEMENT_ID_WATERBOY";

	public const string pw_trashcollector = "YOUR_ACHIEVEMENT_ID_TRASHCOLLECTOR";

	public const string pw_goodlistener = "YOUR_ACHIEVEMENT_ID_GOODLISTENER";

	public const string pw_sweety = "YOUR_ACHIEVEMENT_ID_SWEETY";

	public const string pw_motivatedlearner = "YOUR_ACHIEVEMENT_ID_MOTIVATEDLEARNER";
}
