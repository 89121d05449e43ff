using System;

/// <summary>
/// The saved state of one item. currentLevel is 1-based, so level 1 reads schematicsLevelDatas[0],
/// and it stays at least 1 even while the item is locked. modalIndex is the item's place in its
/// list and matches the modelIndex of its schematics.
/// </summary>
[Serializable]
public class SchematicsProgress
{
	public int modalIndex;
	public int currentLevel = 1;
	public bool isCurrentActive;
	// Missions left before the item needs a repair. 0 means it can't be equipped.
	public int noOfMissionDurable;
}
