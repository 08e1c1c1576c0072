// when a quest action runs
public enum QuestExecutionType
{
	OnQuestStart,
	OnQuestFinished
}
