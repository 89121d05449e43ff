using System;

/// <summary>
/// What an item is: its texts, its model (modelIndex, which is also its place in its list), the
/// attribute its requirements use and its levels.
/// </summary>
[Serializable]
public abstract class Schematics
{
	public string name;
	public string description;
	public int modelIndex;
	public EquipmentType equipmentType;
	public AttributeType attributeType;
	public int maxLevel;

	/// <summary>
	/// index is 0-based: level 1 is entry 0.
	/// </summary>
	public abstract SchematicsLevelData GetLevelData(int index);
}
