// language of the LocalizationController
public enum Language
{
	English,
	German
}
