/// <summary>
/// saved state of one deco: bought, and seen in the shop
/// </summary>
[System.Serializable]
public class DecoItemSavedata
{
	public string id;
	public bool purchased;
	public bool shown;

	public void SetData(string _id, bool _purchased, bool _shown)
	{
		id = _id;
		purchased = _purchased;
		shown = _shown;
	}
}
