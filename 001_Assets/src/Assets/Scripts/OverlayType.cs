// kind of an overlay
public enum OverlayType
{
	standard
}
