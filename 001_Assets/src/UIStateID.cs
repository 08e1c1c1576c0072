// the UI states
public enum UIStateID
{
	/// <summary>
	/// UISystem's empty start state uses undef, with no visible groups.
	/// </summary>
	undef,
	savegames,
	ingame,
	box,
	inBox,
	clipboard,
	shelf,
	adoption,
	adoptionInBox,
	stroke,
	play,
	decoShop,
	achievements
}
