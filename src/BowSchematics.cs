using System;

[Serializable]
public class BowSchematics : Schematics
{
	public BowLevelData[] schematicsLevelDatas;

	public override SchematicsLevelData GetLevelData(int index)
	{
		return schematicsLevelDatas[index];
	}
}
