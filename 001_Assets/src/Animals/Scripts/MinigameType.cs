// kind of minigame (the name is used for object names)
public enum MinigameType
{
	none,
	Stroke,
	PlayOutdoor
}
