// state of a quest
public enum QuestState
{
	None = 0,
	Starting,
	InProgress,
	Finished
}
