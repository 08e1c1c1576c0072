// platform the screen fit is set up for
public enum EditorPlattform
{
	android,
	ios
}
