// answer of a popup (the numbers are RateMyApp's result codes)
public enum PopupRetval
{
	undef = 0,
	yes = 1,
	no = 2,
	no2 = 3
}
