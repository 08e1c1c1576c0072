// font of a text, resolved by FontManager
public enum FontType
{
	undef,
	bold,
	counter
}
