// special function of a deco object
public enum DecoTypeSpecial
{
	none,
	music
}
