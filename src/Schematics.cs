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

/// <summary>
/// The schematics of one kind of item, with that kind's level data.
/// </summary>
[Serializable]
public abstract class Schematics<T> : Schematics where T : SchematicsLevelData
{
	public T[] schematicsLevelDatas;

	public override SchematicsLevelData GetLevelData(int index)
	{
		return schematicsLevelDatas[index];
	}
}
