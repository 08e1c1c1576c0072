// display state of an achievement entry
public enum AchiementState
{
	undef,
	progress,
	complete,
	redeemed
}
