// how a UI state is entered
public enum UIStateStyle
{
	standard,
	crossfade,
	additive
}
