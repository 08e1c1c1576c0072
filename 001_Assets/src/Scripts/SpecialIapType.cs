// special in-app purchases (the names are IAP ids and PlayerPrefs keys)
public enum SpecialIapType
{
	adsFree,
	fullVersionUpgrade
}
