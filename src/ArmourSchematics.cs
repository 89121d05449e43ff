using System;

[Serializable]
public class ArmourSchematics : Schematics
{
	public ElementalEffectType elementalEffectType;
	public ArmourLevelData[] schematicsLevelDatas;

	public override SchematicsLevelData GetLevelData(int index)
	{
		return schematicsLevelDatas[index];
	}
}
