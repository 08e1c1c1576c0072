// kind of a clickable
public enum ClickableType
{
	undef,
	clipboard
}
