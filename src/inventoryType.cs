// The kind of shop item.
public enum inventoryType
{
	Character,
	Weapon
}
