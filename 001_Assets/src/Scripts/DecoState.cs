// state of a deco object and its shop entry
public enum DecoState
{
	standard,
	preview,
	lowCoins,
	purchased
}
