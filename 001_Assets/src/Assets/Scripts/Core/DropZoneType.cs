// kind of an item drop zone
public enum DropZoneType
{
	Unknown,
	Inventory,
	Shelf,
	World,
	Animal,
	Custom
}
