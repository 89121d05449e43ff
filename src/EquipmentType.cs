/// <summary>
/// The kind of item an inventory call is about. Each kind has its own current item in
/// InventorySystem.
/// </summary>
public enum EquipmentType
{
	Armour,
	Bow,
	Arrow
}
