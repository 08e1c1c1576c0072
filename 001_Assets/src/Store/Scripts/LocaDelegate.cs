namespace Store
{
	// localizes a loca id for the store
	public delegate string LocaDelegate(string locaId);
}
