// season of the seasonal objects
public enum Season
{
	standard
}
