// animation events of a UI group
public enum UIAnimEventType
{
	initialization,
	reinitialization,
	visible,
	hidden,
	switched
}
