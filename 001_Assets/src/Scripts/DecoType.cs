// kind of a deco object
public enum DecoType
{
	standard
}
