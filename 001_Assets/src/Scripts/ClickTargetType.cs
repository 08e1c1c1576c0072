// kind of a click target
public enum ClickTargetType
{
	box,
	boxDoor,
	animal,
	clipboard,
	shelf,
	play,
	prof,
	gift,
	exit
}
