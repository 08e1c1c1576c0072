// season of the gifts (stored as int in the save data)
public enum GiftTime
{
	none,
	easter,
	xmas
}
