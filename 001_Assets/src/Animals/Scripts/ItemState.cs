// where an item is
public enum ItemState
{
	WorldItem,
	ShelfItem,
	InventoryItem,
	Dragging
}
