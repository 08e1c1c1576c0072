// kind of popup
public enum PopupType
{
	/// <summary>
	/// The first member is 0, the value an unset PopupType field holds.
	/// </summary>
	undef,
	simpleText,
	simpleRequest,
	iconText,
	buyDeco,
	matchSuccess,
	dayReport,
	clockout,
	news,
	options,
	rating,
	specialOffer
}
